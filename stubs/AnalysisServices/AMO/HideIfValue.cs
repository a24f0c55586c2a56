// Stand-in for the AMO core (Microsoft.AnalysisServices): HideIfValue, when a member of a level is hidden.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>When a member of a level is hidden.</summary>
    public enum HideIfValue
    {
        Never,
        OnlyChildWithNoName,
        OnlyChildWithParentName,
        NoName,
        ParentName
    }
}
