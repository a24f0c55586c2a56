// Stand-in for the Analysis Services server: MdxEvaluator, the MDX functions and operators of the in-process server.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    internal sealed partial class MdxEvaluator
    {
        #region Operators
        private object Operator(MdxNode n)
        {
            string op = n.Name;
            switch (op)
            {
                case "AND":
                    return Bool(Eval(n.Args[0])) && Bool(Eval(n.Args[1]));
                case "OR":
                    return Bool(Eval(n.Args[0])) || Bool(Eval(n.Args[1]));
                case "XOR":
                    return Bool(Eval(n.Args[0])) ^ Bool(Eval(n.Args[1]));
                case "NOT":
                    return !Bool(Eval(n.Args[0]));
                case "NEG":
                    object v = Scalar(Eval(n.Args[0]));
                    return v == null ? null : (object)(-Number(v));
                case "IS":
                    object l = Eval(n.Args[0]);
                    if (n.Args[1].Kind == "null")
                    {
                        return l == null || l is ServerMember[] && ((ServerMember[])l).Length == 0;
                    }
                    object r = Eval(n.Args[1]);
                    if (r is ServerLevel || r is ServerHierarchy)
                    {
                        return l is ServerLevel || l is ServerHierarchy ? l == r : l != null && MemberOf(l) != null && (r is ServerLevel ? MemberOf(l).Level == r : MemberOf(l).Hierarchy == r);
                    }
                    return l != null && r != null && MemberOf(l) == MemberOf(r);
                case ":":
                    // Both ends are looked up in the level of the first one. Analysis Services
                    // also accepts NULL for one end of a range, meaning the start or end of the
                    // level, but this stub does not handle it.
                    ServerMember from = MemberOf(Eval(n.Args[0])), to = MemberOf(Eval(n.Args[1]));
                    List<ServerMember> members = MembersOf(from.Level);
                    int a = members.IndexOf(from), b = members.IndexOf(to);
                    List<ServerMember[]> range = new List<ServerMember[]>();
                    for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++)
                    {
                        range.Add(new ServerMember[] { members[i] });
                    }
                    return range;
            }
            object left = Eval(n.Args[0]), right = Eval(n.Args[1]);
            if (left is List<ServerMember[]> || right is List<ServerMember[]>)
            {
                switch (op)
                {
                    case "+": return Distinct(Concat(SetOf(left), SetOf(right)));
                    case "-": return Except(SetOf(left), SetOf(right));
                    case "*": return CrossJoin(SetOf(left), SetOf(right));
                }
            }
            left = Scalar(left);
            right = Scalar(right);
            if (op == "+" && (left is string || right is string))
            {
                return Text(left) + Text(right);
            }
            if (op == "+" || op == "-" || op == "*" || op == "/")
            {
                if (left == null && right == null)
                {
                    return null;
                }
                double x = Number(left), y = Number(right);
                return op == "+" ? x + y : op == "-" ? x - y : op == "*" ? x * y : (object)(x / y);
            }
            int c = left is string || right is string ? string.Compare(Text(left), Text(right), StringComparison.OrdinalIgnoreCase) : Number(left).CompareTo(Number(right));
            switch (op)
            {
                case "=": return c == 0;
                case "<>": return c != 0;
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                default: return c >= 0;
            }
        }
        #endregion

        #region Iteration
        /// <summary>Runs the action for each tuple of the set with the tuple in the context (and as the set's Current).</summary>
        private void ForEach(MdxNode setNode, List<ServerMember[]> set, Action<ServerMember[], int> action)
        {
            string name = setNode.Kind == "alias" ? setNode.Name : setNode.Kind == "id" ? setNode.IdText : null;
            ServerMember[] saved = coord;
            KeyValuePair<ServerMember[], int> savedCurrent;
            bool hadCurrent = name != null && currents.TryGetValue(name, out savedCurrent);
            savedCurrent = hadCurrent ? currents[name] : default(KeyValuePair<ServerMember[], int>);
            try
            {
                for (int i = 0; i < set.Count; i++)
                {
                    coord = (ServerMember[])saved.Clone();
                    foreach (ServerMember m in set[i])
                    {
                        coord[m.Hierarchy.Index] = m;
                    }
                    if (name != null)
                    {
                        currents[name] = new KeyValuePair<ServerMember[], int>(set[i], i);
                    }
                    action(set[i], i);
                }
            }
            finally
            {
                coord = saved;
                if (hadCurrent)
                {
                    currents[name] = savedCurrent;
                }
                else if (name != null)
                {
                    currents.Remove(name);
                }
            }
        }

        private List<double?> ValuesOf(MdxNode setNode, List<ServerMember[]> set, MdxNode expression)
        {
            List<double?> values = new List<double?>();
            ForEach(setNode, set, delegate(ServerMember[] t, int i)
            {
                object v = expression == null ? Cell() : Scalar(Eval(expression));
                values.Add(v == null ? (double?)null : v is string ? 0 : Number(v));
            });
            return values;
        }

        private static string Flag(List<MdxNode> args, int index)
        {
            return index < args.Count && args[index].Kind == "id" && args[index].Name != null && args[index].Parts.Count == 1 ? args[index].Name.ToUpperInvariant() : null;
        }
        #endregion

        #region Set helpers
        private static List<ServerMember[]> Concat(List<ServerMember[]> a, List<ServerMember[]> b)
        {
            List<ServerMember[]> r = new List<ServerMember[]>(a);
            r.AddRange(b);
            return r;
        }

        private static string TupleKey(ServerMember[] t)
        {
            string[] names = new string[t.Length];
            for (int i = 0; i < t.Length; i++)
            {
                names[i] = t[i].UniqueName;
            }
            return string.Join("\u0001", names);
        }

        private static List<ServerMember[]> Distinct(List<ServerMember[]> set)
        {
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            return set.FindAll(delegate(ServerMember[] t) { return seen.Add(TupleKey(t)); });
        }

        private static List<ServerMember[]> Except(List<ServerMember[]> a, List<ServerMember[]> b)
        {
            HashSet<string> drop = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            b.ForEach(delegate(ServerMember[] t) { drop.Add(TupleKey(t)); });
            return Distinct(a.FindAll(delegate(ServerMember[] t) { return !drop.Contains(TupleKey(t)); }));
        }

        private static List<ServerMember[]> Intersect(List<ServerMember[]> a, List<ServerMember[]> b)
        {
            HashSet<string> keep = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            b.ForEach(delegate(ServerMember[] t) { keep.Add(TupleKey(t)); });
            return Distinct(a.FindAll(delegate(ServerMember[] t) { return keep.Contains(TupleKey(t)); }));
        }

        private static List<ServerMember[]> CrossJoin(List<ServerMember[]> a, List<ServerMember[]> b)
        {
            List<ServerMember[]> r = new List<ServerMember[]>();
            foreach (ServerMember[] x in a)
            {
                foreach (ServerMember[] y in b)
                {
                    ServerMember[] t = new ServerMember[x.Length + y.Length];
                    x.CopyTo(t, 0);
                    y.CopyTo(t, x.Length);
                    r.Add(t);
                }
            }
            return r;
        }

        private List<ServerMember[]> Hierarchize(List<ServerMember[]> set)
        {
            List<ServerMember[]> r = new List<ServerMember[]>(set);
            Comparison<ServerMember[]> compare = delegate(ServerMember[] x, ServerMember[] y)
            {
                for (int i = 0; i < x.Length && i < y.Length; i++)
                {
                    int c = HierarchyPosition(x[i]).CompareTo(HierarchyPosition(y[i]));
                    if (c != 0)
                    {
                        return c;
                    }
                }
                return 0;
            };
            StableSort(r, compare);
            return r;
        }

        /// <summary>The position in hierarchical order; a calculated member comes after its parent's other children.</summary>
        private static double HierarchyPosition(ServerMember m)
        {
            if (m.Expression == null)
            {
                return m.Ordinal;
            }
            ServerMember next = m.Parent;
            while (next != null && next.Children.Count > 0)
            {
                next = next.Children[next.Children.Count - 1];
            }
            return (next != null ? next.Ordinal : m.Hierarchy.Members.Count) + 0.5 - 0.001 * m.Ordinal;
        }

        private static void StableSort(List<ServerMember[]> list, Comparison<ServerMember[]> compare)
        {
            List<KeyValuePair<int, ServerMember[]>> indexed = new List<KeyValuePair<int, ServerMember[]>>();
            for (int i = 0; i < list.Count; i++)
            {
                indexed.Add(new KeyValuePair<int, ServerMember[]>(i, list[i]));
            }
            indexed.Sort(delegate(KeyValuePair<int, ServerMember[]> x, KeyValuePair<int, ServerMember[]> y)
            {
                int c = compare(x.Value, y.Value);
                return c != 0 ? c : x.Key.CompareTo(y.Key);
            });
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = indexed[i].Value;
            }
        }

        /// <summary>The members of the level, with the calculated members defined on it.</summary>
        private List<ServerMember> MembersOf(ServerLevel level)
        {
            return level.Members;
        }

        private List<ServerMember> CalculatedOf(ServerHierarchy h, ServerLevel level)
        {
            List<ServerMember> r = new List<ServerMember>();
            foreach (ServerMember m in new HashSet<ServerMember>(calculated.Values))
            {
                if (m.Hierarchy == h && (level == null || m.Level == level))
                {
                    r.Add(m);
                }
            }
            r.Sort(delegate(ServerMember x, ServerMember y) { return y.Ordinal.CompareTo(x.Ordinal); });
            return r;
        }

        private static List<ServerMember[]> SetFromMembers(IEnumerable<ServerMember> members)
        {
            List<ServerMember[]> r = new List<ServerMember[]>();
            foreach (ServerMember m in members)
            {
                r.Add(new ServerMember[] { m });
            }
            return r;
        }

        /// <summary>Adds the descendants of m by the Descendants flag; depth is the distance left to the target level.</summary>
        private static void Descend(ServerMember m, int depth, string flag, List<ServerMember> result)
        {
            bool take;
            switch (flag)
            {
                case "BEFORE": take = depth > 0; break;
                case "AFTER": take = depth < 0; break;
                case "SELF_AND_AFTER": take = depth <= 0; break;
                case "SELF_AND_BEFORE": take = depth >= 0; break;
                case "SELF_BEFORE_AFTER": take = true; break;
                case "LEAVES": take = depth >= 0 && m.Children.Count == 0; break;
                default: take = depth == 0; break;
            }
            if (take)
            {
                result.Add(m);
            }
            if (depth > 0 || flag == "AFTER" || flag == "SELF_AND_AFTER" || flag == "SELF_BEFORE_AFTER")
            {
                foreach (ServerMember child in m.Children)
                {
                    Descend(child, depth - 1, flag, result);
                }
            }
        }

        private static ServerMember Lag(ServerMember m, int n)
        {
            List<ServerMember> members = m.Level.Members;
            int i = members.IndexOf(m) - n;
            return i >= 0 && i < members.Count ? members[i] : null;
        }

        private static ServerMember AncestorAt(ServerMember m, ServerLevel level)
        {
            while (m != null && m.Level != level && m.Level.Number > level.Number)
            {
                m = m.Parent;
            }
            return m != null && m.Level == level ? m : null;
        }

        private ServerLevel LevelArg(object value, ServerMember m)
        {
            if (value is ServerLevel)
            {
                return (ServerLevel)value;
            }
            int distance = (int)Number(value);
            int number = m.Level.Number - distance;
            return number >= 0 && number < m.Hierarchy.Levels.Count ? m.Hierarchy.Levels[number] : null;
        }
        #endregion
    }
}
