// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureGroupBinding, a binding to a measure group of another cube.
namespace Microsoft.AnalysisServices
{
    /// <summary>A binding to a measure group of a cube.</summary>
    public sealed class MeasureGroupBinding : Binding
    {
        #region Fields
        private string cubeID;
        private string measureGroupID;
        private string dataSourceID;
        private PersistenceType persistence;
        private string filter;
        #endregion

        /// <summary>Creates an empty binding.</summary>
        public MeasureGroupBinding()
        {
        }

        /// <summary>Creates the binding to the measure group of the cube read through the data source.</summary>
        public MeasureGroupBinding(string dataSourceId, string cubeId, string measureGroupId)
        {
            dataSourceID = dataSourceId;
            cubeID = cubeId;
            measureGroupID = measureGroupId;
        }

        /// <summary>Which part of the measure group is kept locally.</summary>
        public PersistenceType Persistence
        {
            get { return persistence; }
            set { persistence = value; }
        }

        /// <summary>The MDX filter on the rows read.</summary>
        public string Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>The ID of the cube.</summary>
        public string CubeID
        {
            get { return cubeID; }
            set { cubeID = Utils.Trim(value); }
        }

        /// <summary>The ID of the measure group.</summary>
        public string MeasureGroupID
        {
            get { return measureGroupID; }
            set { measureGroupID = Utils.Trim(value); }
        }

        /// <summary>The ID of the data source the cube is read from.</summary>
        public string DataSourceID
        {
            get { return dataSourceID; }
            set { dataSourceID = Utils.Trim(value); }
        }

        /// <summary>Adds an error for an unset or unknown data source, cube or measure group.</summary>
        internal void Validate(ModelComponent obj, string propertyName, Database parentDatabase, ValidationErrorCollection errors, ServerEdition serverEdition)
        {
            if (dataSourceID == null)
            {
                errors.Add(obj, ValidationSR.BindingProperty_UnspecifiedReference(propertyName, SR.DataSource));
            }
            else if (dataSourceID != "." && parentDatabase != null && !parentDatabase.DataSources.Contains(dataSourceID))
            {
                errors.Add(obj, ValidationSR.BindingProperty_UnknownReference(propertyName, SR.DataSource, dataSourceID));
            }
            if (cubeID == null)
            {
                errors.Add(obj, ValidationSR.BindingProperty_UnspecifiedReference(propertyName, SR.Cube));
                return;
            }
            Cube cube = dataSourceID == "." && parentDatabase != null ? parentDatabase.Cubes.Find(cubeID) : null;
            if (dataSourceID == "." && parentDatabase != null && cube == null)
            {
                errors.Add(obj, ValidationSR.BindingProperty_UnknownReference(propertyName, SR.Cube, cubeID));
            }
            if (measureGroupID == null)
            {
                errors.Add(obj, ValidationSR.BindingProperty_UnspecifiedReference(propertyName, SR.MeasureGroup));
            }
            else if (cube != null && !cube.MeasureGroups.Contains(measureGroupID))
            {
                errors.Add(obj, ValidationSR.BindingProperty_UnknownReference(propertyName, SR.MeasureGroup, measureGroupID));
            }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Binding Clone()
        {
            MeasureGroupBinding copy = new MeasureGroupBinding();
            copy.cubeID = cubeID;
            copy.measureGroupID = measureGroupID;
            copy.dataSourceID = dataSourceID;
            copy.persistence = persistence;
            copy.filter = filter;
            return copy;
        }
    }
}
