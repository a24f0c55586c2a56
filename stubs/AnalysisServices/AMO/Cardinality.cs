// Stand-in for the AMO core (Microsoft.AnalysisServices): Cardinality, the cardinality of a relationship.
namespace Microsoft.AnalysisServices
{
    /// <summary>The cardinality of a relationship.</summary>
    public enum Cardinality
    {
        Many
    }
}
