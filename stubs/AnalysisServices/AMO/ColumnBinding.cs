// Stand-in for the AMO core (Microsoft.AnalysisServices): ColumnBinding, a binding to a column of a table of a data source view.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A binding to a column of a table of a data source view.</summary>
    public sealed class ColumnBinding : Binding
    {
        #region Fields
        private string tableID;
        private string columnID;
        #endregion

        /// <summary>Creates an empty binding.</summary>
        public ColumnBinding()
        {
        }

        /// <summary>Creates the binding.</summary>
        public ColumnBinding(string tableID, string columnID)
        {
            this.tableID = tableID;
            this.columnID = columnID;
        }

        /// <summary>The Table ID.</summary>
        public string TableID
        {
            get { return tableID; }
            set { tableID = Utils.Trim(value); }
        }

        /// <summary>The Column ID.</summary>
        public string ColumnID
        {
            get { return columnID; }
            set { columnID = Utils.Trim(value); }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Binding Clone()
        {
            return new ColumnBinding(tableID, columnID);
        }
    }
}
