// Stand-in for the AMO core (Microsoft.AnalysisServices): MemberMapping, the XML mapping of a member of a type.
namespace Microsoft.AnalysisServices
{
    /// <summary>The XML mapping of a member: its element name, namespace and type.</summary>
    internal sealed class MemberMapping
    {
        internal string Name;
        internal string Namespace;
        internal TypeMapping TypeMapping;
    }
}
