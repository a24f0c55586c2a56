// Stand-in for the Analysis Services server: MdxEvaluator, the MDX functions (Func(...) and object.Func forms) of the in-process server.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    internal sealed partial class MdxEvaluator
    {
        #region Functions
        private object Call(string name, List<MdxNode> a)
        {
            List<ServerMember[]> set;
            List<ServerMember> members;
            ServerMember m;
            switch (name)
            {
                case "CROSSJOIN":
                    set = SetOf(Eval(a[0]));
                    for (int i = 1; i < a.Count; i++)
                    {
                        set = CrossJoin(set, SetOf(Eval(a[i])));
                    }
                    return set;
                case "NONEMPTYCROSSJOIN":
                    set = SetOf(Eval(a[0]));
                    // Crossjoins every set argument up to the first numeric one and ignores that
                    // number, unlike Analysis Services, where the number gives how many leading
                    // sets are crossjoined and the later sets only filter out empty tuples.
                    for (int i = 1; i < a.Count && a[i].Kind != "num"; i++)
                    {
                        set = CrossJoin(set, SetOf(Eval(a[i])));
                    }
                    return NonEmpty(set, null);
                case "NONEMPTY":
                    return NonEmpty(SetOf(Eval(a[0])), a.Count > 1 ? SetOf(Eval(a[1])) : null);
                case "EXISTS":
                    // Ignores a third argument, unlike Analysis Services, where a measure group
                    // name there keeps only the tuples that have fact rows in that measure group.
                    List<ServerMember[]> filter = SetOf(Eval(a[1]));
                    return SetOf(Eval(a[0])).FindAll(delegate(ServerMember[] t) { return filter.Exists(delegate(ServerMember[] f) { return Related(t, f); }); });
                case "UNION":
                    set = new List<ServerMember[]>();
                    foreach (MdxNode arg in a)
                    {
                        if (Flag(a, a.IndexOf(arg)) != "ALL") set.AddRange(SetOf(Eval(arg)));
                    }
                    return Flag(a, a.Count - 1) == "ALL" ? set : Distinct(set);
                case "INTERSECT":
                    return Intersect(SetOf(Eval(a[0])), SetOf(Eval(a[1])));
                case "EXCEPT":
                    return Except(SetOf(Eval(a[0])), SetOf(Eval(a[1])));
                case "DISTINCT":
                    return Distinct(SetOf(Eval(a[0])));
                case "HIERARCHIZE":
                    return Hierarchize(SetOf(Eval(a[0])));
                case "VISUALTOTALS":
                case "STRIPCALCULATEDMEMBERS":
                    set = SetOf(Eval(a[0]));
                    // Returns the set unchanged, unlike Analysis Services, whose VisualTotals
                    // gives each parent member the total of only its children that appear in the
                    // set.
                    return name == "VISUALTOTALS" ? set : set.FindAll(delegate(ServerMember[] t) { return Array.TrueForAll(t, delegate(ServerMember x) { return x.Expression == null; }); });
                case "ADDCALCULATEDMEMBERS":
                    set = SetOf(Eval(a[0]));
                    List<ServerMember[]> added = new List<ServerMember[]>(set);
                    HashSet<ServerLevel> levels = new HashSet<ServerLevel>();
                    set.ForEach(delegate(ServerMember[] t) { if (t.Length == 1) levels.Add(t[0].Level); });
                    foreach (ServerLevel level in levels)
                    {
                        added.AddRange(SetFromMembers(CalculatedOf(level.Hierarchy, level).FindAll(delegate(ServerMember c) { return c.Parent == null || set.Exists(delegate(ServerMember[] t) { return t[0].Parent == c.Parent; }); })));
                    }
                    return added;
                case "ORDER":
                    return Order(a);
                case "FILTER":
                    set = SetOf(Eval(a[0]));
                    List<ServerMember[]> kept = new List<ServerMember[]>();
                    ForEach(a[0], set, delegate(ServerMember[] t, int i) { if (Bool(Eval(a[1]))) kept.Add(t); });
                    return kept;
                case "GENERATE":
                    set = SetOf(Eval(a[0]));
                    List<ServerMember[]> generated = new List<ServerMember[]>();
                    List<string> texts = new List<string>();
                    ForEach(a[0], set, delegate(ServerMember[] t, int i)
                    {
                        object v = Eval(a[1]);
                        if (v is string || v is double) texts.Add(Text(v));
                        else generated.AddRange(SetOf(v));
                    });
                    if (texts.Count > 0 || a[1].Kind == "str" || a.Count > 2 && a[2].Kind == "str")
                    {
                        return string.Join(a.Count > 2 && a[2].Kind == "str" ? a[2].Name : string.Empty, texts.ToArray());
                    }
                    return Flag(a, 2) == "ALL" ? generated : Distinct(generated);
                case "HEAD":
                case "TAIL":
                    set = SetOf(Eval(a[0]));
                    int count = Math.Max(0, Math.Min(set.Count, a.Count > 1 ? (int)Number(Eval(a[1])) : 1));
                    return set.GetRange(name == "HEAD" ? 0 : set.Count - count, count);
                case "SUBSET":
                    set = SetOf(Eval(a[0]));
                    int start = Math.Max(0, (int)Number(Eval(a[1])));
                    int length = a.Count > 2 ? (int)Number(Eval(a[2])) : set.Count;
                    return start >= set.Count ? new List<ServerMember[]>() : set.GetRange(start, Math.Max(0, Math.Min(length, set.Count - start)));
                case "TOPCOUNT":
                case "BOTTOMCOUNT":
                case "TOPPERCENT":
                case "BOTTOMPERCENT":
                case "TOPSUM":
                case "BOTTOMSUM":
                    return Top(name, a);
                case "DESCENDANTS":
                    return Descendants(a);
                case "ASCENDANTS":
                    members = new List<ServerMember>();
                    for (m = MemberOf(Eval(a[0])); m != null; m = m.Parent)
                    {
                        members.Add(m);
                    }
                    return SetFromMembers(members);
                case "ANCESTOR":
                case "ANCESTORS":
                    m = MemberOf(Eval(a[0]));
                    ServerLevel target = LevelArg(Eval(a[1]), m);
                    m = target == null ? null : AncestorAt(m, target);
                    return name == "ANCESTOR" ? (object)m : SetFromMembers(m == null ? new ServerMember[0] : new ServerMember[] { m });
                case "DRILLDOWNMEMBER":
                    set = SetOf(Eval(a[0]));
                    List<ServerMember[]> drill = SetOf(Eval(a[1]));
                    List<ServerMember[]> drilled = new List<ServerMember[]>();
                    foreach (ServerMember[] t in set)
                    {
                        drilled.Add(t);
                        if (t.Length == 1 && drill.Exists(delegate(ServerMember[] d) { return d[0] == t[0]; }))
                        {
                            drilled.AddRange(SetFromMembers(t[0].Children));
                        }
                    }
                    return drilled;
                case "DRILLDOWNLEVEL":
                    set = SetOf(Eval(a[0]));
                    int deepest = 0;
                    set.ForEach(delegate(ServerMember[] t) { deepest = Math.Max(deepest, t[0].Level.Number); });
                    ServerLevel at = a.Count > 1 ? (ServerLevel)Eval(a[1]) : null;
                    List<ServerMember[]> down = new List<ServerMember[]>();
                    foreach (ServerMember[] t in set)
                    {
                        down.Add(t);
                        if (at != null ? t[0].Level == at : t[0].Level.Number == deepest)
                        {
                            down.AddRange(SetFromMembers(t[0].Children));
                        }
                    }
                    return down;
                case "STRTOSET":
                case "STRTOMEMBER":
                case "STRTOTUPLE":
                    // Ignores a CONSTRAINED flag, unlike Analysis Services, which then accepts
                    // only member names in the string and raises an error for any other
                    // expression.
                    object parsed = Eval(MdxParser.ExpressionParse(Text(Eval(a[0]))));
                    return name == "STRTOSET" ? SetOf(parsed) : name == "STRTOMEMBER" ? (object)MemberOf(parsed) : TupleOf(parsed);
                case "IIF":
                    return Bool(Eval(a[0])) ? Eval(a[1]) : Eval(a[2]);
                case "ISEMPTY":
                    return Scalar(Eval(a[0])) == null;
                case "ISLEAF":
                    return MemberOf(Eval(a[0])).Children.Count == 0;
                case "ISANCESTOR":
                    ServerMember ancestor = MemberOf(Eval(a[0]));
                    m = MemberOf(Eval(a[1]));
                    return m != ancestor && m.IsDescendantOrSelf(ancestor);
                case "ISSIBLING":
                    return MemberOf(Eval(a[0])).Parent == MemberOf(Eval(a[1])).Parent;
                case "AGGREGATE":
                case "SUM":
                case "AVG":
                case "MIN":
                case "MAX":
                    set = SetOf(Eval(a[0]));
                    List<double?> values = ValuesOf(a[0], set, a.Count > 1 ? a[1] : null);
                    double total = 0, minimum = double.MaxValue, maximum = double.MinValue;
                    int filled = 0;
                    foreach (double? v in values)
                    {
                        if (v.HasValue)
                        {
                            total += v.Value;
                            minimum = Math.Min(minimum, v.Value);
                            maximum = Math.Max(maximum, v.Value);
                            filled++;
                        }
                    }
                    if (filled == 0)
                    {
                        return null;
                    }
                    // AGGREGATE always sums here, unlike Analysis Services, where Aggregate uses
                    // the aggregation function of the current measure, such as Count, Min or Max.
                    return name == "AVG" ? total / filled : name == "MIN" ? minimum : name == "MAX" ? maximum : total;
                case "COUNT":
                    set = SetOf(Eval(a[0]));
                    return (double)(Flag(a, 1) == "EXCLUDEEMPTY" ? ValuesOf(a[0], set, null).FindAll(delegate(double? v) { return v.HasValue; }).Count : set.Count);
                case "RANK":
                    ServerMember[] tuple = TupleOf(Eval(a[0]));
                    set = SetOf(Eval(a[1]));
                    int index = set.FindIndex(delegate(ServerMember[] t) { return TupleKey(t) == TupleKey(tuple); });
                    if (index < 0 || a.Count < 3)
                    {
                        return (double)(index + 1);
                    }
                    List<double?> ranks = ValuesOf(a[1], set, a[2]);
                    double own = ranks[index] ?? 0;
                    return (double)(1 + ranks.FindAll(delegate(double? v) { return (v ?? 0) > own; }).Count);
                case "PARALLELPERIOD":
                    m = a.Count > 2 ? MemberOf(Eval(a[2])) : null;
                    // Needs the level argument and casts the first argument to a level, unlike
                    // Analysis Services, which defaults to the level above the current time
                    // member; a member given first raises an invalid-cast error here, which
                    // Execute reports as an evaluation error.
                    ServerLevel period = (ServerLevel)Eval(a[0]);
                    m = m ?? coord[period.Hierarchy.Index];
                    return Cousin(m, Lag(AncestorAt(m, period), a.Count > 1 ? (int)Number(Eval(a[1])) : 1));
                case "PERIODSTODATE":
                    ServerLevel top = (ServerLevel)Eval(a[0]);
                    m = a.Count > 1 ? MemberOf(Eval(a[1])) : coord[top.Hierarchy.Index];
                    ServerMember head = AncestorAt(m, top);
                    return SetFromMembers(m.Level.Members.FindAll(delegate(ServerMember x) { return head != null && x.IsDescendantOrSelf(head) && x.Ordinal <= m.Ordinal; }));
                case "LASTPERIODS":
                    int periods = (int)Number(Eval(a[0]));
                    m = MemberOf(Eval(a[1]));
                    members = new List<ServerMember>();
                    // A negative period count gives an empty set here, unlike Analysis Services,
                    // where a negative index counts forward from the member. The member argument
                    // is also required, while Analysis Services defaults it to the current time
                    // member.
                    for (int i = periods - 1; i >= 0; i--)
                    {
                        ServerMember p = Lag(m, i);
                        if (p != null) members.Add(p);
                    }
                    return SetFromMembers(members);
                case "COALESCEEMPTY":
                    foreach (MdxNode arg in a)
                    {
                        object v = Scalar(Eval(arg));
                        if (v != null) return v;
                    }
                    return null;
                case "INSTR":
                    int from = a.Count > 2 ? (int)Number(Eval(a[0])) : 1;
                    string text = Text(Eval(a[a.Count - 2])), find = Text(Eval(a[a.Count - 1]));
                    return (double)(from > text.Length + 1 ? 0 : text.IndexOf(find, from - 1, StringComparison.OrdinalIgnoreCase) + 1);
                case "LCASE":
                    return Text(Eval(a[0])).ToLowerInvariant();
                case "UCASE":
                    return Text(Eval(a[0])).ToUpperInvariant();
                case "LEN":
                    return (double)Text(Eval(a[0])).Length;
                case "LEFT":
                case "RIGHT":
                    string s = Text(Eval(a[0]));
                    int n = Math.Max(0, Math.Min(s.Length, (int)Number(Eval(a[1]))));
                    return name == "LEFT" ? s.Substring(0, n) : s.Substring(s.Length - n);
                case "MID":
                    string str = Text(Eval(a[0]));
                    int first = Math.Max(1, (int)Number(Eval(a[1])));
                    return first > str.Length ? string.Empty : a.Count > 2 ? str.Substring(first - 1, Math.Min(str.Length - first + 1, (int)Number(Eval(a[2])))) : str.Substring(first - 1);
                case "CSTR":
                    return Text(Eval(a[0]));
                case "CDBL":
                case "CINT":
                case "INT":
                case "ABS":
                case "ROUND":
                    object value = Scalar(Eval(a[0]));
                    if (value == null) return null;
                    double d = Number(value);
                    return name == "CINT" ? Math.Round(d) : name == "INT" ? Math.Floor(d) : name == "ABS" ? Math.Abs(d) : name == "ROUND" ? Math.Round(d, a.Count > 1 ? (int)Number(Eval(a[1])) : 0) : d;
                case "CDATE":
                    object date = Scalar(Eval(a[0]));
                    // Gives the date as an OLE Automation number (days since 30 December 1899),
                    // not as a date value as in Analysis Services; a non-text argument passes
                    // through as a number.
                    return date is string ? DateTime.Parse((string)date, CultureInfo.InvariantCulture).ToOADate() : Number(date);
                case "ERROR":
                    throw LocalServer.ErrorCreate(a.Count > 0 ? Text(Eval(a[0])) : "Error function called.");
            }
            throw LocalServer.ErrorCreate("Query (MDX): The '" + name + "' function does not exist.");
        }

        /// <summary>The object.Function forms.</summary>
        private object Method(MdxNode n)
        {
            string name = n.Name.ToUpperInvariant();
            MdxNode target = n.Args[0];
            List<MdxNode> a = n.Args.GetRange(1, n.Args.Count - 1);
            KeyValuePair<ServerMember[], int> current;
            string setName = target.Kind == "alias" ? target.Name : target.Kind == "id" ? target.IdText : null;
            if (name == "CURRENTMEMBER" && setName != null && currents.TryGetValue(setName, out current))
            {
                return current.Key[0];
            }
            if (name == "CURRENT" || name == "CURRENTORDINAL")
            {
                if (setName == null || !currents.TryGetValue(setName, out current))
                {
                    throw LocalServer.ErrorCreate("Query (MDX): The " + setName + " set is not iterated; " + n.Name + " cannot be used.");
                }
                return name == "CURRENT" ? (object)(current.Key.Length == 1 ? (object)current.Key[0] : current.Key) : (double)(current.Value + 1);
            }
            object o = Eval(target);
            ServerMember m;
            switch (name)
            {
                case "MEMBERS":
                case "ALLMEMBERS":
                    List<ServerMember[]> members = o is ServerLevel ? SetFromMembers(MembersOf((ServerLevel)o)) : SetFromMembers(HierarchyOf(o).Members);
                    if (name == "ALLMEMBERS")
                    {
                        members.AddRange(SetFromMembers(CalculatedOf(HierarchyOf(o), o as ServerLevel)));
                        if (o is ServerHierarchy) members = Hierarchize(members);
                    }
                    if (n.HasParens && a.Count == 1)
                    {
                        int i = (int)Number(Eval(a[0]));
                        return i >= 0 && i < members.Count ? (object)members[i][0] : null;
                    }
                    return members;
                case "CURRENTMEMBER":
                    return coord[HierarchyOf(o).Index];
                case "DEFAULTMEMBER":
                    return HierarchyOf(o).DefaultMember;
                case "HIERARCHY":
                case "DIMENSION":
                    return HierarchyOf(o);
                case "LEVELS":
                    ServerHierarchy h = HierarchyOf(o);
                    object which = Eval(a[0]);
                    ServerLevel level = which is string ? h.Levels.Find(delegate(ServerLevel l) { return string.Equals(l.Name, (string)which, StringComparison.OrdinalIgnoreCase); }) : (int)Number(which) < h.Levels.Count ? h.Levels[(int)Number(which)] : null;
                    if (level == null) throw LocalServer.ErrorCreate("Query (MDX): The level " + Text(which) + " does not exist in " + h.UniqueName + ".");
                    return level;
                case "COUNT":
                    return o is ServerHierarchy ? (double)HierarchyOf(o).Levels.Count : (double)SetOf(o).Count;
                case "ITEM":
                    if (o is ServerMember[] || o is ServerMember)
                    {
                        ServerMember[] t = TupleOf(o);
                        int i = (int)Number(Eval(a[0]));
                        return i < t.Length ? t[i] : null;
                    }
                    List<ServerMember[]> set = SetOf(o);
                    int index = (int)Number(Eval(a[0]));
                    return index >= 0 && index < set.Count ? (set[index].Length == 1 ? (object)set[index][0] : set[index]) : null;
                case "VALUE":
                    return Scalar(o);
            }
            if (o is ServerLevel && name == "ORDINAL")
            {
                return (double)((ServerLevel)o).Number;
            }
            if (o is ServerLevel || o is ServerHierarchy)
            {
                if (name == "NAME" || name == "UNIQUENAME" || name == "CAPTION")
                {
                    string unique = o is ServerLevel ? ((ServerLevel)o).UniqueName : ((ServerHierarchy)o).UniqueName;
                    return name == "UNIQUENAME" ? unique : o is ServerLevel ? ((ServerLevel)o).Name : ((ServerHierarchy)o).Name;
                }
            }
            m = MemberOf(o);
            if (m == null)
            {
                return null;
            }
            switch (name)
            {
                case "CHILDREN":
                    return SetFromMembers(m.Children);
                case "PARENT":
                    return m.Parent;
                case "FIRSTCHILD":
                    return m.Children.Count > 0 ? m.Children[0] : null;
                case "LASTCHILD":
                    return m.Children.Count > 0 ? m.Children[m.Children.Count - 1] : null;
                case "SIBLINGS":
                    return SetFromMembers(m.Parent != null ? m.Parent.Children : m.Level.Members);
                case "FIRSTSIBLING":
                    return m.Parent != null ? m.Parent.Children[0] : m.Level.Members[0];
                case "LASTSIBLING":
                    return m.Parent != null ? m.Parent.Children[m.Parent.Children.Count - 1] : m.Level.Members[m.Level.Members.Count - 1];
                case "LEVEL":
                    return m.Level;
                case "PREVMEMBER":
                    return Lag(m, 1);
                case "NEXTMEMBER":
                    return Lag(m, -1);
                case "LAG":
                    return Lag(m, (int)Number(Eval(a[0])));
                case "LEAD":
                    return Lag(m, -(int)Number(Eval(a[0])));
                case "NAME":
                // Captions come back as member names here, unlike Analysis Services, where a
                // member's caption can differ from its name.
                case "CAPTION":
                case "MEMBER_CAPTION":
                    return m.Name;
                case "UNIQUENAME":
                    return m.UniqueName;
                case "LEVEL_NUMBER":
                case "ORDINAL":
                    return (double)m.LevelNumber;
                case "PROPERTIES":
                    return Property(m, Text(Eval(a[0])));
            }
            throw LocalServer.ErrorCreate("Query (MDX): The '" + n.Name + "' function does not exist.");
        }

        private static ServerHierarchy HierarchyOf(object o)
        {
            List<ServerMember[]> set = o as List<ServerMember[]>;
            ServerMember[] tuple = set != null ? (set.Count > 0 ? set[0] : null) : o as ServerMember[];
            if (o is ServerHierarchy || o is ServerLevel || o is ServerMember || tuple != null && tuple.Length > 0)
            {
                return o is ServerHierarchy ? (ServerHierarchy)o : o is ServerLevel ? ((ServerLevel)o).Hierarchy : o is ServerMember ? ((ServerMember)o).Hierarchy : tuple[0].Hierarchy;
            }
            throw LocalServer.ErrorCreate("The function expects a hierarchy expression for the argument; " + Describe(o) + " was used.");
        }

        /// <summary>The member property: Key/Key0, the intrinsic properties, or a member property of the level.</summary>
        internal static object Property(ServerMember m, string property)
        {
            // Returns typed values, such as a double for LEVEL_NUMBER and CHILDREN_CARDINALITY,
            // and accepts no TYPED flag, unlike Analysis Services, whose Properties function
            // returns a string unless TYPED is given.
            switch (property.ToUpperInvariant())
            {
                case "KEY":
                case "KEY0":
                case "MEMBER_KEY":
                    return m.Key ?? m.Name;
                case "NAME":
                case "MEMBER_NAME":
                    return m.Name;
                case "CAPTION":
                case "MEMBER_CAPTION":
                    return m.Name;
                case "MEMBER_UNIQUE_NAME":
                    return m.UniqueName;
                case "LEVEL_NUMBER":
                    return (double)m.LevelNumber;
                case "LEVEL_UNIQUE_NAME":
                    return m.Level.UniqueName;
                case "PARENT_UNIQUE_NAME":
                    return m.Parent == null ? null : m.Parent.UniqueName;
                case "CHILDREN_CARDINALITY":
                    return (double)m.Children.Count;
                case "MEMBER_TYPE":
                    return (double)m.MemberType;
            }
            string value;
            if (m.Properties.TryGetValue(property, out value))
            {
                return value;
            }
            throw LocalServer.ErrorCreate("Query (MDX): The " + property + " property does not exist on " + m.UniqueName + ".");
        }
        #endregion

        #region Function helpers
        private List<ServerMember[]> NonEmpty(List<ServerMember[]> set, List<ServerMember[]> with)
        {
            List<ServerMember[]> kept = new List<ServerMember[]>();
            foreach (ServerMember[] t in set)
            {
                bool any = false;
                foreach (ServerMember[] w in with ?? new List<ServerMember[]> { new ServerMember[0] })
                {
                    ServerMember[] both = new ServerMember[t.Length + w.Length];
                    t.CopyTo(both, 0);
                    w.CopyTo(both, t.Length);
                    if (CellAt(both) != null)
                    {
                        any = true;
                        break;
                    }
                }
                if (any)
                {
                    kept.Add(t);
                }
            }
            return kept;
        }

        /// <summary>Tells whether the tuples agree on each hierarchy they share (one member under the other).</summary>
        private static bool Related(ServerMember[] t, ServerMember[] f)
        {
            foreach (ServerMember x in t)
            {
                foreach (ServerMember y in f)
                {
                    if (x.Hierarchy == y.Hierarchy && !x.IsDescendantOrSelf(y) && !y.IsDescendantOrSelf(x))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private List<ServerMember[]> Order(List<MdxNode> a)
        {
            List<ServerMember[]> set = SetOf(Eval(a[0]));
            string flag = Flag(a, 2) ?? "ASC";
            List<double?> numbers = ValuesOf(a[0], set, a[1]);
            List<string> strings = new List<string>();
            bool text = false;
            ForEach(a[0], set, delegate(ServerMember[] t, int i)
            {
                object v = Scalar(Eval(a[1]));
                text |= v is string;
                strings.Add(Text(v));
            });
            Dictionary<ServerMember[], int> position = new Dictionary<ServerMember[], int>();
            for (int i = 0; i < set.Count; i++)
            {
                position[set[i]] = i;
            }
            int sign = flag.EndsWith("DESC") ? -1 : 1;
            Comparison<ServerMember[]> byValue = delegate(ServerMember[] x, ServerMember[] y)
            {
                int i = position[x], j = position[y];
                return sign * (text ? string.Compare(strings[i], strings[j], StringComparison.OrdinalIgnoreCase) : (numbers[i] ?? 0).CompareTo(numbers[j] ?? 0));
            };
            List<ServerMember[]> sorted = new List<ServerMember[]>(set);
            if (flag.StartsWith("B"))
            {
                StableSort(sorted, byValue);
                return sorted;
            }
            // Hierarchical order: parents before children, siblings by value.
            StableSort(sorted, delegate(ServerMember[] x, ServerMember[] y)
            {
                ServerMember p = x[0], q = y[0];
                if (p.Hierarchy != q.Hierarchy || p == q) return 0;
                if (q.IsDescendantOrSelf(p)) return -1;
                if (p.IsDescendantOrSelf(q)) return 1;
                while (p.LevelNumber > q.LevelNumber) p = p.Parent;
                while (q.LevelNumber > p.LevelNumber) q = q.Parent;
                while (p.Parent != q.Parent) { p = p.Parent; q = q.Parent; }
                if (p == q) return 0;
                if (p == x[0] && q == y[0]) return byValue(x, y);
                int c = sign * Number(CellAt(new ServerMember[] { p })).CompareTo(Number(CellAt(new ServerMember[] { q })));
                return c != 0 ? c : p.Ordinal.CompareTo(q.Ordinal);
            });
            return sorted;
        }

        private List<ServerMember[]> Top(string name, List<MdxNode> a)
        {
            List<ServerMember[]> set = SetOf(Eval(a[0]));
            double limit = Number(Eval(a[1]));
            List<double?> values = a.Count > 2 ? ValuesOf(a[0], set, a[2]) : null;
            List<ServerMember[]> sorted = new List<ServerMember[]>(set);
            if (values != null)
            {
                Dictionary<ServerMember[], double> value = new Dictionary<ServerMember[], double>();
                double total = 0;
                for (int i = 0; i < set.Count; i++)
                {
                    value[set[i]] = values[i] ?? 0;
                    total += values[i] ?? 0;
                }
                int sign = name.StartsWith("TOP") ? -1 : 1;
                StableSort(sorted, delegate(ServerMember[] x, ServerMember[] y) { return sign * value[x].CompareTo(value[y]); });
                if (!name.EndsWith("COUNT"))
                {
                    double target = name.EndsWith("PERCENT") ? total * limit / 100 : limit, running = 0;
                    int n = 0;
                    while (n < sorted.Count && running < target)
                    {
                        running += value[sorted[n++]];
                    }
                    return sorted.GetRange(0, n);
                }
            }
            return sorted.GetRange(0, Math.Max(0, Math.Min((int)limit, sorted.Count)));
        }

        private List<ServerMember[]> Descendants(List<MdxNode> a)
        {
            List<ServerMember[]> roots = SetOf(Eval(a[0]));
            string flag = Flag(a, 2) ?? (a.Count > 1 ? "SELF" : "SELF_BEFORE_AFTER");
            object depthArg = a.Count > 1 && Flag(a, 1) == null ? Eval(a[1]) : null;
            List<ServerMember> result = new List<ServerMember>();
            foreach (ServerMember[] t in roots)
            {
                ServerMember m = t[0];
                int distance = depthArg is ServerLevel ? ((ServerLevel)depthArg).Number - m.Level.Number : depthArg != null ? (int)Number(depthArg) : (flag == "LEAVES" || a.Count < 2 ? int.MaxValue / 2 : 0);
                if (distance < 0 && flag == "SELF")
                {
                    continue;
                }
                Descend(m, distance, flag, result);
            }
            return SetFromMembers(result);
        }

        /// <summary>The member at the same place under the other ancestor as m under its own ancestor at that level.</summary>
        private static ServerMember Cousin(ServerMember m, ServerMember other)
        {
            if (other == null)
            {
                return null;
            }
            List<int> path = new List<int>();
            for (ServerMember x = m; x.Level.Number > other.Level.Number; x = x.Parent)
            {
                path.Insert(0, x.Parent.Children.IndexOf(x));
            }
            foreach (int i in path)
            {
                if (i >= other.Children.Count) return null;
                other = other.Children[i];
            }
            return other;
        }
        #endregion
    }
}
