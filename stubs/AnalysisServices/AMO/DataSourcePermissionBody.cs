// Stand-in for the AMO core (Microsoft.AnalysisServices): DataSourcePermissionBody, the body of a data source permission.
namespace Microsoft.AnalysisServices
{
    /// <summary>The body of a data source permission.</summary>
    internal class DataSourcePermissionBody : PermissionBody
    {
        /// <summary>Creates the body.</summary>
        public DataSourcePermissionBody(DataSourcePermission parent) : base(parent)
        {
        }
    }
}
