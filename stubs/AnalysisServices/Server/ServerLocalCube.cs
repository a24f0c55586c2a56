// Stand-in for the Analysis Services server: ServerLocalCube, the XMLA batch that creates and processes a local cube, written as a data file of the stand-in's own format (a .cub).
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Builds the databases a Batch creates from the cubes of their OLAP data source: each cube keeps the dimensions
    /// it shows (down to the deepest level of their hierarchy), the measures it binds and the fact rows inside the
    /// dimensions' slices (Filter), summed up to the kept levels. Process commands need no work of their own.
    /// </summary>
    internal static class ServerLocalCube
    {
        private const string EngineNamespace = "http://schemas.microsoft.com/analysisservices/2003/engine";

        /// <summary>Writes the databases the batch creates to the file, in the format of Data/localhost.xml.</summary>
        internal static void BatchRun(string file, string batch)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(batch);
            XmlNamespaceManager ns = new XmlNamespaceManager(document.NameTable);
            ns.AddNamespace("e", EngineNamespace);
            XmlDocument output = new XmlDocument();
            XmlElement server = (XmlElement)output.AppendChild(output.CreateElement("Server"));
            server.SetAttribute("Version", LocalServer.DefaultVersion);
            foreach (XmlElement db in document.SelectNodes("//e:Create/e:ObjectDefinition/e:Database", ns))
            {
                DbConnectionStringBuilder source = new DbConnectionStringBuilder();
                source.ConnectionString = Text(db, "e:DataSources/e:DataSource/e:ConnectionString", ns);
                ServerDatabase sourceDatabase = LocalServer.DatabaseGet(LocalServer.FileGet(Convert.ToString(source["Data Source"])), Convert.ToString(source["Initial Catalog"]));
                XmlElement database = ElementAdd(server, "Database", "Name", Text(db, "e:Name", ns));
                foreach (XmlElement c in db.SelectNodes("e:Cubes/e:Cube", ns))
                {
                    ServerCube sourceCube = sourceDatabase.CubeFind(Text(db, ".//e:Source/e:CubeID", ns));
                    if (sourceCube == null)
                    {
                        throw LocalServer.ErrorCreate("The source cube of the local cube " + Text(c, "e:Name", ns) + " does not exist.");
                    }
                    CubeWrite(ElementAdd(database, "Cube", "Name", Text(c, "e:Name", ns)), c, db, sourceCube, ns);
                }
            }
            output.Save(file);
        }

        private static void CubeWrite(XmlElement cube, XmlElement c, XmlElement db, ServerCube source, XmlNamespaceManager ns)
        {
            cube.SetAttribute("LastDataUpdate", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
            MdxEvaluator evaluator = new MdxEvaluator(source);
            List<ServerHierarchy> kept = new List<ServerHierarchy>();
            List<ServerLevel> deepest = new List<ServerLevel>();
            Dictionary<ServerHierarchy, List<ServerMember>> slices = new Dictionary<ServerHierarchy, List<ServerMember>>();
            foreach (XmlElement cd in c.SelectNodes("e:Dimensions/e:CubeDimension", ns))
            {
                XmlElement d = null;
                foreach (XmlElement candidate in db.SelectNodes("e:Dimensions/e:Dimension", ns))
                {
                    d = Text(candidate, "e:ID", ns) == Text(cd, "e:DimensionID", ns) ? candidate : d;
                }
                ServerHierarchy h = source.HierarchyFind("[" + Text(d, "e:Source/e:CubeDimensionID", ns) + "]");
                string filter = Text(d, "e:Source/e:Filter", ns);
                if (!string.IsNullOrEmpty(filter))
                {
                    // Only the first member of each tuple of the filter set forms the slice.
                    slices[h] = evaluator.SetOf(evaluator.Eval(MdxParser.ExpressionParse(filter))).ConvertAll(delegate(ServerMember[] t) { return t[0]; });
                }
                ServerLevel level = null;
                foreach (XmlElement l in d.SelectNodes("e:Hierarchies/e:Hierarchy/e:Levels/e:Level", ns))
                {
                    level = h.Levels.Find(delegate(ServerLevel s) { return s.Name == Text(l, "e:Name", ns) && (level == null || s.Number > level.Number); }) ?? level;
                }
                // A hidden cube dimension, or one with no level found in its source hierarchy, is
                // left out of the written cube. Analysis Services keeps a hidden cube dimension,
                // only not shown.
                if (level != null && Text(cd, "e:Visible", ns) != "false")
                {
                    kept.Add(h);
                    deepest.Add(level);
                    DimensionWrite(ElementAdd(cube, "Dimension", "Name", h.DimensionName), h, level, slices);
                }
            }
            XmlElement group = null;
            List<int> measures = new List<int>();
            foreach (XmlElement m in c.SelectNodes("e:MeasureGroups/e:MeasureGroup/e:Measures/e:Measure", ns))
            {
                ServerMember measure = source.Measures.Members.Find(delegate(ServerMember s) { return s.Name == Text(m, "e:Source/e:Source/e:MeasureID", ns); });
                // All measures of all measure groups go into one group, named after the group of
                // the first measure. Analysis Services keeps each measure group of the batch
                // apart.
                group = group ?? ElementAdd(cube, "MeasureGroup", "Name", Text(m, "../../e:Name", ns));
                ElementAdd(group, "Measure", "Name", Text(m, "e:Name", ns)).SetAttribute("FormatString", measure.FormatString);
                measures.Add(measure.MeasureIndex);
            }
            FactsWrite(ElementAdd(cube, "Facts", "Columns", string.Join(" ", kept.ConvertAll(delegate(ServerHierarchy h) { return h.DimensionName; }).ToArray())), source, kept, deepest, measures, slices);
        }

        /// <summary>Writes the dimension with its levels down to the deepest one, and the members inside its slice.</summary>
        private static void DimensionWrite(XmlElement dimension, ServerHierarchy h, ServerLevel deepest, Dictionary<ServerHierarchy, List<ServerMember>> slices)
        {
            dimension.SetAttribute("Type", h.DimensionType == 1 ? "Time" : "Other");
            dimension.SetAttribute("Hierarchy", h.Name);
            dimension.SetAttribute("AllName", h.AllMember.Name);
            for (int i = 1; i <= deepest.Number; i++)
            {
                XmlElement level = ElementAdd(dimension, "Level", "Name", h.Levels[i].Name);
                h.Levels[i].PropertyNames.ForEach(delegate(string p) { ElementAdd(level, "Property", "Name", p); });
            }
            MembersWrite(dimension, h.AllMember, deepest, slices);
        }

        private static void MembersWrite(XmlElement parent, ServerMember member, ServerLevel deepest, Dictionary<ServerHierarchy, List<ServerMember>> slices)
        {
            foreach (ServerMember child in member.Children)
            {
                if (child.Level.Number <= deepest.Number && InSlice(child, slices, true))
                {
                    XmlElement element = ElementAdd(parent, "Member", "Key", child.Key);
                    element.SetAttribute("Name", child.Name);
                    child.Level.PropertyNames.ForEach(delegate(string p) { element.SetAttribute(p, child.Properties[p]); });
                    MembersWrite(element, child, deepest, slices);
                }
            }
        }

        /// <summary>Writes the fact rows inside every slice, each keyed by its members' ancestors on the kept levels and summed.</summary>
        private static void FactsWrite(XmlElement facts, ServerCube source, List<ServerHierarchy> kept, List<ServerLevel> deepest, List<int> measures, Dictionary<ServerHierarchy, List<ServerMember>> slices)
        {
            Dictionary<string, double[]> sums = new Dictionary<string, double[]>();
            List<string> order = new List<string>();
            foreach (ServerFact fact in source.Facts)
            {
                bool inside = true;
                foreach (ServerHierarchy h in slices.Keys)
                {
                    inside &= InSlice(fact.Members[h.FactIndex], slices, false);
                }
                if (!inside)
                {
                    continue;
                }
                string[] keys = new string[kept.Count];
                for (int i = 0; i < kept.Count; i++)
                {
                    ServerMember m = fact.Members[kept[i].FactIndex];
                    while (m.Level.Number > deepest[i].Number)
                    {
                        m = m.Parent;
                    }
                    keys[i] = m.Key;
                }
                string key = string.Join(" ", keys);
                double[] values;
                if (!sums.TryGetValue(key, out values))
                {
                    sums[key] = values = new double[measures.Count];
                    order.Add(key);
                }
                for (int i = 0; i < measures.Count; i++)
                {
                    // Every measure is summed, whatever its aggregate function. Analysis Services
                    // aggregates each measure by its own function, such as Count, Min or Max.
                    values[i] += fact.Values[measures[i]];
                }
            }
            foreach (string key in order)
            {
                XmlElement f = ElementAdd(facts, "F", "k", key);
                f.SetAttribute("m", string.Join(" ", Array.ConvertAll(sums[key], delegate(double v) { return v.ToString("R", CultureInfo.InvariantCulture); })));
            }
        }

        /// <summary>Tells whether the member lies under a member of its hierarchy's slice (or, with ancestors, above one); true without a slice.</summary>
        private static bool InSlice(ServerMember member, Dictionary<ServerHierarchy, List<ServerMember>> slices, bool ancestors)
        {
            List<ServerMember> slice;
            return !slices.TryGetValue(member.Hierarchy, out slice) || slice.Exists(delegate(ServerMember s) { return member.IsDescendantOrSelf(s) || ancestors && s.IsDescendantOrSelf(member); });
        }

        private static XmlElement ElementAdd(XmlElement parent, string name, string attribute, string value)
        {
            XmlElement element = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
            element.SetAttribute(attribute, value);
            return element;
        }

        private static string Text(XmlElement element, string path, XmlNamespaceManager ns)
        {
            XmlNode node = element.SelectSingleNode(path, ns);
            return node == null ? null : node.InnerText;
        }
    }
}
