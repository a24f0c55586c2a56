namespace OlapFramework.Olap.DataPortal
{
    /// <summary>
    /// Receives the status of a running action each time it is polled.
    /// </summary>
    public delegate void ActionExecutionCallback(ActionStatus aStatus, ExecutionStatus aExecutionStatus);
}
