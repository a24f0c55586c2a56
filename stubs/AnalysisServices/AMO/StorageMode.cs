// Stand-in for the AMO core (Microsoft.AnalysisServices): StorageMode, where the data of an object is kept.
namespace Microsoft.AnalysisServices
{
    /// <summary>Where the data of an object is kept.</summary>
    public enum StorageMode
    {
        Molap,
        Rolap
    }
}
