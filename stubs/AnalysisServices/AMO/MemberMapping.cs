// Stand-in for the AMO core (Microsoft.AnalysisServices): MemberMapping, the XML mapping of a member of a type.
namespace Microsoft.AnalysisServices
{
    /// <summary>The XML mapping of a member, kept by StructMapping under its element name and namespace.</summary>
    internal sealed class MemberMapping
    {
    }
}
