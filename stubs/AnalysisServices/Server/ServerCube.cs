// Stand-in for the Analysis Services server: ServerCube, a cube of the in-process server's model, read from the data file.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    /// <summary>A cube: its hierarchies ([Measures] first), measure groups, named sets, actions and fact rows.</summary>
    internal sealed class ServerCube
    {
        #region Fields
        internal string Name;
        internal string Description;
        internal DateTime LastDataUpdate;
        internal ServerHierarchy Measures;
        internal readonly List<ServerHierarchy> Hierarchies = new List<ServerHierarchy>();
        internal readonly List<KeyValuePair<string, bool>> MeasureGroups = new List<KeyValuePair<string, bool>>();
        internal readonly List<ServerNamedSet> Sets = new List<ServerNamedSet>();
        internal readonly List<ServerAction> Actions = new List<ServerAction>();
        internal readonly List<ServerFact> Facts = new List<ServerFact>();
        #endregion

        /// <summary>Tells whether a measure group of the cube takes write-back.</summary>
        internal bool IsWriteEnabled
        {
            get { return MeasureGroups.Exists(delegate(KeyValuePair<string, bool> g) { return g.Value; }); }
        }

        /// <summary>The hierarchy named by its unique name or by its dimension's unique name, or null.</summary>
        internal ServerHierarchy HierarchyFind(string uniqueName)
        {
            return Hierarchies.Find(delegate(ServerHierarchy h)
            {
                // Each dimension holds exactly one hierarchy here, so a dimension's unique name
                // also finds its hierarchy. An Analysis Services dimension can hold several
                // hierarchies, where the dimension name alone does not pick one.
                return string.Equals(h.UniqueName, uniqueName, StringComparison.OrdinalIgnoreCase) || string.Equals(h.DimensionUniqueName, uniqueName, StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>Reads the cube from its data file element.</summary>
        internal static ServerCube Load(XmlElement element)
        {
            ServerCube cube = new ServerCube();
            cube.Name = element.GetAttribute("Name");
            cube.Description = element.GetAttribute("Description");
            // The update time is read from the data file, not taken from processing as in Analysis
            // Services. A missing or unreadable value leaves DateTime.MinValue.
            DateTime.TryParse(element.GetAttribute("LastDataUpdate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out cube.LastDataUpdate);
            cube.Measures = new ServerHierarchy();
            cube.Measures.DimensionName = cube.Measures.Name = "Measures";
            cube.Measures.UniqueName = "[Measures]";
            cube.Measures.DimensionType = 2;
            cube.Measures.Levels.Add(new ServerLevel { Name = "MeasuresLevel", UniqueName = "[Measures].[MeasuresLevel]", Hierarchy = cube.Measures });
            cube.Hierarchies.Add(cube.Measures);
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                switch (child == null ? null : child.Name)
                {
                    case "Dimension":
                        cube.Hierarchies.Add(DimensionLoad(child, cube.Hierarchies.Count - 1));
                        break;
                    case "MeasureGroup":
                        cube.MeasureGroups.Add(new KeyValuePair<string, bool>(child.GetAttribute("Name"), child.GetAttribute("WriteEnabled") == "true"));
                        foreach (XmlElement m in child.SelectNodes("Measure"))
                        {
                            ServerMember measure = cube.Measures.MemberAdd(null, m.GetAttribute("Name"), null, 0);
                            measure.MeasureIndex = cube.Measures.Members.Count - 1;
                            measure.MeasureGroup = child.GetAttribute("Name");
                            measure.FormatString = m.GetAttribute("FormatString");
                        }
                        break;
                    case "Set":
                        cube.Sets.Add(new ServerNamedSet { Name = child.GetAttribute("Name"), Caption = child.GetAttribute("Name"), Description = child.GetAttribute("Description"), Expression = child.GetAttribute("Expression"), Dimensions = child.GetAttribute("Dimensions"), DisplayFolder = child.GetAttribute("DisplayFolder") });
                        break;
                    case "Action":
                        cube.Actions.Add(new ServerAction { Name = child.GetAttribute("Name"), Caption = child.GetAttribute("Caption"), Description = child.GetAttribute("Description"), ActionType = int.Parse(child.GetAttribute("Type"), CultureInfo.InvariantCulture), CoordinateType = int.Parse(child.GetAttribute("CoordinateType"), CultureInfo.InvariantCulture), Target = child.GetAttribute("Target"), Expression = child.GetAttribute("Expression") });
                        break;
                    case "Facts":
                        cube.FactsLoad(child);
                        break;
                }
            }
            for (int i = 0; i < cube.Hierarchies.Count; i++)
            {
                cube.Hierarchies[i].Index = i;
            }
            return cube;
        }

        private static ServerHierarchy DimensionLoad(XmlElement element, int factIndex)
        {
            ServerHierarchy h = new ServerHierarchy();
            h.DimensionName = element.GetAttribute("Name");
            h.Name = element.GetAttribute("Hierarchy");
            h.UniqueName = "[" + h.DimensionName + "].[" + h.Name + "]";
            // Only 1 (time) or 3 (other) is ever given. Analysis Services reports further
            // DIMENSION_TYPE values for other dimension kinds.
            h.DimensionType = (short)(element.GetAttribute("Type") == "Time" ? 1 : 3);
            h.FactIndex = factIndex;
            h.Levels.Add(new ServerLevel { Name = "(All)", UniqueName = h.UniqueName + ".[(All)]", Hierarchy = h });
            foreach (XmlElement l in element.SelectNodes("Level"))
            {
                ServerLevel level = new ServerLevel { Name = l.GetAttribute("Name"), UniqueName = h.UniqueName + ".[" + l.GetAttribute("Name") + "]", Number = h.Levels.Count, Hierarchy = h };
                foreach (XmlElement p in l.SelectNodes("Property"))
                {
                    level.PropertyNames.Add(p.GetAttribute("Name"));
                }
                h.Levels.Add(level);
            }
            h.AllMember = h.MemberAdd(null, element.GetAttribute("AllName"), null, 0);
            MembersLoad(h, h.AllMember, element, 1);
            return h;
        }

        private static void MembersLoad(ServerHierarchy h, ServerMember parent, XmlElement element, int levelIndex)
        {
            foreach (XmlElement m in element.SelectNodes("Member"))
            {
                ServerMember member = h.MemberAdd(parent, m.GetAttribute("Name"), m.GetAttribute("Key"), levelIndex);
                foreach (string name in member.Level.PropertyNames)
                {
                    member.Properties[name] = m.GetAttribute(name);
                }
                MembersLoad(h, member, m, levelIndex + 1);
            }
        }

        private void FactsLoad(XmlElement element)
        {
            string[] columns = element.GetAttribute("Columns").Split(' ');
            ServerHierarchy[] hierarchies = new ServerHierarchy[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                hierarchies[i] = HierarchyFind("[" + columns[i] + "]");
                hierarchies[i].FactIndex = i;
            }
            foreach (XmlElement f in element.SelectNodes("F"))
            {
                ServerFact fact = new ServerFact { Members = new ServerMember[columns.Length], Values = new double[Measures.Members.Count] };
                string[] keys = f.GetAttribute("k").Split(' ');
                for (int i = 0; i < columns.Length; i++)
                {
                    if (!hierarchies[i].ByKey.TryGetValue(keys[i], out fact.Members[i]))
                    {
                        throw new FormatException("Unknown member key " + keys[i] + " in the facts of cube " + Name + ".");
                    }
                }
                string[] values = f.GetAttribute("m").Split(' ');
                for (int i = 0; i < values.Length && i < fact.Values.Length; i++)
                {
                    fact.Values[i] = double.Parse(values[i], CultureInfo.InvariantCulture);
                }
                Facts.Add(fact);
            }
        }
    }
}
