// Stand-in for the AMO core (Microsoft.AnalysisServices): ReadWriteMode, whether a database may be written.
namespace Microsoft.AnalysisServices
{
    /// <summary>Whether a database may be written.</summary>
    public enum ReadWriteMode
    {
        ReadWrite
    }
}
