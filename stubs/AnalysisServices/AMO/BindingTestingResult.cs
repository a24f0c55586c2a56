// Stand-in for the AMO core (Microsoft.AnalysisServices): BindingTestingResult, the result of checking a column binding against the tables of a data source view.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The result of checking a column binding against the tables of a data source view.</summary>
    internal enum BindingTestingResult
    {
        Ok,
        InvalidTable,
        InvalidColumn
    }
}
