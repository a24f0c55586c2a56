// Stand-in for the AMO core (Microsoft.AnalysisServices): DimensionBinding, a binding to a dimension of another database.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A binding to a dimension of another database.</summary>
    public sealed class DimensionBinding : Binding
    {
        #region Fields
        private string dataSourceID;
        private string dimensionID;
        #endregion

        /// <summary>Creates an empty binding.</summary>
        public DimensionBinding()
        {
        }

        /// <summary>Creates the binding.</summary>
        public DimensionBinding(string dataSourceID, string dimensionID)
        {
            this.dataSourceID = dataSourceID;
            this.dimensionID = dimensionID;
        }

        /// <summary>The DataSource ID.</summary>
        public string DataSourceID
        {
            get { return dataSourceID; }
            set { dataSourceID = Utils.Trim(value); }
        }

        /// <summary>The Dimension ID.</summary>
        public string DimensionID
        {
            get { return dimensionID; }
            set { dimensionID = Utils.Trim(value); }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Binding Clone()
        {
            return new DimensionBinding(dataSourceID, dimensionID);
        }
    }
}
