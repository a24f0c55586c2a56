/*
 * Stores a data source view's loadable body: the data source ID and the schema DataSet.
 */
namespace Microsoft.AnalysisServices
{
    using System.Data;

    internal class DataSourceViewBody : MajorObjectBody
    {
        public string dataSourceID;
        public DataSet schema;

        public DataSourceViewBody(DataSourceView parent) : base(parent)
        {
        }
    }
}
