// Stand-in for the AMO core (Microsoft.AnalysisServices): RowBinding, a binding to the rows of a table of a data source view.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A binding to the rows of a table of a data source view.</summary>
    public sealed class RowBinding : Binding
    {
        #region Fields
        private string tableID;
        #endregion

        /// <summary>Creates an empty binding.</summary>
        public RowBinding()
        {
        }

        /// <summary>Creates the binding.</summary>
        public RowBinding(string tableID)
        {
            this.tableID = tableID;
        }

        /// <summary>The Table ID.</summary>
        public string TableID
        {
            get { return tableID; }
            set { tableID = Utils.Trim(value); }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Binding Clone()
        {
            return new RowBinding(tableID);
        }
    }
}
