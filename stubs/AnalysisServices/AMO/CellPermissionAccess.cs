// Stand-in for the AMO core (Microsoft.AnalysisServices): CellPermissionAccess, the kind of a cell permission.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of a cell permission.</summary>
    public enum CellPermissionAccess
    {
        ReadWrite
    }
}
