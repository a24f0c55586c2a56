// Stand-in for the AMO core (Microsoft.AnalysisServices): ReadSourceDataAccess, the permission to read the source data of an object.
namespace Microsoft.AnalysisServices
{
    /// <summary>The permission to read the source data of an object.</summary>
    public enum ReadSourceDataAccess
    {
        None,
        Basic,
        Allowed
    }
}
