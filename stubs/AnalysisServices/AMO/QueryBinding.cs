// Stand-in for the AMO core (Microsoft.AnalysisServices): QueryBinding, a binding to a query on a data source.
namespace Microsoft.AnalysisServices
{
    /// <summary>A binding to a query on a data source.</summary>
    public sealed class QueryBinding : TabularBinding
    {
        #region Fields
        private string dataSourceID;
        private string queryDefinition;
        #endregion

        /// <summary>Creates an empty binding.</summary>
        public QueryBinding()
        {
        }

        /// <summary>Creates the binding to the query on the data source.</summary>
        public QueryBinding(string dataSourceId, string queryDefinition)
        {
            dataSourceID = dataSourceId;
            this.queryDefinition = queryDefinition;
        }

        /// <summary>The ID of the data source.</summary>
        public string DataSourceID
        {
            get { return dataSourceID; }
            set { dataSourceID = Utils.Trim(value); }
        }

        /// <summary>The query.</summary>
        public string QueryDefinition
        {
            get { return queryDefinition; }
            set { queryDefinition = value; }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Binding Clone()
        {
            return new QueryBinding(dataSourceID, queryDefinition);
        }
    }
}
