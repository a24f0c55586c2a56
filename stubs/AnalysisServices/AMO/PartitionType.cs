// Stand-in for the AMO core (Microsoft.AnalysisServices): PartitionType, the kind of a partition.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of a partition.</summary>
    public enum PartitionType
    {
        Writeback
    }
}
