/*
 * Builds metadata result tables for an OLAP data portal by running schema-rowset queries over an
 * ADOMD connection. The tables cover catalogs, dimensions, hierarchies, levels, and measures with
 * KPIs. Each MetadataDiscover*Private method fixes a column layout with SetDefaultResultTable and
 * reads rows from a Get*NonGeneric helper, which builds a CUBE_NAME restriction set and calls
 * GetSchemaRows. It turns each row into an object[] in column order and hands the list to DataSet.
 * Child counts come from a further schema query per row, and the server version decides which
 * columns are read. The measures list places KPI-derived entries first, and cube measures are
 * merged in after them in sorted order.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using FrameworkBase.Log;

using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Metadata;

using OlapFramework.AdomdClient;

namespace OlapFramework.Olap.Remoting
{
    public partial class OlapRemotingExecutor : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Returns a single CATALOG_NAME column listing the server's catalogs, filtered by names. A
        /// "*" entry selects every catalog. Each catalog name is lower-cased before the lookup, so
        /// other entries match only if they are already lower-case. For example, names {"sales"}
        /// keeps a catalog "Sales", while names {"Sales"} keeps nothing.
        /// </summary>
        private static OlapDataPortalResultTable MetadataDiscoverDatabasesPrivate(AdomdConnection connection,
            List<string> names)
        {
            OlapDataPortalResultTable result =
                SetDefaultResultTable(false, new string[] {"CATALOG_NAME"});
            bool all_databases = names.Contains("*");

            ArrayList values = new ArrayList();
            foreach (DataRow row in
                connection.GetSchemaDataSet(AdomdSchemaGuid.Catalogs, null).Tables[0].Rows)
            {
                string name = row["CATALOG_NAME"] as string;
                // Null or empty catalog names are dropped, so they never reach the result even
                // when "*" is given.
                if (string.IsNullOrEmpty(name))
                    continue; // just a check
                if (!all_databases && !names.Contains(name.ToLowerInvariant()))
                    continue;
                // Each entry is an object[] whose order must match the column list passed to
                // SetDefaultResultTable, because DataSet consumes the list in that form.
                values.Add(new object[] {name});
            }

            result.DataSet(values);
            return result;
        }
        /// <summary>
        /// Lists the dimensions of the cube named by the "Cube" parameter. The children-count
        /// column holds the number of hierarchies in each dimension, found by a separate hierarchy
        /// schema query per dimension row.
        /// </summary>
        private static OlapDataPortalResultTable MetadataDiscoverDimensionsPrivate(OlapDataPortalParameterMetadata parameters,
            AdomdConnection connection)
        {
            OlapDataPortalResultTable result = SetDefaultResultTable(false, new string[]
            {
                "DIMENSION_UNIQUE_NAME",
                "DIMENSION_CAPTION",
                "DIMENSION_CHILDREN_COUNT_NOTXMLA",
                "DIMENSION_TYPE",
                "DESCRIPTION"
            });
            string cube_name = (string)parameters.Parameters["Cube"];
            object skip_measures;
            // The filter below treats a null skip_measures as unset. Only a value of true drops
            // the dimension whose type is Measure; every other dimension is always kept.
            parameters.Parameters.Find("SkipMeasures", out skip_measures);

            ArrayList values = new ArrayList();
            foreach (DataRow row in GetDimensionsNonGeneric(connection, cube_name))
            {
                // DIMENSION_TYPE is unboxed as short before widening, so the column must hold a
                // boxed short; any other boxed type throws InvalidCastException.
                int dimension_type = Convert.ToInt32((short)row["DIMENSION_TYPE"]);
                if ((skip_measures == null || !(bool)skip_measures ||
                    dimension_type != (int)OlapDimensionTypeEnum.Measure))
                {
                    string uname = (string)row["DIMENSION_UNIQUE_NAME"];
                    string name = (string)row["DIMENSION_CAPTION"];
                    int count = GetHierarchiesNonGeneric(connection,
                        cube_name, uname).Count;
                	object desc = row["DESCRIPTION"];
                	// DBNull descriptions become null instead of being cast, since casting
                	// DBNull.Value to string would throw.
                	string description = (desc == DBNull.Value ? null : (string)desc);
                    values.Add(new object[] {uname, name, count, dimension_type, description});
                }
            }

            result.DataSet(values);
            return result;
        }
        /// <summary>
        /// Returns the dimension rows of one cube, plus whatever extra restriction
        /// CubeSourceRestrictionIfApplicableAdd adds for this connection.
        /// </summary>
        private static DataRowCollection GetDimensionsNonGeneric(AdomdConnection connection, string cubeName)
        {
            ListDictionary restrictions = new ListDictionary();
            const string key = "CUBE_NAME";
            string value = cubeName;
            restrictions.Add(key, value);
            CubeSourceRestrictionIfApplicableAdd(connection, restrictions);

            return GetSchemaRows(connection, OlapFrameworkDefs.MDSCHEMA_DIMENSIONS, restrictions);
        }
        /// <summary>
        /// Lists the hierarchies of the cube. When "Dimension" is null or empty,
        /// GetHierarchiesNonGeneric does not filter by dimension, so all of the cube's hierarchies
        /// come back. The DIMENSION_UNIQUE_NAME column then tells the caller which dimension each
        /// one belongs to.
        /// </summary>
        private static OlapDataPortalResultTable MetadataDiscoverHierarchiesPrivate(OlapDataPortalParameterMetadata parameters,
            AdomdConnection connection)
        {
            OlapDataPortalResultTable result = SetDefaultResultTable(false, new string[]
            {
                "HIERARCHY_UNIQUE_NAME",
                "HIERARCHY_CAPTION",
                "HIERARCHY_CHILDREN_COUNT_NOTXMLA",
                "DESCRIPTION",
                "HIERARCHY_TYPE",
                "DIMENSION_UNIQUE_NAME"
            });
            string cube_name = (string)parameters.Parameters["Cube"];
            string dimension_unique_name = (string)parameters.Parameters["Dimension"];

            ArrayList values = new ArrayList();
            foreach (DataRow row in GetHierarchiesNonGeneric(connection,
                                                            cube_name, dimension_unique_name))
            {
                string uname = (string)row["HIERARCHY_UNIQUE_NAME"];
                string name = (string)row["HIERARCHY_CAPTION"];
                // Because uname is non-empty here, GetLevelsNonGeneric restricts by hierarchy and
                // ignores the dimension argument, so the count covers this hierarchy's levels
                // only.
                int count = GetLevelsNonGeneric(connection,
                    cube_name, dimension_unique_name, uname).Count;
            	object desc = row["DESCRIPTION"];
            	string description = (desc == DBNull.Value ? null : (string)desc);
                // The type stays ohtRegularHierarchy unless the server is as2005 and the row
                // carries HIERARCHY_ORIGIN. Origin values outside the four listed cases also keep
                // the default. Note that an attribute origin maps to ohtKeyAttribute, while an
                // unknown origin maps to ohtAttribute.
                OlapHierarchyType type = OlapHierarchyType.ohtRegularHierarchy;
                if (parameters.ConnectionInfo.ServerVersion == ASServerVersion.as2005)
                {
                    // A null from ColumnValueGet skips the mapping. Otherwise the boxed value is
                    // unboxed to HierarchyOrigin, so its boxed type must match that enum's
                    // underlying type.
                    object hierarchy_origin = ColumnValueGet(row, "HIERARCHY_ORIGIN");
                    if (hierarchy_origin != null)
                    {
                        switch ((HierarchyOrigin)hierarchy_origin)
                        {
                            case HierarchyOrigin.hoUserDefined:
                                type = OlapHierarchyType.ohtRegularHierarchy;
                                break;
                            case HierarchyOrigin.hoAttribute:
                                type = OlapHierarchyType.ohtKeyAttribute;
                                break;
                            case HierarchyOrigin.hoParentChild:
                                type = OlapHierarchyType.ohtParentChildHierarchy;
                                break;
                            case HierarchyOrigin.hoUnknownHierarchyOrigin:
                                type = OlapHierarchyType.ohtAttribute;
                                break;
                        }
                    }
                }
                string dim_uname = (string)row["DIMENSION_UNIQUE_NAME"];
                values.Add(new object[] { uname, name, count, description, type, dim_uname});
            }

            result.DataSet(values);
            return result;
        }

        /// <summary>
        /// The dimension restriction is added only for a non-empty name; otherwise every hierarchy
        /// in the cube is returned.
        /// </summary>
        private static DataRowCollection GetHierarchiesNonGeneric(AdomdConnection connection,
            string cubeName, string dimensionUniqueName)
        {
            ListDictionary restrictions = new ListDictionary();
            const string key = "CUBE_NAME";
            string value = cubeName;
            restrictions.Add(key, value);
            CubeSourceRestrictionIfApplicableAdd(connection, restrictions);
            if (!string.IsNullOrEmpty(dimensionUniqueName))
            {
                restrictions.Add("DIMENSION_UNIQUE_NAME", dimensionUniqueName);
            }

            return GetSchemaRows(connection, OlapFrameworkDefs.MDSCHEMA_HIERARCHIES, restrictions);
        }
        /// <summary>
        /// Maps a measure's numeric DATA_TYPE code to a coarse category using the codes listed per
        /// case. Any code not listed falls to mvtUnknown.
        /// </summary>
        private static OlapMeasureValueType GetOlapMeasureValueType(ushort value)
        {
            switch (value)
            {
                case 2:     // DBTYPE_I2
                case 3:     // DBTYPE_I4
                case 4:     // DBTYPE_R4
                case 5:     // DBTYPE_R8
                case 6:     // DBTYPE_CY
                case 14:    // DBTYPE_DECIMAL
                case 17:    // DBTYPE_UI1
                case 20:    // DBTYPE_I8
                case 131:   // DBTYPE_NUMERIC
                    return OlapMeasureValueType.mvtNumber;

                case 7:     // DBTYPE_DATE
                case 135:   // DBTYPE_DBTIMESTAMP
                    return OlapMeasureValueType.mvtDateTime;

                case 129:   // DBTYPE_STR
                case 130:   // DBTYPE_WSTR
                case 200:
                case 202:
                    return OlapMeasureValueType.mvtText;

                case 12:    // DBTYPE_VARIANT
                    return OlapMeasureValueType.mvtVariant;

                default:
                    return OlapMeasureValueType.mvtUnknown;
            }
        }
        /// <summary>
        /// Uses the same grouping as GetOlapMeasureValueType but has no variant case, so code 12
        /// yields pvtUnknown here.
        /// </summary>
        private static OlapPropertyValueType GetOlapPropertyValueType(ushort value)
        {
            switch (value)
            {
                case 2:     // DBTYPE_I2
                case 3:     // DBTYPE_I4
                case 4:     // DBTYPE_R4
                case 5:     // DBTYPE_R8
                case 6:     // DBTYPE_CY
                case 14:    // DBTYPE_DECIMAL
                case 17:    // DBTYPE_UI1
                case 20:    // DBTYPE_I8
                case 131:   // DBTYPE_NUMERIC
                    return OlapPropertyValueType.pvtNumber;

                case 7:     // DBTYPE_DATE
                case 135:   // DBTYPE_DBTIMESTAMP
                    return OlapPropertyValueType.pvtDateTime;

                case 129:   // DBTYPE_STR
                case 130:   // DBTYPE_WSTR
                case 200:
                case 202:
                    return OlapPropertyValueType.pvtText;

                default:
                    return OlapPropertyValueType.pvtUnknown;
            }
        }
        /// <summary>
        /// Doubles every double quote so the text can sit inside a quoted string; for example, ab"c
        /// becomes ab""c. Null and empty input are returned unchanged.
        /// </summary>
        private static string XmlaEncode(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                return s.Replace("\"", "\"\"");
            }
            else
            {
                return s;
            }
        }
        /// <summary>
        /// Inserts a KPI-derived entry into measures, keeping the list ordered by folder (invariant
        /// culture, case-insensitive) and then by OlapMeasureType value within a folder. The loop
        /// stops at the first row that sorts after the new item, so equal items go after existing
        /// ones and keep their arrival order. For example, with folders "KPI\A" and "KPI\C", a new
        /// "KPI\B" passes index 0 (cmp &gt; 0) and stops at index 1.
        /// </summary>
        private static void SetValueToMeasuresList(ArrayList measures,
            string uname, string name, OlapMeasureType type, string folder,
            object graphic, string description)
        {
            int i;
            for (i = 0; i < measures.Count; ++i)
            {
                object[] row = (object[])measures[i];
                // Row layout, shared with the other overload and the measures columns: 0 unique
                // name, 1 caption, 2 type, 3 folder, 4 graphic, 5 value type, 6 format string, 7
                // description, 8 write flag.
                string m_folder = (string)row[3];
                int cmp = String.Compare(folder, m_folder,
                    StringComparison.InvariantCultureIgnoreCase);

                //
                //  Item "to insert" < current item
                //
                if ((cmp < 0) ||
                    //
                    //  Or same folder but type of "to insert" item < current item
                    //
                    (cmp == 0 &&
                    (int)type < (int)row[2]) )
                {
                    break;
                }
            }
            // KPI entries always carry mvtUnknown, a null format string and a write flag of false.
            // Only the graphic slot is filled from the caller.
            measures.Insert(i, new object[] { uname, name, type, folder, graphic, OlapMeasureValueType.mvtUnknown, null, description, false });
        }
        /// <summary>
        /// Returns the KPI rows of one cube, restricted the same way as the dimension and measure
        /// queries.
        /// </summary>
        private static DataRowCollection GetKpisNonGeneric(AdomdConnection connection, string cubeName)
        {
            ListDictionary restrictions = new ListDictionary();
            const string key = "CUBE_NAME";
            string value = cubeName;
            restrictions.Add(key, value);
            CubeSourceRestrictionIfApplicableAdd(connection, restrictions);

            return GetSchemaRows(connection, OlapFrameworkDefs.MDSCHEMA_KPIS, restrictions);
        }
        /// <summary>
        /// Returns the unique name of the level with the highest LEVEL_NUMBER among the rows
        /// returned, or an empty string when there are none. Ties keep the first row seen because
        /// the comparison is strict. dimensionUname is passed in the hierarchy position, so a
        /// non-empty value becomes a HIERARCHY_UNIQUE_NAME restriction.
        /// </summary>
        private static string GetStandardMemberName(AdomdConnection connection, string cubeName, string dimensionUname)
        {
            string max_uname = string.Empty;
            int max_level_number = int.MinValue;

            foreach (DataRow row in GetLevelsNonGeneric(connection, cubeName, null, dimensionUname))
            {
                string uname = (string)row["LEVEL_UNIQUE_NAME"];
                int level_number = Convert.ToInt32(row["LEVEL_NUMBER"]);
                if (level_number > max_level_number)
                {
                    max_uname = uname;
                    max_level_number = level_number;
                }
            }
            return max_uname;
        }
        /// <summary>
        /// Lists levels filtered by the "Cube", "Dimension" and "Hierarchy" parameters, with
        /// hierarchy taking precedence over dimension inside GetLevelsNonGeneric. The rows are
        /// walked twice: once to detect an All level, once to build the output.
        /// </summary>
        private static OlapDataPortalResultTable MetadataDiscoverLevelsPrivate(OlapDataPortalParameterMetadata parameters,
            AdomdConnection connection)
        {
            OlapDataPortalResultTable result = SetDefaultResultTable(false, new string[]
            {
                "LEVEL_UNIQUE_NAME",
                "LEVEL_CAPTION",
                "LEVEL_CARDINALITY",
                "LEVEL_NUMBER",
                "IMAGE_INDEX",
                "HIERARCHY_UNIQUE_NAME"
            });
            string cube_name = (string)parameters.Parameters["Cube"];
            string dimension_uname = (string)parameters.Parameters["Dimension"];
            string hierarchy_uname = (string)parameters.Parameters["Hierarchy"];

            ArrayList values = new ArrayList();

            DataRowCollection levels = GetLevelsNonGeneric(connection, cube_name, dimension_uname, hierarchy_uname);
            // Set when any returned level's unique name ends with "[(All)]". The first such match
            // ends the scan.
            bool allmember_exists = false;
            foreach (DataRow row in levels)
            {
                string level_uname = (string)row["LEVEL_UNIQUE_NAME"];
                if (level_uname.EndsWith("[(All)]"))
                {
                    allmember_exists = true;
                    break;
                }
            }

            foreach (DataRow row in levels)
            {
                string uname = (string)row["LEVEL_UNIQUE_NAME"];
                string name = (string)row["LEVEL_CAPTION"];
                int cardinality = Convert.ToInt32(row["LEVEL_CARDINALITY"]);
                int number = Convert.ToInt32(row["LEVEL_NUMBER"]);
                // Without an All level, each position is shifted by one. For example, a hierarchy
                // lacking All has its top level at LEVEL_NUMBER 0, which gets order 1. That is the
                // same order as the first non-All level of a hierarchy whose All level sits at 0.
                int order = allmember_exists ? number : number + 1;
                string hruname = (string)row["HIERARCHY_UNIQUE_NAME"];

                // The computed order fills the IMAGE_INDEX column, while the raw number goes in
                // LEVEL_NUMBER.
                values.Add(new object[] { uname, name, cardinality, number, order, hruname });
            }

            result.DataSet(values);
            return result;
        }
        /// <summary>
        /// Overload that adds no visibility restriction.
        /// </summary>
        private static DataRowCollection GetLevelsNonGeneric(AdomdConnection connection, string cubeName, string dimensionUniqueName, string hierarchyUniqueName)
        {
            return GetLevelsNonGeneric(connection, cubeName,
                dimensionUniqueName, hierarchyUniqueName, false);

        }

        /// <summary>
        /// CUBE_NAME is always restricted, plus at most one of HIERARCHY_UNIQUE_NAME or
        /// DIMENSION_UNIQUE_NAME, with the hierarchy winning when both are non-empty. onlyVisible
        /// adds a LEVEL_VISIBILITY restriction of 3. Each restriction is traced at verbose level
        /// under the name LevelsRowsGet.
        /// </summary>
        private static DataRowCollection GetLevelsNonGeneric(AdomdConnection connection, string cubeName, string dimensionUniqueName, string hierarchyUniqueName, bool onlyVisible)
        {
            const string methodName = "LevelsRowsGet";
            ListDictionary restrictions = new ListDictionary();
            const string key = "CUBE_NAME";
            string value = cubeName;
            restrictions.Add(key, value);
            Tracer.Write(TraceLevel.Verbose, methodName, "CUBE_NAME=" + cubeName);
            CubeSourceRestrictionIfApplicableAdd(connection, restrictions);
            if (!string.IsNullOrEmpty(hierarchyUniqueName))
            {
                Tracer.Write(TraceLevel.Verbose, methodName, "HIERARCHY_UNIQUE_NAME=" + hierarchyUniqueName);
                restrictions.Add("HIERARCHY_UNIQUE_NAME", hierarchyUniqueName);
            }
            else if (!string.IsNullOrEmpty(dimensionUniqueName))
            {
                Tracer.Write(TraceLevel.Verbose, methodName, "DIMENSION_UNIQUE_NAME=" + dimensionUniqueName);
                restrictions.Add("DIMENSION_UNIQUE_NAME", dimensionUniqueName);
            }
            if(onlyVisible)
                restrictions.Add("LEVEL_VISIBILITY", 3);
            Tracer.Write(TraceLevel.Verbose, methodName, "executing MDSCHEMA_LEVELS");
            return GetSchemaRows(connection, OlapFrameworkDefs.MDSCHEMA_LEVELS, restrictions);
        }
        /// <summary>
        /// Inserts a cube measure at or after mergeFromRowNum, so rows before that index are never
        /// passed over and stay first. The resulting order is measures with a folder (by folder,
        /// then caption), followed by folderless measures (by caption).
        /// </summary>
        private static void SetValueToMeasuresList(ArrayList measures, int mergeFromRowNum,
            string uname, string name,
            OlapMeasureType type, string folder,
            OlapMeasureValueType measureValueType, string measureValueTypeStr,
            string description, bool isWriteEnabled)
        {
            int i;
            for (i = mergeFromRowNum; i < measures.Count; ++i)
            {
                object[] row = (object[])measures[i];
                string m_folder = (string)row[3];

                // When the new measure has no folder but the current row does, the row is passed
                // over without comparing. This places folderless measures after every measure that
                // has a folder.
                if (!string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(m_folder))
                {
                    // For example, take rows ("Sales","Amount"), ("Sales","Qty"), ("","Count"). A
                    // new ("Sales","Cost") stops at index 1 because "Cost" sorts before "Qty". A
                    // new ("Zeta","X") passes both Sales rows and stops at index 2, the first
                    // folderless row.
                    int cmp = String.Compare(folder, m_folder,
                        StringComparison.InvariantCultureIgnoreCase);

                    //
                    //  "to insert" folder < current folder
                    //
                    if ((cmp < 0) ||
                        //
                        //  OR folders are identical but "to insert" name < current name
                        //  OR "to insert" folder  > current folder
                        //  AND current folder is empty
                        //
                        (cmp == 0 &&
                        String.Compare(name, (string)row[1], StringComparison.InvariantCultureIgnoreCase) < 0) ||
                        (cmp > 0 && string.IsNullOrEmpty(m_folder)))
                    {
                        break;
                    }
                }
            }
            // Cube measures carry no graphic, so slot 4 is null.
            measures.Insert(i, new object[] { uname, name, type, folder, null, measureValueType, measureValueTypeStr, description, isWriteEnabled});
        }
        /// <summary>
        /// Builds the measures table with KPI entries first, then cube measures. SkipKPIs and
        /// SkipMeasures are tested for presence only, so any value, including false, skips that
        /// part. KPIs are read only from as2005 servers.
        /// </summary>
        private static OlapDataPortalResultTable MetadataDiscoverMeasuresPrivate(OlapDataPortalParameterMetadata parameters,
            AdomdConnection connection)
        {
            OlapDataPortalResultTable result =
                SetDefaultResultTable(false, new string[] { "MEASURE_UNIQUE_NAME", "MEASURE_CAPTION",
                    "MEASURE_AGGREGATOR", "MEASURE_DISPLAY_FOLDER", "MEASURE_GRAPHIC", "DATA_TYPE",
                    "DEFAULT_FORMAT_STRING", "DESCRIPTION", "MEASURE_IS_WRITE_ENABLED"});

            bool is2005 = parameters.ConnectionInfo.ServerVersion == ASServerVersion.as2005;
            string cube_name = (string)parameters.Parameters["Cube"];
            bool skip_kpis = parameters.Parameters.Contains("SkipKPIs");
            bool skip_meas = parameters.Parameters.Contains("SkipMeasures");

            ArrayList values = new ArrayList();
            if (!skip_kpis)
            {
                if (is2005)
                {
                    // adding kpis
                    DataRowCollection kpis = GetKpisNonGeneric(connection, cube_name);
                    Hashtable processed_kpi_results = new Hashtable();
                    // Repeats passes until every KPI row has been removed. Each pass handles rows
                    // with no parent, or whose parent is already in processed_kpi_results, and
                    // leaves the rest for a later pass. This lets a child's folder be built from
                    // its parent's folder.
                    while (kpis.Count > 0)
                    {
                        int j = 0;
                        while (j < kpis.Count)
                        {
                            DataRow kpi = kpis[j];
                            string uname = Convert.ToString(kpi["KPI_NAME"]);
                            string name = Convert.ToString(kpi["KPI_CAPTION"]);
                            string description = Convert.ToString(kpi["KPI_DESCRIPTION"]);
                            string folder = Convert.ToString(kpi["KPI_DISPLAY_FOLDER"]);
                            string parent_uname = Convert.ToString(kpi["KPI_PARENT_KPI_NAME"]);

                            if (!string.IsNullOrEmpty(parent_uname))
                            {
                                // For example, a top-level Revenue with display folder Finance
                                // gets "KPI\Finance\Revenue", and its child Margin then gets
                                // "KPI\Finance\Revenue\Margin".
                                if (processed_kpi_results.Contains(parent_uname))
                                {
                                    // parent kpis are processed before their children
                                    folder = processed_kpi_results[parent_uname] + "\\" + name;
                                }
                                else
                                {
                                    // j advances only when a row is deferred. Otherwise
                                    // RemoveAt(j) below shifts the next row into position j.
                                    ++j;
                                    continue;
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(folder))
                                {
                                    folder = "KPI\\" + folder + "\\" + name;
                                }
                                else
                                {
                                    folder = "KPI\\" + name;
                                }
                            }
                            // Records this KPI's folder for its children. Hashtable.Add throws
                            // ArgumentException if the same KPI_NAME appears twice.
                            processed_kpi_results.Add(uname, folder);

                            string val = Convert.ToString(kpi["KPI_VALUE"]);
                            string goal = Convert.ToString(kpi["KPI_GOAL"]);
                            string status = Convert.ToString(kpi["KPI_STATUS"]);
                            string trend = Convert.ToString(kpi["KPI_TREND"]);
                            string status_g = Convert.ToString(kpi["KPI_STATUS_GRAPHIC"]);
                            string trend_g = Convert.ToString(kpi["KPI_TREND_GRAPHIC"]);

                            // One entry is added for each non-empty expression among value, goal,
                            // status and trend. The unique name wraps the KPI name, as in
                            // KPIGoal("Revenue"). The caption uses KPI_NAME rather than
                            // KPI_CAPTION, and only status and trend carry their graphic.
                            if (!string.IsNullOrEmpty(val))
                                SetValueToMeasuresList(values,
                                    "KPIValue(\"" + uname + "\")",
                                    "Value - " + uname,
                                    OlapMeasureType.mtKPIValue, folder,null, description);
                            if (!string.IsNullOrEmpty(goal))
                                SetValueToMeasuresList(values,
                                    "KPIGoal(\"" + uname + "\")",
                                    "Goal - " + uname,
                                    OlapMeasureType.mtKPIGoal, folder, null, description);
                            if (!string.IsNullOrEmpty(status))
                                SetValueToMeasuresList(values,
                                    "KPIStatus(\"" + uname + "\")",
                                    "Status - " + uname,
                                    OlapMeasureType.mtKPIStatus, folder, status_g, description);
                            if (!string.IsNullOrEmpty(trend))
                                SetValueToMeasuresList(values,
                                    "KPITrend(\"" + uname + "\")",
                                    "Trend - " + uname,
                                    OlapMeasureType.mtKPITrend, folder, trend_g, description);
                            kpis.RemoveAt(j);
                        }
                    }
                }
            }
            // Marks where the KPI entries end, so cube measures are merged only after them.
            int mergeFromRowNum = values.Count;
            if (!skip_meas)
            {
                foreach (DataRow row in GetMeasuresNonGeneric(connection, cube_name))
                {
                    string uname = Convert.ToString(row["MEASURE_UNIQUE_NAME"]);
                    string name = Convert.ToString(row["MEASURE_CAPTION"]);
                    // MEASURE_AGGREGATOR is unboxed straight to the enum and DATA_TYPE to ushort,
                    // so the boxed types must match exactly or InvalidCastException is thrown.
                    OlapMeasureType type = (OlapMeasureType)row["MEASURE_AGGREGATOR"];
                    OlapMeasureValueType measure_valuetype = GetOlapMeasureValueType((ushort)row["DATA_TYPE"]);
                    string folder = null;
                    string default_format_string = null;
                    string description = null;
                    bool isWriteEnabled = false;
                    if (is2005)
                    {
                        folder = Convert.ToString(row["MEASURE_DISPLAY_FOLDER"]);
                        default_format_string = Convert.ToString(row["DEFAULT_FORMAT_STRING"]);
                        description = Convert.ToString(row["DESCRIPTION"]);
                    	if(type != OlapMeasureType.mtCalculated)
                    	{
							string measuregroup = Convert.ToString(row["MEASUREGROUP_NAME"]);
							Dictionary<string, bool> dict = GetMeasureGroupWritebackEnabled(parameters, connection);
							
							// A measure with an empty group name, or a group missing from the map,
							// is reported as not write-enabled.
							isWriteEnabled = string.IsNullOrEmpty(measuregroup) ? false :
								(dict.TryGetValue(measuregroup, out isWriteEnabled) ? isWriteEnabled : false);
                    	}
                    }
                    else
                    	isWriteEnabled = CubeIsWriteEnabled(connection, cube_name);

                    // Calculated measures are always reported as not write-enabled, whatever flag
                    // was found.
                    SetValueToMeasuresList(values, mergeFromRowNum, uname, name, type, folder, measure_valuetype,
                        default_format_string, description, isWriteEnabled && type!=OlapMeasureType.mtCalculated);
                }
            }
            result.DataSet(values);

            return result;
        }
        /// <summary>
        /// Maps each measure-group name of the cube to its IS_WRITE_ENABLED flag, with DBNull read
        /// as false. Dictionary.Add throws if a group name repeats.
        /// </summary>
        private static Dictionary<string, bool> GetMeasureGroupWritebackEnabled(OlapDataPortalParameterMetadata parameters, AdomdConnection connection)
        {
            string cube_name = (string)parameters.Parameters["Cube"];
            Dictionary<string, bool> dict = new Dictionary<string, bool>();
            foreach (DataRow row in GetMeasureGroupsNonGeneric(connection, cube_name))
            {
				string n = (string)row["MEASUREGROUP_NAME"];
				bool e = (row["IS_WRITE_ENABLED"] != DBNull.Value && (bool)row["IS_WRITE_ENABLED"]);
				dict.Add(n, e);
            }
            return dict;
        }
        /// <summary>
        /// Returns the measure rows of one cube, restricted the same way as the dimension query.
        /// </summary>
        private static DataRowCollection GetMeasuresNonGeneric(AdomdConnection connection, string cubeName)
        {
            ListDictionary restrictions = new ListDictionary();
            const string key = "CUBE_NAME";
            string value = cubeName;
            restrictions.Add(key, value);
            CubeSourceRestrictionIfApplicableAdd(connection, restrictions);

            return GetSchemaRows(connection, OlapFrameworkDefs.MDSCHEMA_MEASURES, restrictions);
        }
        /// <summary>
        /// Unlike the other row getters here, this one restricts only by CUBE_NAME and does not
        /// call CubeSourceRestrictionIfApplicableAdd.
        /// </summary>
        private static DataRowCollection GetMeasureGroupsNonGeneric(AdomdConnection connection, string cubeName)
        {
            ListDictionary restrictions = new ListDictionary();
            const string key = "CUBE_NAME";
            string value = cubeName;
            restrictions.Add(key, value);

            return GetSchemaRows(connection, OlapFrameworkDefs.MDSCHEMA_MEASUREGROUPS, restrictions);
        }
    }
}
