// Stand-in for the AMO core (Microsoft.AnalysisServices): PathSearchResult, how many relation paths join two tables of a data source view.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>How many relation paths join two tables of a data source view.</summary>
    internal enum PathSearchResult
    {
        None,
        One,
        Multiple
    }
}
