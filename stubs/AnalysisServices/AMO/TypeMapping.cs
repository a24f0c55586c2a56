// Stand-in for the AMO core (Microsoft.AnalysisServices): TypeMapping, the base of the XML mappings of the serializer's types.
namespace Microsoft.AnalysisServices
{
    /// <summary>The XML mapping of a type; StructMapping and PrimitiveMapping hold what each kind needs.</summary>
    internal abstract class TypeMapping
    {
    }
}
