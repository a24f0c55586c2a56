namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    /// <summary>
    /// Answer to a change request (see ChangeRequestResult).
    /// </summary>
    public enum ChangeStatus
    {
        chSuccess,
        chCancel,
        chStop,
        chFailed,
    }
}
