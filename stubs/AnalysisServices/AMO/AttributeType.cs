// Stand-in for the AMO core (Microsoft.AnalysisServices): AttributeType, the kind of an attribute.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of an attribute.</summary>
    public enum AttributeType
    {
        Regular,
        Days
    }
}
