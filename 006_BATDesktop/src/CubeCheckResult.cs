/// <summary>
/// Outcome of <see cref="LocalCubeOpenForm"/> for a local cube file.
/// </summary>
public enum CubeCheckResult
{
    /// <summary>No cube was chosen: the user must choose in the form, or cancelled it.</summary>
    Canceled,
    /// <summary>The file could not be opened or holds no cube; the file is blocked.</summary>
    LocalCubesNotFound,
    /// <summary>The only cube of the file was taken without asking.</summary>
    Completed,
    /// <summary>The user picked a cube.</summary>
    Selected
}
