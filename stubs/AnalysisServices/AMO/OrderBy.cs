// Stand-in for the AMO core (Microsoft.AnalysisServices): OrderBy, how the members of an attribute are sorted.
namespace Microsoft.AnalysisServices
{
    /// <summary>How the members of an attribute are sorted.</summary>
    public enum OrderBy
    {
        Name,
        AttributeKey,
        AttributeName
    }
}
