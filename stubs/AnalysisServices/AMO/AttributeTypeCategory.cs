// Stand-in for the AMO core (Microsoft.AnalysisServices): AttributeTypeCategory, the dimension type each attribute type belongs to.
namespace Microsoft.AnalysisServices
{
    /// <summary>The dimension type each attribute type belongs to: time attributes to time dimensions, the others to regular ones.</summary>
    internal static class AttributeTypeCategory
    {
        /// <summary>The dimension type the attribute type needs.</summary>
        internal static DimensionType GetDimensionType(AttributeType type)
        {
            return type == AttributeType.Days ? DimensionType.Time : DimensionType.Regular;
        }
    }
}
