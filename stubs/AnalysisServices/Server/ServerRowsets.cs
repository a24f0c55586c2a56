// Stand-in for the Analysis Services server: ServerRowsets, the DISCOVER schema rowsets of the in-process server, computed from the model.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;

    /// <summary>Builds the schema rowsets (DBSCHEMA_CATALOGS, DISCOVER_PROPERTIES, MDSCHEMA_*) with their OLE DB for OLAP columns and applies the restrictions.</summary>
    internal static class ServerRowsets
    {
        #region Constants
        // Restrictions answered by a rule of their own rather than by comparing a column.
        private static readonly string[] SpecialRestrictions = { "CUBE_SOURCE", "LEVEL_VISIBILITY", "DIMENSION_VISIBILITY", "HIERARCHY_VISIBILITY", "MEASURE_VISIBILITY", "MEASUREGROUP_VISIBILITY", "TREE_OP", "COORDINATE", "COORDINATE_TYPE", "ACTION_TYPE", "INVOCATION", "PROPERTY_TYPE", "MEMBER_UNIQUE_NAME" };
        #endregion

        /// <summary>The rowset of the request type for the current catalog (or the CATALOG_NAME restriction), restricted.</summary>
        internal static DataTable RowsetGet(List<ServerDatabase> databases, string catalog, string version, string requestType, IDictionary restrictions)
        {
            restrictions = restrictions ?? new Hashtable();
            string catalogRestriction = restrictions.Contains("CATALOG_NAME") ? Convert.ToString(restrictions["CATALOG_NAME"], CultureInfo.InvariantCulture) : null;
            ServerDatabase database = databases.Find(delegate(ServerDatabase d) { return string.Equals(d.Name, catalogRestriction ?? catalog, StringComparison.OrdinalIgnoreCase); })
                ?? (catalogRestriction == null && string.IsNullOrEmpty(catalog) && databases.Count > 0 ? databases[0] : null);
            DataTable table;
            switch ((requestType ?? string.Empty).ToUpperInvariant())
            {
                case "DISCOVER_PROPERTIES":
                    // Only five properties are listed in this stub, and DBMSVersion and
                    // ProviderVersion both take the caller's version string, whereas Analysis
                    // Services lists many more properties.
                    table = Table("PropertyName", typeof(string), "PropertyDescription", typeof(string), "PropertyType", typeof(string), "PropertyAccessType", typeof(string), "IsRequired", typeof(bool), "Value", typeof(string));
                    table.Rows.Add("DBMSVersion", "The version of the server", "string", "Read", false, version);
                    table.Rows.Add("ProviderVersion", "The version of the provider", "string", "Read", false, version);
                    table.Rows.Add("Catalog", "The current database", "string", "ReadWrite", false, catalog ?? (database != null ? database.Name : string.Empty));
                    table.Rows.Add("MDXSupport", "The MDX support of the server", "string", "Read", false, "Core");
                    table.Rows.Add("ServerName", "The name of the server", "string", "Read", false, Environment.MachineName);
                    table.TableName = requestType;
            return Restrict(table, restrictions);
                case "DBSCHEMA_CATALOGS":
                    table = Table("CATALOG_NAME", typeof(string), "DESCRIPTION", typeof(string), "ROLES", typeof(string), "DATE_MODIFIED", typeof(DateTime));
                    foreach (ServerDatabase d in databases)
                    {
                        List<string> roles = d.Roles.ConvertAll(delegate(ServerRole r) { return r.Name; });
                        table.Rows.Add(d.Name, d.Description, string.Join(",", roles.ToArray()), d.Modified);
                    }
                    table.TableName = requestType;
            return Restrict(table, restrictions);
            }
            if (database == null && (catalogRestriction != null || !string.IsNullOrEmpty(catalog)))
            {
                throw LocalServer.ErrorCreate("Either the user does not have access to the " + (catalogRestriction ?? catalog) + " database, or the database does not exist.");
            }
            List<ServerCube> cubes = database != null ? database.Cubes : new List<ServerCube>();
            string dbName = database != null ? database.Name : null;
            switch ((requestType ?? string.Empty).ToUpperInvariant())
            {
                case "MDSCHEMA_CUBES":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "CUBE_TYPE", typeof(string), "LAST_SCHEMA_UPDATE", typeof(DateTime), "LAST_DATA_UPDATE", typeof(DateTime), "DESCRIPTION", typeof(string), "IS_WRITE_ENABLED", typeof(bool), "CUBE_CAPTION", typeof(string), "BASE_CUBE_NAME", typeof(string), "CUBE_SOURCE", typeof(ushort));
                    foreach (ServerCube c in cubes)
                    {
                        // Each cube is reported as a regular cube with CUBE_SOURCE 1. This stub
                        // lists no dimension cubes, unlike Analysis Services, which returns them
                        // as CUBE_SOURCE 2 rows when that restriction asks for them.
                        table.Rows.Add(dbName, null, c.Name, "CUBE", database.Modified, c.LastDataUpdate, c.Description, c.IsWriteEnabled, c.Name, null, (ushort)1);
                    }
                    break;
                case "MDSCHEMA_DIMENSIONS":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "DIMENSION_NAME", typeof(string), "DIMENSION_UNIQUE_NAME", typeof(string), "DIMENSION_CAPTION", typeof(string), "DIMENSION_ORDINAL", typeof(uint), "DIMENSION_TYPE", typeof(short), "DIMENSION_CARDINALITY", typeof(uint), "DEFAULT_HIERARCHY", typeof(string), "DESCRIPTION", typeof(string), "IS_VIRTUAL", typeof(bool), "IS_READWRITE", typeof(bool), "DIMENSION_UNIQUE_SETTINGS", typeof(int), "DIMENSION_IS_VISIBLE", typeof(bool));
                    foreach (ServerCube c in cubes)
                    {
                        foreach (ServerHierarchy h in c.Hierarchies)
                        {
                            // The stub writes one row per hierarchy, taking the hierarchy's member
                            // count as the cardinality. Analysis Services gives one row per
                            // dimension, so a dimension with several hierarchies appears several
                            // times here.
                            table.Rows.Add(dbName, null, c.Name, h.DimensionName, h.DimensionUniqueName, h.DimensionName, (uint)h.Index, h.DimensionType, (uint)h.Members.Count, h.UniqueName, null, false, false, 1, true);
                        }
                    }
                    break;
                case "MDSCHEMA_HIERARCHIES":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "DIMENSION_UNIQUE_NAME", typeof(string), "HIERARCHY_NAME", typeof(string), "HIERARCHY_UNIQUE_NAME", typeof(string), "HIERARCHY_CAPTION", typeof(string), "DIMENSION_TYPE", typeof(short), "HIERARCHY_CARDINALITY", typeof(uint), "DEFAULT_MEMBER", typeof(string), "ALL_MEMBER", typeof(string), "DESCRIPTION", typeof(string), "STRUCTURE", typeof(short), "IS_VIRTUAL", typeof(bool), "IS_READWRITE", typeof(bool), "DIMENSION_UNIQUE_SETTINGS", typeof(int), "DIMENSION_IS_VISIBLE", typeof(bool), "HIERARCHY_ORDINAL", typeof(uint), "DIMENSION_IS_SHARED", typeof(bool), "HIERARCHY_IS_VISIBLE", typeof(bool), "HIERARCHY_ORIGIN", typeof(ushort), "HIERARCHY_DISPLAY_FOLDER", typeof(string));
                    foreach (ServerCube c in cubes)
                    {
                        foreach (ServerHierarchy h in c.Hierarchies)
                        {
                            table.Rows.Add(dbName, null, c.Name, h.DimensionUniqueName, h.Name, h.UniqueName, h.Name, h.DimensionType, (uint)h.Members.Count, h.DefaultMember != null ? h.DefaultMember.UniqueName : null, h.AllMember != null ? h.AllMember.UniqueName : null, null, (short)0, false, false, 1, true, (uint)1, true, true, (ushort)1, string.Empty);
                        }
                    }
                    break;
                case "MDSCHEMA_LEVELS":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "DIMENSION_UNIQUE_NAME", typeof(string), "HIERARCHY_UNIQUE_NAME", typeof(string), "LEVEL_NAME", typeof(string), "LEVEL_UNIQUE_NAME", typeof(string), "LEVEL_CAPTION", typeof(string), "LEVEL_NUMBER", typeof(uint), "LEVEL_CARDINALITY", typeof(uint), "LEVEL_TYPE", typeof(int), "DESCRIPTION", typeof(string), "LEVEL_IS_VISIBLE", typeof(bool), "LEVEL_ORIGIN", typeof(ushort));
                    foreach (ServerCube c in cubes)
                    {
                        foreach (ServerHierarchy h in c.Hierarchies)
                        {
                            foreach (ServerLevel l in h.Levels)
                            {
                                table.Rows.Add(dbName, null, c.Name, h.DimensionUniqueName, h.UniqueName, l.Name, l.UniqueName, l.Name, (uint)l.Number, (uint)l.Members.Count, l.Number == 0 && h.AllMember != null ? 1 : 0, null, true, (ushort)1);
                            }
                        }
                    }
                    break;
                case "MDSCHEMA_MEMBERS":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "DIMENSION_UNIQUE_NAME", typeof(string), "HIERARCHY_UNIQUE_NAME", typeof(string), "LEVEL_UNIQUE_NAME", typeof(string), "LEVEL_NUMBER", typeof(uint), "MEMBER_ORDINAL", typeof(uint), "MEMBER_NAME", typeof(string), "MEMBER_UNIQUE_NAME", typeof(string), "MEMBER_TYPE", typeof(int), "MEMBER_GUID", typeof(Guid), "MEMBER_CAPTION", typeof(string), "CHILDREN_CARDINALITY", typeof(uint), "PARENT_LEVEL", typeof(uint), "PARENT_UNIQUE_NAME", typeof(string), "PARENT_COUNT", typeof(uint), "DESCRIPTION", typeof(string), "MEMBER_KEY", typeof(string));
                    foreach (ServerCube c in cubes)
                    {
                        foreach (ServerHierarchy h in c.Hierarchies)
                        {
                            foreach (ServerMember m in MembersRestricted(c, h, restrictions))
                            {
                                table.Rows.Add(dbName, null, c.Name, h.DimensionUniqueName, h.UniqueName, m.Level.UniqueName, (uint)m.LevelNumber, (uint)m.Ordinal, m.Name, m.UniqueName, m.MemberType, DBNull.Value, m.Name, (uint)m.Children.Count,
                                    m.Parent != null ? (object)(uint)m.Parent.LevelNumber : DBNull.Value, m.Parent != null ? m.Parent.UniqueName : null, (uint)(m.Parent != null ? 1 : 0), null, m.Key ?? m.Name);
                            }
                        }
                    }
                    break;
                case "MDSCHEMA_MEASURES":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "MEASURE_NAME", typeof(string), "MEASURE_UNIQUE_NAME", typeof(string), "MEASURE_CAPTION", typeof(string), "MEASURE_GUID", typeof(Guid), "MEASURE_AGGREGATOR", typeof(int), "DATA_TYPE", typeof(ushort), "NUMERIC_PRECISION", typeof(ushort), "NUMERIC_SCALE", typeof(short), "MEASURE_UNITS", typeof(string), "DESCRIPTION", typeof(string), "EXPRESSION", typeof(string), "MEASURE_IS_VISIBLE", typeof(bool), "LEVELS_LIST", typeof(string), "MEASURE_NAME_SQL_COLUMN_NAME", typeof(string), "MEASURE_UNQUALIFIED_CAPTION", typeof(string), "MEASUREGROUP_NAME", typeof(string), "MEASURE_DISPLAY_FOLDER", typeof(string), "DEFAULT_FORMAT_STRING", typeof(string));
                    foreach (ServerCube c in cubes)
                    {
                        foreach (ServerMember m in c.Measures.Members)
                        {
                            // Every measure gets the same aggregator, data type, precision,
                            // visibility and an empty display folder, whatever its definition, and
                            // ServerMember.Visible is not consulted. Analysis Services reports
                            // each measure's own values.
                            table.Rows.Add(dbName, null, c.Name, m.Name, m.UniqueName, m.Name, DBNull.Value, 1, (ushort)5, (ushort)16, (short)-1, null, null, null, true, null, m.Name, m.Name, m.MeasureGroup, string.Empty, m.FormatString);
                        }
                    }
                    break;
                case "MDSCHEMA_MEASUREGROUPS":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "MEASUREGROUP_NAME", typeof(string), "DESCRIPTION", typeof(string), "IS_WRITE_ENABLED", typeof(bool), "MEASUREGROUP_CAPTION", typeof(string));
                    foreach (ServerCube c in cubes)
                    {
                        foreach (KeyValuePair<string, bool> g in c.MeasureGroups)
                        {
                            table.Rows.Add(dbName, null, c.Name, g.Key, null, g.Value, g.Key);
                        }
                    }
                    break;
                case "MDSCHEMA_KPIS":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "MEASUREGROUP_NAME", typeof(string), "KPI_NAME", typeof(string), "KPI_CAPTION", typeof(string), "KPI_DESCRIPTION", typeof(string), "KPI_DISPLAY_FOLDER", typeof(string), "KPI_VALUE", typeof(string), "KPI_GOAL", typeof(string), "KPI_STATUS", typeof(string), "KPI_TREND", typeof(string), "KPI_STATUS_GRAPHIC", typeof(string), "KPI_TREND_GRAPHIC", typeof(string), "KPI_WEIGHT", typeof(string), "KPI_CURRENT_TIME_MEMBER", typeof(string), "KPI_PARENT_KPI_NAME", typeof(string), "SCOPE", typeof(int));
                    // The KPI rowset is always empty in this stub, unlike Analysis Services, which
                    // lists the KPIs defined in each cube.
                    break;
                case "MDSCHEMA_PROPERTIES":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "DIMENSION_UNIQUE_NAME", typeof(string), "HIERARCHY_UNIQUE_NAME", typeof(string), "LEVEL_UNIQUE_NAME", typeof(string), "MEMBER_UNIQUE_NAME", typeof(string), "PROPERTY_TYPE", typeof(short), "PROPERTY_NAME", typeof(string), "PROPERTY_CAPTION", typeof(string), "DATA_TYPE", typeof(ushort), "CHARACTER_MAXIMUM_LENGTH", typeof(uint), "CHARACTER_OCTET_LENGTH", typeof(uint), "NUMERIC_PRECISION", typeof(ushort), "NUMERIC_SCALE", typeof(short), "DESCRIPTION", typeof(string), "PROPERTY_CONTENT_TYPE", typeof(short), "SQL_COLUMN_NAME", typeof(string), "LANGUAGE", typeof(ushort), "PROPERTY_ORIGIN", typeof(ushort), "PROPERTY_ATTRIBUTE_HIERARCHY_NAME", typeof(string), "PROPERTY_CARDINALITY", typeof(string), "MIME_TYPE", typeof(string), "PROPERTY_IS_VISIBLE", typeof(bool));
                    foreach (ServerCube c in cubes)
                    {
                        foreach (ServerHierarchy h in c.Hierarchies)
                        {
                            foreach (ServerLevel l in h.Levels)
                            {
                                foreach (string p in l.PropertyNames)
                                {
                                    // Only level member properties are listed (PROPERTY_TYPE 1),
                                    // each typed as a wide string. Analysis Services also returns
                                    // cell properties and gives each property its real type.
                                    table.Rows.Add(dbName, null, c.Name, h.DimensionUniqueName, h.UniqueName, l.UniqueName, null, (short)1, p, p, (ushort)130, (uint)0, (uint)0, (ushort)0, (short)0, null, (short)0, p, (ushort)0, (ushort)1, p, "MANY", null, true);
                                }
                            }
                        }
                    }
                    if (restrictions.Contains("PROPERTY_TYPE") && (Convert.ToInt32(restrictions["PROPERTY_TYPE"], CultureInfo.InvariantCulture) & 1) == 0)
                    {
                        table.Rows.Clear();
                    }
                    break;
                case "MDSCHEMA_SETS":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "SET_NAME", typeof(string), "SCOPE", typeof(int), "DESCRIPTION", typeof(string), "EXPRESSION", typeof(string), "DIMENSIONS", typeof(string), "SET_CAPTION", typeof(string), "SET_DISPLAY_FOLDER", typeof(string));
                    foreach (ServerCube c in cubes)
                    {
                        foreach (ServerNamedSet s in c.Sets)
                        {
                            table.Rows.Add(dbName, null, c.Name, "[" + s.Name + "]", 1, s.Description, s.Expression, s.Dimensions, s.Caption, s.DisplayFolder);
                        }
                    }
                    break;
                case "MDSCHEMA_ACTIONS":
                    table = Table("CATALOG_NAME", typeof(string), "SCHEMA_NAME", typeof(string), "CUBE_NAME", typeof(string), "ACTION_NAME", typeof(string), "ACTION_TYPE", typeof(int), "COORDINATE", typeof(string), "COORDINATE_TYPE", typeof(int), "ACTION_CAPTION", typeof(string), "DESCRIPTION", typeof(string), "CONTENT", typeof(string), "APPLICATION", typeof(string), "INVOCATION", typeof(int));
                    string coordinate = restrictions.Contains("COORDINATE") ? Convert.ToString(restrictions["COORDINATE"], CultureInfo.InvariantCulture) : null;
                    int coordinateType = restrictions.Contains("COORDINATE_TYPE") ? Convert.ToInt32(restrictions["COORDINATE_TYPE"], CultureInfo.InvariantCulture) : 0;
                    int actionType = restrictions.Contains("ACTION_TYPE") ? Convert.ToInt32(restrictions["ACTION_TYPE"], CultureInfo.InvariantCulture) : 0;
                    foreach (ServerCube c in cubes)
                    {
                        foreach (ServerAction a in c.Actions)
                        {
                            if (coordinateType != 0 && coordinateType != a.CoordinateType || actionType != 0 && (actionType & a.ActionType) == 0)
                            {
                                continue;
                            }
                            string content = ActionContentGet(c, a, coordinate);
                            if (content != null)
                            {
                                table.Rows.Add(dbName, null, c.Name, a.Name, a.ActionType, coordinate, a.CoordinateType, a.Caption, a.Description, content, null, 1);
                            }
                        }
                    }
                    break;
                default:
                    throw LocalServer.ErrorCreate("The '" + requestType + "' request type is not supported by the server.");
            }
            table.TableName = requestType;
            return Restrict(table, restrictions);
        }

        #region Helpers
        private static DataTable Table(params object[] columns)
        {
            DataTable table = new DataTable("rowset");
            table.Locale = CultureInfo.InvariantCulture;
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }
            return table;
        }

        /// <summary>Keeps the rows whose columns equal the restrictions; CUBE_SOURCE and the visibility restrictions keep every row (all cubes are cubes, all objects visible).</summary>
        private static DataTable Restrict(DataTable table, IDictionary restrictions)
        {
            foreach (DictionaryEntry r in restrictions)
            {
                string name = Convert.ToString(r.Key, CultureInfo.InvariantCulture);
                bool special = Array.IndexOf(SpecialRestrictions, name) >= 0;
                if (!table.Columns.Contains(name) && !special)
                {
                    throw LocalServer.ErrorCreate("The '" + name + "' restriction is not valid for the " + table.TableName + " request type.");
                }
                if (name == "CUBE_SOURCE" && (Convert.ToInt32(r.Value, CultureInfo.InvariantCulture) & 1) == 0)
                {
                    table.Rows.Clear();
                }
                // The visibility restrictions are accepted but never filter, so hidden objects
                // come back too. Analysis Services by default returns only visible objects.
                if (special && (name != "MEMBER_UNIQUE_NAME" || restrictions.Contains("TREE_OP")) || r.Value == null || r.Value == DBNull.Value || !table.Columns.Contains(name))
                {
                    continue;
                }
                string value = Convert.ToString(r.Value, CultureInfo.InvariantCulture);
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    if (!string.Equals(Convert.ToString(table.Rows[i][name], CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase))
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
            }
            return table;
        }

        /// <summary>The members of the hierarchy; with MEMBER_UNIQUE_NAME and TREE_OP, the member's relatives the tree operation names.</summary>
        private static List<ServerMember> MembersRestricted(ServerCube cube, ServerHierarchy h, IDictionary restrictions)
        {
            if (!restrictions.Contains("MEMBER_UNIQUE_NAME") || !restrictions.Contains("TREE_OP"))
            {
                return h.Members;
            }
            ServerMember m;
            if (!h.ByUniqueName.TryGetValue(Convert.ToString(restrictions["MEMBER_UNIQUE_NAME"], CultureInfo.InvariantCulture), out m))
            {
                return new List<ServerMember>();
            }
            int op = Convert.ToInt32(restrictions["TREE_OP"], CultureInfo.InvariantCulture);
            return h.Members.FindAll(delegate(ServerMember x)
            {
                return (op & 1) != 0 && x.Parent == m
                    || (op & 2) != 0 && x != m && x.Parent == m.Parent && x.Level == m.Level
                    || (op & 4) != 0 && x == m.Parent
                    || (op & 8) != 0 && x == m
                    || (op & 16) != 0 && x != m && x.IsDescendantOrSelf(m)
                    || (op & 32) != 0 && x != m && m.IsDescendantOrSelf(x);
            });
        }

        /// <summary>The action's content for the coordinate: its expression evaluated with the coordinate's member current; null when the action does not apply there.</summary>
        private static string ActionContentGet(ServerCube cube, ServerAction action, string coordinate)
        {
            MdxEvaluator evaluator = new MdxEvaluator(cube);
            if (!string.IsNullOrEmpty(coordinate))
            {
                MdxNode node = MdxParser.ExpressionParse(coordinate);
                object target = node.Kind == "id" ? evaluator.MemberFind(node.Parts) : null;
                ServerMember member = target as ServerMember;
                if (member == null || action.CoordinateType == 4 && !string.Equals(member.Level.UniqueName, action.Target, StringComparison.OrdinalIgnoreCase) && !string.Equals(member.Hierarchy.UniqueName, action.Target, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                evaluator.Context[member.Hierarchy.Index] = member;
            }
            return Convert.ToString(evaluator.Scalar(evaluator.Eval(MdxParser.ExpressionParse(action.Expression))), CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
