// Stand-in for the Analysis Services server: MdxEvaluator, the MDX evaluator of the in-process server (sets, members, cell values summed from the fact rows).
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Evaluates MDX on a cube. Sets are lists of tuples (ServerMember[]), the context is one member per hierarchy;
    /// a cell is the sum of the measure over the fact rows under the context's members, or the value of the
    /// calculated member with the highest solve order in the context.
    /// </summary>
    internal sealed partial class MdxEvaluator
    {
        #region Fields
        private readonly ServerCube cube;
        private ServerMember[] coord;
        private readonly Dictionary<string, ServerMember> calculated = new Dictionary<string, ServerMember>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, MdxNode> setDefinitions = new Dictionary<string, MdxNode>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, List<ServerMember[]>> sets = new Dictionary<string, List<ServerMember[]>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, KeyValuePair<ServerMember[], int>> currents = new Dictionary<string, KeyValuePair<ServerMember[], int>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> cellCache = new Dictionary<string, object>();
        /// <summary>Per hierarchy index: the members a subselect keeps, or null.</summary>
        private List<ServerMember>[] subcube;
        private int depth;
        #endregion

        internal MdxEvaluator(ServerCube cube)
        {
            this.cube = cube;
            coord = new ServerMember[cube.Hierarchies.Count];
            for (int i = 0; i < coord.Length; i++)
            {
                coord[i] = cube.Hierarchies[i].DefaultMember;
            }
            foreach (ServerNamedSet set in cube.Sets)
            {
                setDefinitions["[" + set.Name + "]"] = MdxParser.ExpressionParse(set.Expression);
            }
        }

        #region Values
        /// <summary>The value of an expression: double, string, bool, null (empty), ServerMember, ServerMember[] (tuple), List of tuples (set), ServerLevel or ServerHierarchy.</summary>
        internal object Eval(MdxNode n)
        {
            switch (n.Kind)
            {
                case "num":
                    return n.Number;
                case "str":
                    return n.Name;
                case "null":
                    return null;
                case "id":
                    return Resolve(n);
                case "alias":
                    List<ServerMember[]> aliased = SetOf(Eval(n.Args[0]));
                    sets[n.Name] = aliased;
                    return aliased;
                case "set":
                    List<ServerMember[]> list = new List<ServerMember[]>();
                    foreach (MdxNode a in n.Args)
                    {
                        list.AddRange(SetOf(Eval(a)));
                    }
                    return list;
                case "tuple":
                    if (n.Args.Count == 1)
                    {
                        return Eval(n.Args[0]);
                    }
                    List<ServerMember> tuple = new List<ServerMember>();
                    foreach (MdxNode a in n.Args)
                    {
                        object part = Eval(a);
                        if (part == null)
                        {
                            return null;
                        }
                        tuple.AddRange(TupleOf(part));
                    }
                    return tuple.ToArray();
                case "op":
                    return Operator(n);
                case "call":
                    return Call(n.Name, n.Args);
                default:
                    return Method(n);
            }
        }

        /// <summary>The expression as a number or string: members and tuples give their cell value.</summary>
        internal object Scalar(object value)
        {
            if (value is ServerMember || value is ServerMember[])
            {
                return CellAt(TupleOf(value));
            }
            List<ServerMember[]> set = value as List<ServerMember[]>;
            if (set != null)
            {
                if (set.Count != 1)
                {
                    throw LocalServer.ErrorCreate("The function expects a tuple set expression of one tuple; a set of " + set.Count + " tuples was used.");
                }
                return CellAt(set[0]);
            }
            if (value is ServerLevel || value is ServerHierarchy)
            {
                return CellAt(new ServerMember[] { MemberOf(value) });
            }
            return value;
        }

        private double Number(object value)
        {
            value = Scalar(value);
            if (value == null)
            {
                return 0;
            }
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            if (value is string)
            {
                double d;
                if (!double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    throw LocalServer.ErrorCreate("The string \"" + value + "\" cannot be converted to a number.");
                }
                return d;
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        private string Text(object value)
        {
            value = Scalar(value);
            return value == null ? string.Empty : value is double ? ((double)value).ToString(CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private bool Bool(object value)
        {
            value = Scalar(value);
            return value is bool ? (bool)value : value != null && Number(value) != 0;
        }

        /// <summary>The value as a set.</summary>
        internal List<ServerMember[]> SetOf(object value)
        {
            List<ServerMember[]> set = value as List<ServerMember[]>;
            if (set != null)
            {
                return set;
            }
            set = new List<ServerMember[]>();
            if (value is ServerLevel)
            {
                foreach (ServerMember m in MembersOf((ServerLevel)value))
                {
                    set.Add(new ServerMember[] { m });
                }
            }
            else if (value is ServerHierarchy)
            {
                set.Add(new ServerMember[] { MemberOf(value) });
            }
            else if (value != null)
            {
                set.Add(TupleOf(value));
            }
            return set;
        }

        private ServerMember[] TupleOf(object value)
        {
            ServerMember[] tuple = value as ServerMember[];
            if (tuple != null)
            {
                return tuple;
            }
            List<ServerMember[]> set = value as List<ServerMember[]>;
            if (set != null && set.Count == 1)
            {
                return set[0];
            }
            if (value is ServerMember || value is ServerHierarchy || value is ServerLevel)
            {
                return new ServerMember[] { MemberOf(value) };
            }
            throw LocalServer.ErrorCreate("The function expects a tuple expression for the argument; " + Describe(value) + " was used.");
        }

        private ServerMember MemberOf(object value)
        {
            ServerMember member = value as ServerMember;
            if (member != null)
            {
                return member;
            }
            if (value is ServerHierarchy)
            {
                return coord[((ServerHierarchy)value).Index];
            }
            if (value is ServerLevel)
            {
                ServerMember current = coord[((ServerLevel)value).Hierarchy.Index];
                return current.Level == value ? current : null;
            }
            ServerMember[] tuple = value as ServerMember[] ?? (value is List<ServerMember[]> && ((List<ServerMember[]>)value).Count == 1 ? ((List<ServerMember[]>)value)[0] : null);
            if (tuple != null && tuple.Length == 1)
            {
                return tuple[0];
            }
            throw LocalServer.ErrorCreate("The function expects a member expression for the argument; " + Describe(value) + " was used.");
        }

        private static string Describe(object value)
        {
            return value == null ? "an empty value" : value is List<ServerMember[]> ? "a set" : value is ServerMember[] ? "a tuple" : value is string ? "a string" : value is double ? "a number" : value.GetType().Name.Replace("Server", "a ").ToLowerInvariant();
        }
        #endregion

        #region Cells
        /// <summary>The cell at the context overridden by the tuple.</summary>
        internal object CellAt(ServerMember[] tuple)
        {
            ServerMember[] saved = coord;
            coord = (ServerMember[])coord.Clone();
            foreach (ServerMember m in tuple)
            {
                if (m != null)
                {
                    coord[m.Hierarchy.Index] = m;
                }
            }
            try
            {
                return Cell();
            }
            finally
            {
                coord = saved;
            }
        }

        /// <summary>The cell at the context, summed over the slicer's tuples when the slicer is a set.</summary>
        internal object Cell()
        {
            ServerMember calc = null;
            foreach (ServerMember m in coord)
            {
                if (m != null && m.Expression != null && (calc == null || m.SolveOrder > calc.SolveOrder))
                {
                    calc = m;
                }
            }
            if (calc != null)
            {
                if (++depth > 64)
                {
                    depth = 0;
                    throw LocalServer.ErrorCreate("Infinite recursion detected while evaluating " + calc.UniqueName + ".");
                }
                try
                {
                    object value = Scalar(Eval(calc.Expression));
                    return value is bool ? ((bool)value ? 1.0 : 0.0) : value;
                }
                finally
                {
                    depth--;
                }
            }
            ServerMember measure = coord[cube.Measures.Index];
            if (measure == null || measure.MeasureIndex < 0)
            {
                return null;
            }
            StringBuilder key = new StringBuilder();
            foreach (ServerMember m in coord)
            {
                key.Append(m.Ordinal).Append(',');
            }
            object cached;
            if (cellCache.TryGetValue(key.ToString(), out cached))
            {
                return cached;
            }
            // Every stored measure is summed over its fact rows in this stub, unlike Analysis
            // Services, where a measure can also aggregate by Count, Min, Max, DistinctCount and
            // other functions.
            double sum = 0;
            bool any = false;
            foreach (ServerFact fact in FactsAt(coord))
            {
                sum += fact.Values[measure.MeasureIndex];
                any = true;
            }
            object result = any ? (object)sum : null;
            cellCache[key.ToString()] = result;
            return result;
        }

        /// <summary>The fact rows under the coordinate's members (and the subselect's).</summary>
        internal List<ServerFact> FactsAt(ServerMember[] at)
        {
            List<ServerFact> facts = new List<ServerFact>();
            foreach (ServerFact fact in cube.Facts)
            {
                bool match = true;
                foreach (ServerHierarchy h in cube.Hierarchies)
                {
                    if (h.IsMeasures)
                    {
                        continue;
                    }
                    ServerMember leaf = fact.Members[h.FactIndex];
                    ServerMember m = at[h.Index];
                    if (m != h.AllMember && !leaf.IsDescendantOrSelf(m) || subcube != null && subcube[h.Index] != null && !subcube[h.Index].Exists(delegate(ServerMember s) { return leaf.IsDescendantOrSelf(s); }))
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                {
                    facts.Add(fact);
                }
            }
            return facts;
        }
        #endregion

        #region Names
        private object Resolve(MdxNode n)
        {
            string text = n.IdText;
            KeyValuePair<ServerMember[], int> current;
            if (n.Parts.Count == 1 && currents.TryGetValue(text, out current))
            {
                return SetNamed(text);
            }
            if (sets.ContainsKey(text) || setDefinitions.ContainsKey(text))
            {
                return SetNamed(text);
            }
            ServerMember member;
            if (calculated.TryGetValue(text, out member))
            {
                return member;
            }
            object found = MemberFind(n.Parts);
            if (found == null)
            {
                throw LocalServer.ErrorCreate("Query (MDX): Formula error - cannot find dimension member (\"" + text + "\") in a name-binding function.");
            }
            return found;
        }

        private List<ServerMember[]> SetNamed(string name)
        {
            List<ServerMember[]> set;
            if (!sets.TryGetValue(name, out set))
            {
                sets[name] = set = new List<ServerMember[]>();
                set.AddRange(SetOf(Eval(setDefinitions[name])));
            }
            return set;
        }

        /// <summary>The hierarchy, level or member a compound name names, or null.</summary>
        internal object MemberFind(List<string> parts)
        {
            ServerHierarchy h = null;
            int i = 0;
            if (parts.Count >= 2)
            {
                h = cube.HierarchyFind("[" + parts[0] + "].[" + parts[1] + "]");
                i = 2;
            }
            if (h == null)
            {
                h = cube.HierarchyFind("[" + parts[0] + "]");
                i = 1;
            }
            if (h == null)
            {
                return null;
            }
            if (i == parts.Count)
            {
                return h;
            }
            ServerLevel level = h.Levels.Find(delegate(ServerLevel l) { return !parts[i].StartsWith("&") && string.Equals(l.Name, parts[i], StringComparison.OrdinalIgnoreCase); });
            ServerMember member = null;
            if (level != null)
            {
                if (++i == parts.Count)
                {
                    return level;
                }
                member = ChildFind(level.Members, parts[i++]);
            }
            else
            {
                string first = parts[i++];
                member = ChildFind(h.AllMember != null ? new List<ServerMember> { h.AllMember } : h.Levels[0].Members, first)
                    ?? (h.AllMember != null ? ChildFind(h.AllMember.Children, first) : null)
                    ?? ChildFind(h.Members, first);
            }
            for (; member != null && i < parts.Count; i++)
            {
                member = ChildFind(member.Children, parts[i]);
            }
            return member;
        }

        private static ServerMember ChildFind(List<ServerMember> members, string part)
        {
            bool key = part.StartsWith("&");
            string name = key ? part.Substring(1) : part;
            return members.Find(delegate(ServerMember m) { return string.Equals(key ? m.Key : m.Name, name, StringComparison.OrdinalIgnoreCase); });
        }
        #endregion

        #region Definitions
        /// <summary>Defines a WITH MEMBER: the name's leading part names the hierarchy (and parent member).</summary>
        internal void MemberDefine(MdxNode name, MdxNode expression, Dictionary<string, MdxNode> properties)
        {
            List<string> parts = name.Parts;
            ServerMember parent = null;
            ServerHierarchy h = null;
            for (int count = parts.Count - 1; count > 0 && h == null; count--)
            {
                object owner = MemberFind(parts.GetRange(0, count));
                parent = owner as ServerMember;
                h = owner is ServerHierarchy ? (ServerHierarchy)owner : parent != null ? parent.Hierarchy : null;
            }
            if (h == null)
            {
                throw LocalServer.ErrorCreate("Query (MDX): The dimension '" + name.IdText + "' was not found in the cube when the string, " + name.IdText + ", was parsed.");
            }
            ServerMember member = new ServerMember { Name = parts[parts.Count - 1], Hierarchy = h, Parent = parent, Expression = expression, Ordinal = -1 - calculated.Count };
            member.Level = parent != null ? (parent.Level.Number + 1 < h.Levels.Count ? h.Levels[parent.Level.Number + 1] : parent.Level) : (h.AllMember != null && h.Levels.Count > 1 ? h.Levels[1] : h.Levels[0]);
            member.UniqueName = (parent != null ? parent.UniqueName : h.UniqueName) + ".[" + member.Name.Replace("]", "]]") + "]";
            MdxNode property;
            // Only FORMAT_STRING, SOLVE_ORDER and VISIBLE are read here; any other property in the
            // dictionary is ignored, whereas Analysis Services also accepts calculated member
            // properties such as NON_EMPTY_BEHAVIOR and the color and font properties.
            if (properties.TryGetValue("FORMAT_STRING", out property))
            {
                member.FormatString = Text(Eval(property));
            }
            if (properties.TryGetValue("SOLVE_ORDER", out property))
            {
                member.SolveOrder = (int)Number(Eval(property));
            }
            if (properties.TryGetValue("VISIBLE", out property))
            {
                member.Visible = Bool(Eval(property));
            }
            calculated[member.UniqueName] = member;
            calculated[name.IdText] = member;
        }

        /// <summary>Defines a WITH SET; it is evaluated when first used.</summary>
        internal void SetDefine(MdxNode name, MdxNode expression)
        {
            setDefinitions[name.IdText] = expression;
            sets.Remove(name.IdText);
        }

        /// <summary>Keeps, for each hierarchy on the subselect's axes, only the fact rows under the subselect's members.</summary>
        internal void SubcubeSet(List<List<ServerMember[]>> axes)
        {
            subcube = new List<ServerMember>[coord.Length];
            foreach (List<ServerMember[]> axis in axes)
            {
                foreach (ServerMember[] tuple in axis)
                {
                    foreach (ServerMember m in tuple)
                    {
                        if (!m.Hierarchy.IsMeasures && m.Expression == null)
                        {
                            (subcube[m.Hierarchy.Index] ?? (subcube[m.Hierarchy.Index] = new List<ServerMember>())).Add(m);
                        }
                    }
                }
            }
            cellCache.Clear();
        }

        /// <summary>Sets the slicer: its tuple becomes the context.</summary>
        internal void SlicerSet(List<ServerMember[]> slicer)
        {
            if (slicer.Count == 1)
            {
                foreach (ServerMember m in slicer[0])
                {
                    coord[m.Hierarchy.Index] = m;
                }
            }
            else if (slicer.Count > 1)
            {
                ServerMember aggregate = new ServerMember { Name = "Slicer", Expression = new MdxNode("call", "AGGREGATE"), Ordinal = -1000, SolveOrder = int.MinValue };
                aggregate.Expression.Args.Add(new MdxNode("id", null));
                aggregate.Expression.Args[0].Parts.Add("!Slicer!");
                sets["[!Slicer!]"] = slicer;
                aggregate.Hierarchy = slicer[0][0].Hierarchy;
                aggregate.Level = aggregate.Hierarchy.Levels[0];
                aggregate.UniqueName = aggregate.Hierarchy.UniqueName + ".[Slicer]";
                coord[aggregate.Hierarchy.Index] = aggregate;
            }
        }

        /// <summary>The current context.</summary>
        internal ServerMember[] Context
        {
            get { return coord; }
        }
        #endregion
    }
}
