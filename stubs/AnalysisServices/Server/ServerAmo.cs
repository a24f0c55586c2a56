// Stand-in for the Analysis Services server: ServerAmo, the in-process server's model as AMO objects (read for Server.Connect, roles written back on Update); each database has one data source, which its cubes read.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using Microsoft.AnalysisServices;

    /// <summary>Builds the AMO databases, dimensions, cubes, measure groups and roles of the model, and reads roles back from AMO.</summary>
    internal static class ServerAmo
    {
        /// <summary>Adds the databases to the AMO server; every ID is the object's name.</summary>
        internal static void ServerLoad(Microsoft.AnalysisServices.Server server, List<ServerDatabase> databases)
        {
            foreach (ServerDatabase d in databases)
            {
                Database db = new Database(d.Name, d.Name);
                db.Description = d.Description;
                server.Databases.Add(db);
                db.DataSources.Add(new OlapDataSource(d.Name, d.Name));
                db.DataSourceViews.Add(d.Name, d.Name).DataSourceID = d.Name;
                foreach (ServerCube c in d.Cubes)
                {
                    Cube cube = new Cube(c.Name, c.Name);
                    cube.Description = c.Description;
                    cube.Source = new DataSourceViewBinding(d.Name);
                    db.Cubes.Add(cube);
                    foreach (ServerHierarchy h in c.Hierarchies)
                    {
                        if (!h.IsMeasures)
                        {
                            cube.Dimensions.Add(DimensionGet(db, h).ID, h.DimensionName, h.DimensionName);
                        }
                    }
                    foreach (KeyValuePair<string, bool> g in c.MeasureGroups)
                    {
                        MeasureGroup group = cube.MeasureGroups.Add(g.Key, g.Key);
                        foreach (CubeDimension cd in cube.Dimensions)
                        {
                            // Every measure group gets a regular relationship to every cube
                            // dimension. In Analysis Services a measure group can leave a
                            // dimension out, or relate to it in other ways such as referenced,
                            // fact or many-to-many.
                            group.Dimensions.Add(new RegularMeasureGroupDimension(cd.ID));
                        }
                        foreach (ServerMember m in c.Measures.Members)
                        {
                            if (m.MeasureGroup == g.Key)
                            {
                                Measure measure = group.Measures.Add(m.Name, m.Name);
                                measure.FormatString = m.FormatString;
                                // Every measure is bound as a Double column of a Facts table,
                                // named after the measure and whatever its format string. Analysis
                                // Services measures can take other OLE DB data types.
                                measure.Source = new DataItem(new ColumnBinding("Facts", m.Name), System.Data.OleDb.OleDbType.Double);
                            }
                        }
                    }
                }
                foreach (ServerRole r in d.Roles)
                {
                    Role role = db.Roles.Add(r.Name, r.Name);
                    role.Description = r.Description;
                    r.Members.ForEach(delegate(string m) { role.Members.Add(new RoleMember(m)); });
                    foreach (ServerPermission p in r.Permissions)
                    {
                        PermissionAdd(db, role, p);
                    }
                }
            }
        }

        private static Dimension DimensionGet(Database db, ServerHierarchy h)
        {
            Dimension dim = db.Dimensions.FindByName(h.DimensionName);
            if (dim != null)
            {
                return dim;
            }
            dim = db.Dimensions.Add(h.DimensionName, h.DimensionName);
            // Only Time and Regular are ever set here. Analysis Services dimensions can carry
            // further types, such as Accounts or Geography.
            dim.Type = h.DimensionType == 1 ? DimensionType.Time : DimensionType.Regular;
            Hierarchy hierarchy = dim.Hierarchies.Add(h.Name, h.Name);
            for (int i = 1; i < h.Levels.Count; i++)
            {
                DimensionAttribute attribute = dim.Attributes.Add(h.Levels[i].Name, h.Levels[i].Name);
                attribute.Usage = i == h.Levels.Count - 1 ? AttributeUsage.Key : AttributeUsage.Regular;
                hierarchy.Levels.Add(h.Levels[i].Name, h.Levels[i].Name).SourceAttributeID = attribute.ID;
            }
            return dim;
        }

        private static void PermissionAdd(Database db, Role role, ServerPermission p)
        {
            if (p.Kind == "Database")
            {
                DatabasePermission dp = db.DatabasePermissions.Add(role.ID);
                dp.Read = Access<ReadAccess>(p["Read"], ReadAccess.None);
                return;
            }
            Cube cube = db.Cubes.FindByName(p["Cube"]);
            if (cube == null)
            {
                return;
            }
            CubePermission cp = cube.CubePermissions.FindByRole(role.ID) ?? cube.CubePermissions.Add(role.ID);
            if (p.Kind == "Cube")
            {
                cp.Read = Access<ReadAccess>(p["Read"], ReadAccess.None);
                cp.Write = Access<WriteAccess>(p["Write"], WriteAccess.None);
                cp.ReadSourceData = Access<ReadSourceDataAccess>(p["ReadSourceData"], ReadSourceDataAccess.None);
                return;
            }
            CubeDimension cd = cube.Dimensions.GetByName(p["Dimension"]);
            CubeDimensionPermission cdp = cp.DimensionPermissions.Find(cd.ID) ?? cp.DimensionPermissions.Add(cd.ID);
            cdp.Read = Access<ReadAccess>(p["Read"], ReadAccess.None);
            if (p["Attribute"] != null)
            {
                AttributePermission ap = cdp.AttributePermissions.Add(cd.Dimension.Attributes.GetByName(p["Attribute"]).ID);
                ap.AllowedSet = p["AllowedSet"];
                ap.DeniedSet = p["DeniedSet"];
                ap.VisualTotals = p["VisualTotals"];
            }
        }

        private static T Access<T>(string value, T none)
        {
            return value == null ? none : (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>The roles of the AMO database with their database, cube and cube-dimension permissions.</summary>
        internal static List<ServerRole> RolesRead(Database db)
        {
            List<ServerRole> roles = new List<ServerRole>();
            foreach (Role role in db.Roles)
            {
                ServerRole r = new ServerRole { Name = role.Name, Description = role.Description };
                foreach (RoleMember member in role.Members)
                {
                    r.Members.Add(member.Name);
                }
                DatabasePermission dp = db.DatabasePermissions.FindByRole(role.ID);
                if (dp != null)
                {
                    ServerPermission p = new ServerPermission { Kind = "Database" };
                    p["Read"] = dp.Read.ToString();
                    r.Permissions.Add(p);
                }
                foreach (Cube cube in db.Cubes)
                {
                    CubePermission cp = cube.CubePermissions.FindByRole(role.ID);
                    if (cp == null)
                    {
                        continue;
                    }
                    ServerPermission p = new ServerPermission { Kind = "Cube" };
                    p["Cube"] = cube.Name;
                    p["Read"] = cp.Read.ToString();
                    p["Write"] = cp.Write.ToString();
                    p["ReadSourceData"] = cp.ReadSourceData.ToString();
                    r.Permissions.Add(p);
                    foreach (CubeDimensionPermission cdp in cp.DimensionPermissions)
                    {
                        CubeDimension cd = cube.Dimensions.Find(cdp.CubeDimensionID);
                        List<AttributePermission> attributes = new List<AttributePermission>();
                        foreach (AttributePermission ap in cdp.AttributePermissions)
                        {
                            attributes.Add(ap);
                        }
                        if (attributes.Count == 0)
                        {
                            attributes.Add(null);
                        }
                        foreach (AttributePermission ap in attributes)
                        {
                            ServerPermission dimension = new ServerPermission { Kind = "Dimension" };
                            dimension["Cube"] = cube.Name;
                            dimension["Dimension"] = cd != null ? cd.Name : cdp.CubeDimensionID;
                            dimension["Read"] = cdp.Read.ToString();
                            if (ap != null)
                            {
                                DimensionAttribute attribute = cd != null ? cd.Dimension.Attributes.Find(ap.AttributeID) : null;
                                dimension["Attribute"] = attribute != null ? attribute.Name : ap.AttributeID;
                                dimension["AllowedSet"] = ap.AllowedSet;
                                dimension["DeniedSet"] = ap.DeniedSet;
                                dimension["VisualTotals"] = ap.VisualTotals;
                            }
                            r.Permissions.Add(dimension);
                        }
                    }
                }
                roles.Add(r);
            }
            return roles;
        }
    }
}
