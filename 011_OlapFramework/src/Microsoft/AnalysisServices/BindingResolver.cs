/*
 * Static helpers that turn a Binding into the model or data object it points to by looking up its
 * IDs in the collections of a Database, Cube, CubeDimension or DataTableCollection. Each method
 * tests its inputs for null and the binding for one of the concrete binding types it supports. It
 * returns null when an input is null or the binding is of another type, and otherwise returns
 * whatever the lookups give. For cube-dimension, dimension and measure-group bindings, only a
 * DataSourceID of exactly "." is resolved inside the given database. GetCubeDimension builds on
 * GetCube, so it shares GetCube's rules.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Every member is static, and the private constructor below means the class is never
    /// instantiated.
    /// </summary>
    [Guid("BDC0F126-F68C-445d-8045-62AED2B5BC8F")]
    sealed internal class BindingResolver
    {
        // Don't let anyone create us
        private BindingResolver()
        {}

        /// <summary>
        /// The DataSourceID test is an ordinal string comparison, so only the exact value "."
        /// passes. For example, DataSourceID "." with CubeID "Sales" gives db.Cubes.Find("Sales"),
        /// while any other DataSourceID gives null without a lookup.
        /// </summary>
        public static Cube GetCube(Database db, MeasureGroupBinding binding)
        {
            if (db != null && binding != null && binding.DataSourceID == ".")
            {
                return db.Cubes.Find(binding.CubeID);
            }
            return null;
        }

        /// <summary>
        /// Works from any major object by climbing to its ParentDatabase, then takes the cube ID
        /// from whichever of the three handled binding types this is. A CubeAttributeBinding
        /// supplies its CubeID with no DataSourceID check. CubeDimensionBinding and
        /// MeasureGroupBinding need DataSourceID "".
        /// </summary>
        public static Cube GetCube(IMajorObject obj, Binding binding)
        {
            if (obj == null || binding == null)
            {
                return null;
            }

            string cubeID = null;
            Database db = obj.ParentDatabase;
            // An object that is not attached to a database has no cube collection to search, so it
            // resolves to null.
            if (db == null)
            {
                return null;
            }

            // Look for a top-level "cube ID" property in binding
            if (binding is CubeAttributeBinding)
            {
                cubeID = ((CubeAttributeBinding)binding).CubeID;
            }
            else if (binding is CubeDimensionBinding)
            {
                if (((CubeDimensionBinding)binding).DataSourceID == ".")
                {
                    cubeID = ((CubeDimensionBinding)binding).CubeID;
                }
            }
            else if (binding is MeasureGroupBinding)
            {
                if (((MeasureGroupBinding)binding).DataSourceID == ".")
                {
                    cubeID = ((MeasureGroupBinding)binding).CubeID;
                }
            }
            // cubeID is still null for an unhandled binding type, for a DataSourceID other than
            // ".", or when the binding's own CubeID is null, and each of these returns null.
            if (cubeID != null)
            {
                return db.Cubes.Find(cubeID);
            }
            return null;
        }

        /// <summary>
        /// Resolves only when the binding names this very cube, compared with Utils.AreIDsEqual. It
        /// then finds the cube dimension by CubeDimensionID and the attribute by AttributeID. A
        /// binding for a different cube gives null, even if this cube has a dimension and attribute
        /// with matching IDs.
        /// </summary>
        public static CubeAttribute GetCubeAttribute(Cube cube, CubeAttributeBinding binding)
        {
            if (cube != null && binding != null && Utils.AreIDsEqual(cube.ID, binding.CubeID))
            {
                CubeDimension cubeDimension = cube.Dimensions.Find(binding.CubeDimensionID);
                if (cubeDimension != null)
                {
                    return cubeDimension.Attributes.Find(binding.AttributeID);
                }
            }
            return null;
        }

        /// <summary>
        /// Same result starting from a cube dimension. Both the dimension's ID and its parent
        /// cube's ID must match the binding, so a dimension with no parent cube resolves to null.
        /// </summary>
        public static CubeAttribute GetCubeAttribute(CubeDimension cubeDimension, CubeAttributeBinding binding)
        {
            if (cubeDimension != null && binding != null && Utils.AreIDsEqual(cubeDimension.ID, binding.CubeDimensionID))
            {
                Cube cube = cubeDimension.ParentOrNull;
                if (cube != null && Utils.AreIDsEqual(cube.ID, binding.CubeID))
                {
                    return cubeDimension.Attributes.Find(binding.AttributeID);
                }
            }
            return null;
        }

        /// <summary>
        /// Only a CubeDimensionBinding is handled. The cube comes from GetCube(obj, binding), which
        /// requires DataSourceID ".", and the dimension is then found in that cube by
        /// CubeDimensionID.
        /// </summary>
        public static CubeDimension GetCubeDimension(IMajorObject obj, Binding binding)
        {
            if (obj == null || binding == null)
            {
                return null;
            }

            if (binding is CubeDimensionBinding)
            {
                Cube cube = GetCube(obj, binding);
                if (cube != null)
                {
                    return cube.Dimensions.Find(((CubeDimensionBinding)binding).CubeDimensionID);
                }
            }
            return null;
        }

        /// <summary>
        /// Only a ColumnBinding resolves: its TableID selects the table and its ColumnID selects
        /// the column. The string indexers of DataTableCollection and DataColumnCollection return
        /// null for a name that is not present, so a missing table or column gives null.
        /// </summary>
        public static DataColumn GetDataColumn(DataTableCollection tables, Binding binding)
        {
            if (tables != null && binding != null)
            {
                ColumnBinding columnBinding = binding as ColumnBinding;
                if (columnBinding != null)
                {
                    DataTable table = tables[columnBinding.TableID];
                    if (table != null)
                    {
                        return table.Columns[columnBinding.ColumnID];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Has two routes. A DataSourceViewBinding or DsvTableBinding has no DataSourceID, so it
        /// reaches a data source only through its view's DataSourceOrNull, and only when
        /// followReferences is true. With false, both fall through to the final null. The other
        /// five handled types carry a DataSourceID, which is looked up directly in
        /// database.DataSources.
        /// </summary>
        public static DataSource GetDataSource(Database database, Binding binding, bool followReferences)
        {
            if (binding != null && database != null)
            {
                if (binding is DataSourceViewBinding)
                {
                    if (followReferences)
                    {
                        DataSourceView view = database.DataSourceViews.Find(((DataSourceViewBinding)binding).DataSourceViewID);
                        if (view != null)
                        {
                            return view.DataSourceOrNull;
                        }
                        return null;
                    }
                }
                else if (binding is DsvTableBinding)
                {
                    if (followReferences)
                    {
                        DataSourceView view = database.DataSourceViews.Find(((DsvTableBinding)binding).DataSourceViewID);
                        if (view != null)
                        {
                            return view.DataSourceOrNull;
                        }
                        return null;
                    }
                }
                else
                {
                    string dataSourceID = null;
                    if (binding is DimensionBinding)
                    {
                        dataSourceID = ((DimensionBinding)binding).DataSourceID;
                    }
                    else if (binding is CubeDimensionBinding)
                    {
                        dataSourceID = ((CubeDimensionBinding)binding).DataSourceID;
                    }
                    else if (binding is MeasureGroupBinding)
                    {
                        dataSourceID = ((MeasureGroupBinding)binding).DataSourceID;
                    }
                    else if (binding is TableBinding)
                    {
                        dataSourceID = ((TableBinding)binding).DataSourceID;
                    }
                    else if (binding is QueryBinding)
                    {
                        dataSourceID = ((QueryBinding)binding).DataSourceID;
                    }
                    // Binding types not tested above leave dataSourceID null and return null. Here
                    // "." gets no special handling and is passed to Find unchanged.
                    if (dataSourceID != null)
                    {
                        return database.DataSources.Find(dataSourceID);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the two view-based binding types resolve, both by DataSourceViewID. Every other
        /// binding type returns null.
        /// </summary>
        public static DataSourceView GetDataSourceView(Database database, Binding binding, bool followReferences)
        {
            if (binding != null && database != null)
            {
                if (binding is DataSourceViewBinding)
                {
                    return database.DataSourceViews.Find(((DataSourceViewBinding)binding).DataSourceViewID);
                }
                else if (binding is DsvTableBinding)
                {
                    return database.DataSourceViews.Find(((DsvTableBinding)binding).DataSourceViewID);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads TableID from a ColumnBinding, RowBinding or DsvTableBinding and indexes the table
        /// collection with it. A binding is only one of these types in practice, so one lookup runs
        /// at most.
        /// </summary>
        public static DataTable GetDataTable(DataTableCollection tables, Binding binding)
        {
            if (tables != null && binding != null)
            {
                if (binding is ColumnBinding)
                {
                    return tables[((ColumnBinding)binding).TableID];
                }
                else if (binding is RowBinding)
                {
                    return tables[((RowBinding)binding).TableID];
                }
                if (binding is DsvTableBinding)
                {
                    return tables[((DsvTableBinding)binding).TableID];
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves only a DimensionBinding whose DataSourceID is ".", by DimensionID. A dimension
        /// binding with any other data source gives null.
        /// </summary>
        public static Dimension GetDimension(Database database, Binding binding)
        {
            if (database != null && binding != null)
            {
                if (binding is DimensionBinding && ((DimensionBinding)binding).DataSourceID == ".")
                {
                    return database.Dimensions.Find(((DimensionBinding)binding).DimensionID);
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the measure groups in the cube's own order and returns the first measure whose ID
        /// matches MeasureID. If two groups both held a measure with that ID, the earlier group
        /// wins. A cube with no measure groups gives null.
        /// </summary>
        public static Measure GetMeasure(Cube cube, MeasureBinding binding)
        {
            if (cube != null && binding != null)
            {
                Measure measure = null;
                foreach (MeasureGroup measureGroup in cube.MeasureGroups)
                {
                    measure = measureGroup.Measures.Find(binding.MeasureID);
                    if (measure != null)
                    {
                        return measure;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Requires DataSourceID "." and finds the cube by CubeID, then the group by
        /// MeasureGroupID. It gives null if either lookup finds nothing.
        /// </summary>
        public static MeasureGroup GetMeasureGroup(Database db, MeasureGroupBinding binding)
        {
            if (db != null && binding != null && binding.DataSourceID == ".")
            {
                Cube cube = db.Cubes.Find(binding.CubeID);
                if (cube != null)
                {
                    return cube.MeasureGroups.Find(binding.MeasureGroupID);
                }
            }
            return null;
        }
    }
}
