namespace OlapFramework.Olap.Server
{
    /// <summary>
    /// Performance state of a pooled executor process; OlapProcessPoolItem only keeps it.
    /// </summary>
    public class OlapRemotingExecutorPerfomanceState
    {
    }
}
