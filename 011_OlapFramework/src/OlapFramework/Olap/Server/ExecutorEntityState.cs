namespace OlapFramework.Olap.Server
{
    /// <summary>
    /// Use of a pooled executor: Free to hand out, Busy with a complex (queued) request, Security with a simple or security request.
    /// </summary>
    public enum ExecutorEntityState
    {
        Free,
        Busy,
        Security,
    }
}
