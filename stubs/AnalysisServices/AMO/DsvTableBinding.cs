// Stand-in for the AMO core (Microsoft.AnalysisServices): DsvTableBinding, a binding to a table of a data source view.
namespace Microsoft.AnalysisServices
{
    /// <summary>A binding to a table of a data source view.</summary>
    public sealed class DsvTableBinding : TabularBinding
    {
        #region Fields
        private string dataSourceViewID;
        private string tableID;
        #endregion

        /// <summary>Creates an empty binding.</summary>
        public DsvTableBinding()
        {
        }

        /// <summary>Creates the binding to the table of the view.</summary>
        public DsvTableBinding(string dataSourceViewId, string tableId)
        {
            dataSourceViewID = dataSourceViewId;
            tableID = tableId;
        }

        /// <summary>The ID of the data source view.</summary>
        public string DataSourceViewID
        {
            get { return dataSourceViewID; }
            set { dataSourceViewID = Utils.Trim(value); }
        }

        /// <summary>The ID of the table.</summary>
        public string TableID
        {
            get { return tableID; }
            set { tableID = Utils.Trim(value); }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Binding Clone()
        {
            return new DsvTableBinding(dataSourceViewID, tableID);
        }
    }
}
