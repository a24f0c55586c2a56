// Stand-in for the AMO core (Microsoft.AnalysisServices): PersistenceType, which part of a linked measure group is kept locally.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>Which part of a linked measure group is kept locally.</summary>
    public enum PersistenceType
    {
        All
    }
}
