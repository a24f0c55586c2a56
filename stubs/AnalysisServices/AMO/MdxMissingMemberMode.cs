// Stand-in for the AMO core (Microsoft.AnalysisServices): MdxMissingMemberMode, what MDX does with a member that does not exist.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>What MDX does with a member that does not exist.</summary>
    public enum MdxMissingMemberMode
    {
        Default
    }
}
