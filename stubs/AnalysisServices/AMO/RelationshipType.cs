// Stand-in for the AMO core (Microsoft.AnalysisServices): RelationshipType, whether an attribute relationship may change.
namespace Microsoft.AnalysisServices
{
    /// <summary>Whether an attribute relationship may change.</summary>
    public enum RelationshipType
    {
        Flexible
    }
}
