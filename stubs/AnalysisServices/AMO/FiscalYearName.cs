// Stand-in for the AMO core (Microsoft.AnalysisServices): FiscalYearName, how the fiscal year is named.
namespace Microsoft.AnalysisServices
{
    /// <summary>How the fiscal year is named.</summary>
    public enum FiscalYearName
    {
        NextCalendarYearName
    }
}
