// Stand-in for the AMO core (Microsoft.AnalysisServices): ReportingWeekToMonthPattern, how reporting weeks are spread over months.
namespace Microsoft.AnalysisServices
{
    /// <summary>How reporting weeks are spread over months.</summary>
    public enum ReportingWeekToMonthPattern
    {
        Weeks445
    }
}
