// Stand-in for the AMO core (Microsoft.AnalysisServices): AttributeBindingType, which part of an attribute a binding reads.
namespace Microsoft.AnalysisServices
{
    /// <summary>Which part of an attribute a binding reads.</summary>
    public enum AttributeBindingType
    {
        All,
        Key,
        Name,
        Value,
        UnaryOperator,
        SkippedLevels,
        CustomRollup,
        CustomRollupProperties
    }
}
