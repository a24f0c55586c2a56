// Stand-in for the AMO core (Microsoft.AnalysisServices): TypeMapping, the base of the XML mappings of the serializer's types.
namespace Microsoft.AnalysisServices
{
    /// <summary>The XML mapping of a type: its element name and namespace.</summary>
    internal abstract class TypeMapping
    {
        internal string TypeName;
        internal string Namespace;
    }
}
