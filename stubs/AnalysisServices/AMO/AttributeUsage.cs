// Stand-in for the AMO core (Microsoft.AnalysisServices): AttributeUsage, the role of an attribute in its dimension.
namespace Microsoft.AnalysisServices
{
    /// <summary>The role of an attribute in its dimension.</summary>
    public enum AttributeUsage
    {
        Regular,
        Key,
        Parent
    }
}
