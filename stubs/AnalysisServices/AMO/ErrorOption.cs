// Stand-in for the AMO core (Microsoft.AnalysisServices): ErrorOption, what processing does with an error.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>What processing does with an error.</summary>
    public enum ErrorOption
    {
        IgnoreError,
        ReportAndContinue,
        StopProcessing
    }
}
