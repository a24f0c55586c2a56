namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    /// <summary>
    /// Outcome of one validation case.
    /// </summary>
    public enum ValidationCaseState
    {
        vcsSuccess,
        vcsFailed,
    }
}
