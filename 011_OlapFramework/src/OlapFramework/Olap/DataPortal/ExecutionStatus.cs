namespace OlapFramework.Olap.DataPortal
{
    /// <summary>
    /// Progress of an action reported while it runs; esUnknown until the action reports one.
    /// </summary>
    public enum ExecutionStatus
    {
        esUnknown,
    }
}
