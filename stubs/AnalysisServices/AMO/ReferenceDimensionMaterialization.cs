// Stand-in for the AMO core (Microsoft.AnalysisServices): ReferenceDimensionMaterialization, whether the join of a reference dimension is stored.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>Whether the join of a reference dimension is stored.</summary>
    public enum ReferenceDimensionMaterialization
    {
        Regular
    }
}
