/*
 * Builds MDX query text for an Analysis Services cube by string concatenation. Static helpers
 * produce complete queries: drill-by, set elements, set levels, captions, member lists, context
 * paging, drillthrough, and test queries for calculated members and sets. Other static helpers
 * produce fragments: FROM/WHERE clauses, aggregate members, a children-count measure and a level
 * filter. Calculation dictionaries pass through CalculationsMDXGet, which rewrites dynamic
 * placeholders, expands XML-configured sets through SetInfo, and hands the result to
 * WithContentAppend to write MEMBER and SET definitions. Each instance holds the server version, a
 * sub-select flag, calculations, first and last measure, context text, key ranges and a cache of
 * stripped hierarchy names. Derived classes supply Cube, Description and MDX, may override the
 * WITH and FROM texts that MDXForSetElememtsGet reuses, and raise the two events through the
 * protected Raise helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;

namespace OlapFramework.Olap.MDX
{
  /// <summary>
  /// Abstract base for query builders; the static members can be used without an instance, while
  /// instance members carry per-builder settings and handlers.
  /// </summary>
  public abstract class MDXBuilderBase
  {
    /// <summary>
    /// Constants shared by the generated text; ENTER is public, so other code can split or join
    /// query lines on the same newline.
    /// </summary>
    protected const string COMMA = ",";
    public const string ENTER = "\n";
    protected const string TAB = "\t";
    protected const string ENTER_TAB = "\n\t";
    protected const string FORMAT_STRING_FORMAT = "FORMAT_STRING = '{0}'";
    protected const string MEASURE_DEFAULT = "[Measures].DefaultMember";
    /// <summary>
    /// Reserved set names use the bracketed "[!...!]" form; SET_HIERARCHY_FORMAT fills {0} to make
    /// a per-hierarchy name in the same style.
    /// </summary>
    protected const string SET_COLUMNS_NAME = "[!SET_COLUMNS!]";
    protected const string SET_CONTEXT_NAME = "[!SET_CONTEXT!]";
    protected const string SET_FIRST_ON_COLUMNS_NAME = "[!SET_FIRST_ON_COLUMNS!]";
    protected const string SET_FIRST_ON_ROWS_NAME = "[!SET_FIRST_ON_ROWS!]";
    protected const string SET_HIERARCHY_FORMAT = "[!SET_{0}!]";
    protected const string SET_LAST_ON_COLUMNS_NAME = "[!SET_LAST_ON_COLUMNS!]";
    protected const string SET_LAST_ON_ROWS_NAME = "[!SET_LAST_ON_ROWS!]";
    protected const string SET_ROWS_NAME = "[!SET_ROWS!]";
    protected const string SOLVE_ORDER_FORMAT = "SOLVE_ORDER = {0}";
    protected const string TOOLTIPS_ELLIPSIS = "...";
    protected const int TOOLTIPS_ITEMS = 24;
    /// <summary>
    /// ToolTipClip keeps clipped text at exactly this length, including the trailing ellipsis.
    /// </summary>
    protected const int TOOLTIPS_LENGTH = 384;
    /// <summary>
    /// Also used as the argument separator inside generated MDX function calls, so changing it
    /// changes query text as well as tooltips.
    /// </summary>
    protected const string TOOLTIPS_SEPARATOR = ", ";

    /// <summary>
    /// Calculations keyed by their MDX name; the dictionary passed to the constructor is held by
    /// reference, so later changes to it by the caller are seen here.
    /// </summary>
    private readonly Dictionary<string, CalculationMDX> _calculationMDXs;
    private readonly ASServerVersion _serverVersion;
    /// <summary>
    /// Read-only after construction and exposed through SubSelect.
    /// </summary>
    private readonly bool _subSelect;

    /// <summary>
    /// Handlers are kept in private delegate fields behind custom event accessors, so the Raise
    /// helpers and the IsSet properties can test them for null directly.
    /// </summary>
    private EventHandlerCaptionsRequired _eventCaptionsRequired;
    private EventHandlerLeafLevelIDRequired _eventLeafLevelIDRequired;

    private string _firstMeasure;
    private string _lastMeasure;
    /// <summary>
    /// Lazily filled cache from hierarchy ID to its stripped name, used only by
    /// NameHierarchyStrippedGet.
    /// </summary>
    private readonly NameValueCollectionEx _nameHierarchyStrippeds = new NameValueCollectionEx();
    private string _context;
    /// <summary>
    /// Set and read only through the KeyRangeInfos property; nothing in this class fills it.
    /// </summary>
    private Dictionary<string, KeyRangeInfo> _keyRangeInfos;

    //####

    protected MDXBuilderBase(Dictionary<string, CalculationMDX> aCalculations, bool aSubSelect, ASServerVersion aServerVersion)
    {
      // Only references are stored; nothing is validated, so a null dictionary is accepted here.
      _calculationMDXs = aCalculations;
      _subSelect = aSubSelect;
      _serverVersion = aServerVersion;
    }

    //####

    protected static readonly Regex CalculationDynamicSetsRegex = new Regex(
      @"(\<\<SET\.(?<set>(?:(?!\>\>).)+)\>\>)" +
      @"|" +
      @"(\<\<HIERARCHY\.(?<hierarchy>(?:(?!\>\>).)+)\>\>)" +
      @"|" +
      @"(?<measure_first>\<\<MEASURE\.First\>\>)" +
      @"|" +
      @"(?<measure_last>\<\<MEASURE\.Last\>\>)",
      RegexOptions.Compiled |
      RegexOptions.CultureInvariant |
      RegexOptions.IgnoreCase |
      RegexOptions.Multiline);

    /// <summary>
    /// Rewrites dynamic placeholders such as &lt;&lt;SET.x&gt;&gt;, &lt;&lt;HIERARCHY.x&gt;&gt;,
    /// &lt;&lt;MEASURE.First&gt;&gt; and &lt;&lt;MEASURE.Last&gt;&gt;, matched case-insensitively,
    /// into plain MDX. With aConvertHierarchy true, "&lt;&lt;HIERARCHY.Geo&gt;&gt;" becomes
    /// "[Geo]", "&lt;&lt;SET.Rows&gt;&gt;" becomes "{}", and "&lt;&lt;SET.[Geo]&gt;&gt;" becomes
    /// "{[Geo].DefaultMember}". Measure placeholders are replaced whatever the flag is.
    /// </summary>
    private static string CalculationDynamicSetsConvert(string aCalculation, bool aConvertHierarchy)
    {
      return CalculationDynamicSetsRegex.Replace(aCalculation, match =>
        {
          if (aConvertHierarchy && match.Groups["hierarchy"].Success)
            return "[" + match.Groups["hierarchy"].Value + "]";

          if (aConvertHierarchy && match.Groups["set"].Success)
          {
            string setName = match.Groups["set"].Value;
            // The seven built-in set names become the empty set; any other name is treated as a
            // hierarchy and replaced by a one-member set holding its default member.
            switch (setName)
            {
              case "Columns":
              case "Rows":
              case "Context":
              case "FirstOnColumns":
              case "FirstOnRows":
              case "LastOnColumns":
              case "LastOnRows":
                return "{}";
              default:
                return "{" + setName + ".DefaultMember}";
            }
          }

          // Both first and last measure placeholders map to the same default measure, not to
          // FirstMeasure or LastMeasure.
          if (match.Groups["measure_first"].Success || match.Groups["measure_last"].Success)
          {
            return MEASURE_DEFAULT;
          }

          // Reached only when aConvertHierarchy is false and a SET or HIERARCHY token matched; the
          // token is then left in the text unchanged.
          return match.Value;
        });
    }

    /// <summary>
    /// Adds one calculation, and any helpers it needs, to aWithComponents. For a set with XML
    /// configuration, the passed aValue is discarded and replaced by the set expression SetInfo
    /// generates. The component kind is measures or regular from IsMeasure, and its type is set or
    /// measure from IsSet.
    /// </summary>
    protected static void CalculationMDXAdd(List<WithComponent> aWithComponents, string aName, string aValue, CalculationMDX aCalculation, ASServerVersion aServerVersion, string aFirstMeasure)
    {
      if (aCalculation.IsSet && !string.IsNullOrEmpty(aCalculation.Configuration))
      {
        var document = new XmlDocument();
        // LoadXml throws XmlException on malformed configuration; nothing here catches it, so the
        // caller receives it.
        document.LoadXml(aCalculation.Configuration);
        var setInfo = new SetInfo(new HierarchyConfiguration(document.DocumentElement), aServerVersion);
        // The set is initialized, flagged as calculated, and only then read through Set, in the
        // order shown.
        setInfo.Initialize(String.Empty, null, aFirstMeasure);
        setInfo.IsCalculatedSet = true;
        aValue = setInfo.Set;
        // Helper components are added before the set itself, so they appear earlier in the WITH
        // clause than the set that refers to them.
        if (setInfo.WithComponents.Count > 0)
          aWithComponents.AddRange(setInfo.WithComponents);
      }

      aWithComponents.Add
      (
        new WithComponent(aCalculation.IsMeasure ? HierarchyKindEnum.hkMeasures : HierarchyKindEnum.hkRegular, aCalculation.IsSet ? WithComponentType.wkSet : WithComponentType.wkMeasure,
          aName, aValue, aCalculation.FormatString, aCalculation.SolveOrder)
      );
    }

    /// <summary>
    /// Returns the body of a WITH clause for all calculations, without the WITH keyword, because
    /// WithContentAppend is called with false; every caller writes WITH itself. It returns null for
    /// a null or empty dictionary. Definitions follow the dictionary's enumeration order, and
    /// dynamic ones have their placeholders converted with hierarchy conversion on.
    /// </summary>
    protected static string CalculationsMDXGet(Dictionary<string, CalculationMDX> aCalculations, ASServerVersion aServerVersion, string aFirstMeasure)
    {
      if (aCalculations != null && aCalculations.Count > 0)
      {
        var b = new StringBuilder();
        var calculations = new List<WithComponent>();
        foreach (var item in aCalculations)
        {
          string value = item.Value.MDX;
          if (OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(value))
          {
            value = CalculationDynamicSetsConvert(value, true);
          }
          CalculationMDXAdd(calculations, item.Key, value, item.Value, aServerVersion, aFirstMeasure);
        }
        WithContentAppend(b, calculations, false);
        return b.ToString();
      }
      return null;
    }

    /// <summary>
    /// Returns null when no handler is attached; with several handlers combined, the delegate call
    /// returns the last handler's result.
    /// </summary>
    protected object EventCaptionsRequiredRaise(CaptionsRequest aRequest, string aParameter)
    {
      return _eventCaptionsRequired != null
        ? _eventCaptionsRequired(this, aRequest, aParameter)
        : null;
    }

    /// <summary>
    /// Same contract as EventCaptionsRequiredRaise: null without a handler, otherwise the last
    /// handler's result.
    /// </summary>
    protected string EventLeafLevelIDRequiredRaise(string aHierarchy)
    {
      return _eventLeafLevelIDRequired != null
        ? _eventLeafLevelIDRequired(this, aHierarchy)
        : null;
    }

    /// <summary>
    /// Builds a query whose columns are every member of aSet plus all its ancestors on
    /// aHierarchyID, in hierarchical order, with parent and child-cardinality properties and an
    /// empty row axis. The set is bound to THE_SET before the calculations are written.
    /// </summary>
    protected static string MDXForDrillByGet(string aSet, string aCubeName, Dictionary<string, CalculationMDX> aCalculations, string aHierarchyID, ASServerVersion aServerVersion, string aFirstMeasure)
    {
      var b = new StringBuilder();

      b.Append("WITH");
      b.Append(ENTER);

      b.Append("SET THE_SET AS '");
      // The set is embedded in a single-quoted definition, so embedded single quotes are doubled;
      // "a'b" becomes "a''b".
      b.Append(aSet.Replace("'", "''"));
      b.Append("'");
      b.Append(ENTER);

      string calculationMDXs = CalculationsMDXGet(aCalculations, aServerVersion, aFirstMeasure);
      if (!string.IsNullOrEmpty(calculationMDXs))
      {
        b.Append(calculationMDXs);
      }

      b.Append("SELECT");
      b.Append(ENTER);
      b.Append(TAB);
      b.Append("{Hierarchize(Generate(THE_SET, Ascendants(");
      b.Append(aHierarchyID);
      b.Append(".CurrentMember)))}");
      b.Append(" DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY ON COLUMNS,");
      b.Append(ENTER);
      b.Append(TAB);
      b.Append("{} ON ROWS");
      b.Append(ENTER);

      b.Append("FROM ");
      // A bare cube name is bracketed: "Sales" becomes "[Sales]", while "[Sales]" is kept as is.
      b.Append(aCubeName.StartsWith("[")
                 ? aCubeName
                 : "[" + aCubeName + "]");

      return b.ToString();
    }

    /// <summary>
    /// Builds a query that returns aSet, optionally limited to aLevel and edited according to
    /// aType, together with the ancestors of its members. A measure flags which columns really
    /// belong to the set. aState must be a Pair&lt;string, string&gt; for stCollapse and a string
    /// for the hide and show types; any other type makes the cast throw InvalidCastException.
    /// </summary>
    protected static string MDXForSetElememtsGet(OlapSetObjectBase aSet, OlapLevelObjectBase aLevel, MDXBuilderBase aBuilder, string aFirstMeasure, SetMDXType aType, object aState)
    {
      var b = new StringBuilder();
      string withComponents = null;
      string from = null;

      // Without a builder both texts stay null, and the query falls back to the set's own
      // calculations and cube.
      if (aBuilder != null)
      {
        withComponents = aBuilder.MDXWitnComponents;
        from = aBuilder.MDXFromAndWhere;
      }

      if (!string.IsNullOrEmpty(withComponents))
      {
        // The builder's text is appended verbatim with no WITH keyword added, so it has to carry
        // its own.
        b.Append(withComponents);
      }
      else
      {
        //
        // WITH [[calculations]]
        //

        b.Append("WITH");
        b.Append(ENTER);
        string calculationMDXs = CalculationsMDXGet(aSet.CalculationMDXs, aSet.ConnectionInfo.ServerVersion, aFirstMeasure);
        if (!string.IsNullOrEmpty(calculationMDXs))
        {
          b.Append(calculationMDXs);
        }
      }

      //
      // SET [!S!] AS '[set]'
      //

      b.Append("SET ");
      b.Append("[!S!]");
      b.Append(" AS '");

      // With a level, the set is first reduced to members on that level by SetLevelFilter.
      string setToFilter = aLevel == null ? aSet.ID : SetLevelFilter(aSet.ID, aSet.Hierarchy, aLevel.ID);
      Pair<string, string> collapsePair;

      switch (aType)
      {
          // Removes the descendants after the given level; the pair's First and Second become the
          // first two arguments of Descendants.
          case SetMDXType.stCollapse:

              collapsePair = (Pair<string, string>) aState;

              b.Append("Except(");
              b.Append(setToFilter);
              b.Append(", ");
              b.Append("Descendants(");
              b.Append(collapsePair.First);
              b.Append(TOOLTIPS_SEPARATOR);
              b.Append(collapsePair.Second);
              b.Append(", AFTER))");
              break;

          // Removes one member: set "[S]" with state "[Geo].[France]" gives "Except([S],
          // [Geo].[France])".
          case SetMDXType.stHideItem:

              b.Append("Except(");
              b.Append(setToFilter);
              b.Append(TOOLTIPS_SEPARATOR);
              b.Append((string) aState);
              b.Append(")");       
              break;

          // Removes the member's siblings and then adds the member back, because its Siblings set
          // includes the member itself.
          case SetMDXType.stHideSiblings:

              b.Append("{");
              b.Append("Except(");
              b.Append(setToFilter);
              b.Append(TOOLTIPS_SEPARATOR);
              b.Append((string) aState);
              b.Append(".Siblings), ");
              b.Append((string)aState);
              b.Append("}");
              break;

          // Adds the siblings; Distinct drops the members that were already in the set.
          case SetMDXType.stShowSiblings:

              b.Append("Distinct({");
              b.Append(setToFilter);
              b.Append(TOOLTIPS_SEPARATOR);
              b.Append((string) aState);
              b.Append(".Siblings})");
              break;

          case SetMDXType.stShowAllChildren:

              b.Append("Distinct({");
              b.Append(setToFilter);
              b.Append(TOOLTIPS_SEPARATOR);
              b.Append((string)aState);
              b.Append(".Children})");
              break;

          // Any other type, including unlisted values, leaves the filtered set unchanged.
          default:

              b.Append(setToFilter);
              break;
      }

      b.Append("'");
      b.Append(ENTER);

      //
      // MEMBER [Measures].[!IsInSet!] AS 'Intersect([hierarchy].CurrentMember, [!S!]).Count'
      //

      b.Append("MEMBER [Measures].[!IsInSet!]");
      b.Append(" AS '");

      b.Append("Intersect(");
      b.Append(aSet.Hierarchy);
      b.Append(".CurrentMember, ");
      b.Append("[!S!]");
      b.Append(")");
      b.Append(".Count'");
      b.Append(ENTER);

      //
      // SELECT ... ON COLUMNS, {[Measures].[!IsInSet!]} ON ROWS
      //

      b.Append("SELECT");
      b.Append(ENTER);
      b.Append(TAB);
      b.Append("{Hierarchize(Generate([!S!], Ascendants([!S!].Current)))}");
      b.Append(" DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY ON COLUMNS,");
      b.Append(ENTER);
      b.Append(TAB);
      b.Append("{[Measures].[!IsInSet!]} ON ROWS");
      b.Append(ENTER);

      //
      // FROM [[cube]]
      //

      if (!string.IsNullOrEmpty(from))
      {
        b.Append(from);
      }
      else
      {
        b.Append("FROM ");
        b.Append(aSet.Cube.StartsWith("[")
                   ? aSet.Cube
                   : "[" + aSet.Cube + "]");
      }

      return b.ToString();
    }

    /// <summary>
    /// Builds FROM and WHERE for aCube, which is used verbatim and not bracketed. aWhereComponents
    /// must not be null, because Count is read. Sub-select mode is used only when aSubSelect is set
    /// and the server is as2005. In that mode, multi-member non-measure components go into a
    /// sub-select, and single-member components and measures go into WHERE.
    /// </summary>
    protected static string MDXFromAndWhereGet(List<WhereComponent> aWhereComponents, string aCube, ASServerVersion aServerVersion, bool aMeasureInclude, bool aSubSelect)
    {
      var b = new StringBuilder();
      if (aSubSelect && aServerVersion == ASServerVersion.as2005)
      {
        if (aWhereComponents.Count > 0)
        {
          bool subSelect = false;
          bool useWhere = false;
          foreach (WhereComponent component in aWhereComponents)
          {
            // Measures and single-member components are marked for WHERE; components with more
            // than one member are marked for the sub-select.
            if (component.HierarchyKind == HierarchyKindEnum.hkMeasures || component.MemberCount <= 1)
              useWhere = true; // where
            else
              subSelect = true; // subselect
          }
          // Example: A is regular with 3 members, B is regular with 1 member, M is a measure, and
          // aMeasureInclude is false. The result is "FROM ( select ( A ) on columns from [C] )", a
          // newline, then "WHERE (B)".
          if (subSelect)
          {
            b.Append("FROM ( select ( ");
            int count = 0;
            foreach (WhereComponent component in aWhereComponents)
            {
              if (component.HierarchyKind != HierarchyKindEnum.hkMeasures && component.MemberCount > 1)
              {
                if (count++ > 0)
                {
                  b.Append(COMMA);
                  b.Append(ENTER);
                }
                b.Append(component.Member);
              }
            }
            b.Append(" ) on columns from ");
            b.Append(aCube);
            b.Append(" )");
          }
          else
          {
            b.Append("FROM ");
            b.Append(aCube);
          }
          // useWhere can be true because of a measure alone; if aMeasureInclude is false, first
          // stays false and no WHERE is written at all.
          if (useWhere)
          {
            bool first = false;
            int count = 0;
            foreach (WhereComponent component in aWhereComponents)
            {
              // && binds tighter than ||, so measures are listed only when aMeasureInclude is set,
              // and non-measures only when they have at most one member.
              if (aMeasureInclude && component.HierarchyKind == HierarchyKindEnum.hkMeasures ||
                 (component.HierarchyKind != HierarchyKindEnum.hkMeasures && component.MemberCount <= 1))
              {
                if (!first)
                {
                  b.Append(ENTER);
                  b.Append("WHERE (");
                  first = true;
                }
                if (count++ > 0)
                {
                  b.Append(COMMA);
                  b.Append(ENTER);
                }
                b.Append(component.Member);
              }
            }
            // The tuple is closed only if it was opened, so an empty selection leaves no dangling
            // parenthesis.
            if (first)
              b.Append(")");
          }
        }
        else
        {
          b.Append("FROM ");
          b.Append(aCube);
        }
      }
      else
      {
        // Without sub-select mode, every non-measure component goes into one WHERE tuple whatever
        // its member count; measures are added only when aMeasureInclude is set.
        b.Append("FROM ");
        b.Append(aCube);
        if (aWhereComponents.Count > 0)
        {
          bool first = false;
          int count = 0;
          foreach (WhereComponent component in aWhereComponents)
          {
            if (aMeasureInclude || component.HierarchyKind != HierarchyKindEnum.hkMeasures)
            {
              if (!first)
              {
                b.Append(ENTER);
                b.Append("WHERE (");
                first = true;
              }
              if (count++ > 0)
              {
                b.Append(COMMA);
                b.Append(ENTER);
              }
              b.Append(component.Member);
            }
          }
          if (first)
            b.Append(")");
        }
      }
      return b.ToString();
    }

    /// <summary>
    /// Wraps the set in AGGREGATE so it can serve as a calculated member definition.
    /// </summary>
    public static string AggregateMemberPlainBuild(string aSet)
    {
      var sb = new StringBuilder();
      sb.Append("AGGREGATE(");
      sb.Append(aSet);
      sb.Append(")");
      return sb.ToString();
    }

    /// <summary>
    /// For each pass, Generate yields the first member of aSet that is the current member or one of
    /// its ancestors; the passes are identical, so duplicates collapse to that one member. For
    /// example, with set {[Geo].[Europe], [Geo].[Asia]} and current member [Geo].[France] under
    /// Europe, this aggregates only [Geo].[Europe]. aSet is written twice.
    /// </summary>
    public static string AggregateMemberStupidBuild(string aSet, string aHierarchyID)
    {
      var sb = new StringBuilder();
      sb.Append("AGGREGATE(GENERATE(");
      sb.Append(aSet);
      sb.Append(", HEAD(INTERSECT(");
      sb.Append(aSet);
      sb.Append(", ASCENDANTS(");
      sb.Append(aHierarchyID);
      sb.Append(".CurrentMember)))))");
      return sb.ToString();
    }

    /// <summary>
    /// aMembers must carry one wrapping character at each end, such as braces. These are cut off,
    /// and the inner text is split on commas. Names found in aCalculatedMembers are declared as
    /// MEMBER x AS '1' so the query can refer to them. WITH is written only if at least one is
    /// declared. Inputs shorter than two characters make Substring throw, and the cube name is
    /// always bracketed here.
    /// </summary>
    public static string MDXForCaptionsGet(string aCube, string aMembers, IDictionary<string, string> aCalculatedMembers)
    {
      const int start = 1;
      string stringMembers = aMembers.Substring(start, aMembers.Length - 2);
      var b = new StringBuilder();

      foreach (string member in stringMembers.Split(new[] { ',' }))
      {
        if (aCalculatedMembers.ContainsKey(member))
        {
          if (b.Length == 0)
          {
            b.Append("WITH");
            b.Append("\n");
          }
          b.AppendFormat("MEMBER {0} AS '1'", member);
          b.Append("\n");
        }
      }

      b.Append("SELECT");
      b.Append("\n");
      b.Append("\t");
      b.Append(aMembers);
      b.Append(" ON COLUMNS,");
      b.Append("\n");
      b.Append("\t");
      b.Append("{} ON ROWS");
      b.Append("\n");
      b.Append("FROM [");
      b.Append(aCube);
      b.Append("]");

      return b.ToString();
    }

    /// <summary>
    /// Pages through the members of aLevel around aMember, or around the level's first member when
    /// aMember is empty. Rank gives a 1-based position, or 0 when not found. With aAll, SET_MAIN is
    /// a window of up to three members. Without aAll, it holds the next member when aNext is set
    /// and the previous one otherwise. aCalculatedMembers must not be null, and the cube is always
    /// bracketed.
    /// </summary>
    public static string MDXForContextPagingGet(ASServerVersion aServerVersion, string aCube, string aHierarchy, string aLevel, string aMember, Dictionary<string, string> aCalculatedMembers, bool aAll, bool aNext)
    {
      var b = new StringBuilder();

      b.Append("WITH");
      b.Append("\n");

      foreach (var key in aCalculatedMembers.Keys)
      {
        b.Append("MEMBER ");
        b.Append(key);
        b.Append(" AS '1'");
        b.Append("\n");
      }

      b.Append(MeasureChildrenCountGet(aHierarchy));

      string allMemberUniqueName = string.Empty;
      string measureRank = "[Measures].[!Rank!]";
      const string setLevel = "SET_LEVEL";
      const string setMain = "SET_MAIN";

      if (aAll)
      {
        // Hidden placeholder member on aHierarchy, written after each window member's ancestors in
        // the column axis to separate the groups.
        allMemberUniqueName = String.Format("{0}.{1}", aHierarchy, "[!!!%%%CM%%%!!!]");
        b.Append("MEMBER ");
        b.Append(allMemberUniqueName);
        b.Append(" AS '1', Visible = 0");
        b.Append("\n");
      }

      b.Append("MEMBER ");
      b.Append(measureRank);
      b.Append(" AS ");
      b.Append("'");
      b.Append("Rank");
      b.Append("(");
      if (!string.IsNullOrEmpty(aMember))
      {
        b.Append(aMember.Replace("'", "''"));
      }
      else
      {
        b.Append(aLevel);
        b.Append(".AllMembers(0)");
      }
      b.Append(", ");
      b.Append(setLevel);
      b.Append(")");
      b.Append("'");
      b.Append(", Visible = 0");
      b.Append("\n");

      b.Append("SET ");
      b.Append(setLevel);
      b.Append(" AS ");
      b.Append("'");
      b.Append(aLevel);
      b.Append(".AllMembers");
      b.Append("'");
      b.Append("\n");

      b.Append("SET ");
      b.Append(setMain);
      b.Append(" AS ");
      b.Append("'");
      // The as2000 and asUnknown branch picks set text inside IIF and turns it into a set with
      // StrToSet, with the Subset calls written as quoted strings. Other versions use the same
      // logic with IIF returning sets directly.
      if (aServerVersion == ASServerVersion.as2000 || aServerVersion == ASServerVersion.asUnknown)
      {
        b.Append("StrToSet(IIF(");
        b.Append(measureRank);
        // Rank 0 gives {}, rank 1 gives the first two members, and the last rank gives the last
        // two. Other ranks give three members starting one before: in a level of 10 at rank 5,
        // Subset(level, 3, 3) gives ranks 4, 5 and 6, because Subset is 0-based.
        if (aAll)
        {
          b.Append(" = ");
          b.Append(0);
          b.Append(", \"{}\", ");
          b.Append("IIF(");
          b.Append(measureRank);
          b.Append(" = ");
          b.Append(1);
          b.Append(", \"Subset(");
          b.Append(setLevel);
          b.Append(", ");
          b.Append(0);
          b.Append(", ");
          b.Append(2);
          b.Append(")\"");
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append("IIF(");
          b.Append(measureRank);
          b.Append(" = ");
          b.Append(setLevel);
          b.Append(".Count, \"Subset(");
          b.Append(setLevel);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(measureRank);
          b.Append(" - ");
          b.Append(2);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(2);
          b.Append(")\"");
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append("\"Subset(");
          b.Append(setLevel);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(measureRank);
          b.Append(" - ");
          b.Append(2);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(3);
          b.Append(")\"))))");
        }
        else
        {
          // Ranks 0, 1 and the last position give {} in both directions. Otherwise, at rank 5,
          // next is Subset(level, 5, 1), the sixth member, and previous is Subset(level, 3, 1),
          // the fourth.
          b.Append(" = ");
          b.Append(0);
          b.Append(" OR ");
          b.Append(measureRank);
          b.Append(" = ");
          b.Append(1);
          b.Append(" OR ");
          b.Append(measureRank);
          b.Append(" = ");
          b.Append(setLevel);
          b.Append(".Count, \"{}\", ");
          b.Append("\"Subset(");
          b.Append(setLevel);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(measureRank);
          if (!aNext)
          {
            b.Append(" - ");
            b.Append(2);
          }
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(1);
          b.Append(")\"))");
        }
      }
      else
      {
        b.Append("IIF(");
        b.Append(measureRank);
        if (aAll)
        {
          b.Append(" = ");
          b.Append(0);
          b.Append(", {}, ");
          b.Append("IIF(");
          b.Append(measureRank);
          b.Append(" = ");
          b.Append(1);
          b.Append(", Subset(");
          b.Append(setLevel);
          b.Append(", ");
          b.Append(0);
          b.Append(", ");
          b.Append(2);
          b.Append(")");
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append("IIF(");
          b.Append(measureRank);
          b.Append(" = ");
          b.Append(setLevel);
          b.Append(".Count, Subset(");
          b.Append(setLevel);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(measureRank);
          b.Append(" - ");
          b.Append(2);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(2);
          b.Append(")");
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append("Subset(");
          b.Append(setLevel);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(measureRank);
          b.Append(" - ");
          b.Append(2);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(3);
          b.Append("))))");
        }
        else
        {
          b.Append(" = ");
          b.Append(0);
          b.Append(" OR ");
          b.Append(measureRank);
          b.Append(" = ");
          b.Append(1);
          b.Append(" OR ");
          b.Append(measureRank);
          b.Append(" = ");
          b.Append(setLevel);
          b.Append(".Count, {}, ");
          b.Append("Subset(");
          b.Append(setLevel);
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(measureRank);
          if (!aNext)
          {
            b.Append(" - ");
            b.Append(2);
          }
          b.Append(TOOLTIPS_SEPARATOR);
          b.Append(1);
          b.Append("))");
        }
      }
      b.Append("'");
      b.Append("\n");

      b.Append("SELECT");
      b.Append(ENTER_TAB);

      // The All flag keeps duplicates, so every window member gets its full ancestor chain
      // followed by the placeholder. Without it, Generate removes repeated ancestors.
      if (aAll)
      {
        b.Append("{Generate(");
        b.Append(setMain);
        b.Append(TOOLTIPS_SEPARATOR);
        b.Append("{Ascendants(");
        b.Append(aHierarchy);
        b.Append(".CurrentMember), ");
        b.Append(allMemberUniqueName);
        b.Append("}, All)}");
      }
      else
      {
        b.Append("{Generate(");
        b.Append(setMain);
        b.Append(", Ascendants(");
        b.Append(aHierarchy);
        b.Append(".CurrentMember))}");
      }
      b.Append(" ON COLUMNS,");

      b.Append(ENTER_TAB);
      b.Append("{");
      b.Append("[Measures].[ChildrenCount]");
      b.Append("} ON ROWS");
      b.Append("\n");

      b.Append("FROM [");
      b.Append(aCube);
      b.Append("]");
      return b.ToString();
    }

    /// <summary>
    /// Builds a drillthrough-style query whose column axis cross-joins each set with "*". For sets
    /// A and B this gives "{ {A} * {B} }"; an empty list gives an empty braced axis. aCube is used
    /// verbatim. WHERE is written only for a non-null aMeasure, so an empty string yields "WHERE
    /// ()".
    /// </summary>
    public static string MDXForDrillthroughGet(string aCube, IList<string> aSets, string aMeasure)
    {
      var b = new StringBuilder();

      b.Append("SELECT");
      b.Append(ENTER_TAB);
      b.Append("{");
      int i = 0;
      foreach (string set in aSets)
      {
        if (++i > 1)
        {
          b.Append(ENTER_TAB);
          b.Append(TAB);
          b.Append(" * ");
        }
        b.Append(ENTER_TAB);
        b.Append(TAB);
        b.Append("{");
        b.Append(set);
        b.Append("}");
      }
      b.Append(ENTER_TAB);
      b.Append("} ON COLUMNS");
      b.Append(ENTER);

      b.Append("FROM ");
      b.Append(aCube);

      if (aMeasure != null)
      {
        b.Append(ENTER);
        b.Append("WHERE (");
        b.Append(aMeasure);
        b.Append(")");
      }

      return b.ToString();
    }

    /// <summary>
    /// Lists members with their MEMBER_TYPE: either the children of aParent, including calculated
    /// ones, or the members of a level prepared by SetInfoBase.LevelIDPrepare. The measures
    /// dimension is detected by the exact string "[Measures]". In that case no WITH is written and
    /// the row axis is empty. Otherwise ChildrenCount is put on rows.
    /// </summary>
    public static string MDXForMembersGet(string aCube, string aDimension, string aHierarchy, string aLevel, string aParent, string aCalculatedMembers, ASServerVersion aServerVersion)
    {
      var b = new StringBuilder(1024);
      if (aDimension != "[Measures]")
      {
        b.Append("WITH");
        b.Append("\n");

        // When aHierarchy is null, the dimension name is used as the hierarchy for the children
        // count.
        b.Append(MeasureChildrenCountGet(aHierarchy ?? aDimension));

        if (!string.IsNullOrEmpty(aCalculatedMembers))
        {
          // Appended verbatim after ChildrenCount, so the text must already be complete
          // definitions ending in a newline.
          b.Append(aCalculatedMembers);
        }
      }

      b.Append("SELECT");
      b.Append("\n");
      b.Append("\t");
      b.Append("{");

      if (aParent != null)
      {
        b.Append("AddCalculatedMembers(");
        b.Append(aParent);
        b.Append(".Children)");
      }
      else
      {
        b.Append(SetInfoBase.LevelIDPrepare(aHierarchy, aLevel, aServerVersion));
      }

      b.Append("} DIMENSION PROPERTIES MEMBER_TYPE ON COLUMNS,");
      b.Append("\n");
      b.Append("\t");

      if (aDimension != "[Measures]")
      {
        b.Append("{");
        b.Append("[Measures].[ChildrenCount]");
        b.Append("} ON ROWS");
      }
      else
      {
        b.Append("{} ON ROWS");
      }
      b.Append("\n");

      b.Append("FROM [");
      b.Append(aCube);
      b.Append("]");

      return b.ToString();
    }

    /// <summary>
    /// Returns a query whose single cell is the set's distinct level numbers, each followed by ";"
    /// in ascending order; members on levels 2, 2 and 3 give "2;3;". BASC sorts by level number
    /// only, ignoring hierarchy order.
    /// </summary>
    public static string MDXForSetLevelsGet(OlapSetObjectBase aSet)
    {
      var b = new StringBuilder();

      b.AppendLine("WITH");
      string calculationDefinitions = CalculationsMDXGet(aSet.CalculationMDXs, aSet.ConnectionInfo.ServerVersion, null);
      if (!string.IsNullOrEmpty(calculationDefinitions))
      {
        b.Append(calculationDefinitions);
      }

      b.Append("SET [!S!] AS '");
      b.Append(aSet.ID);
      b.AppendLine("'");
      b.AppendLine("SET [!Sorted!] AS 'Order([!S!], [!S!].Current.LEVEL_NUMBER, BASC)'");
      // CurrentOrdinal is 1-based and Item is 0-based, so Item(CurrentOrdinal - 2) is the previous
      // tuple. A tuple is kept when it is first or when its level differs from the one before.
      b.AppendLine("SET [!DistinctLevels!] AS 'Filter([!Sorted!], [!Sorted!].CurrentOrdinal = 1 OR [!Sorted!].Current.LEVEL_NUMBER <> [!Sorted!].Item([!Sorted!].CurrentOrdinal - 2).LEVEL_NUMBER)'");
      b.AppendLine("MEMBER [Measures].[!Levels!] AS 'Generate([!DistinctLevels!], Cstr([!DistinctLevels!].Current.LEVEL_NUMBER) + \";\")'");
      b.AppendLine("SELECT");
      b.Append("FROM ");
      b.AppendLine(aSet.Cube.StartsWith("[") ? aSet.Cube : "[" + aSet.Cube + "]");
      b.Append("WHERE ([Measures].[!Levels!])");

      return b.ToString();
    }

    /// <summary>
    /// Builds a test query for a calculated set named aID. It declares all other calculations, then
    /// the candidate, so the candidate is the only definition under that name. It selects the set's
    /// first element on columns against an empty row axis.
    /// </summary>
    public static string MDXTestForCalculatedSetCreateGet(string aCube, string aID, XmlNode aConfiguration, string aMDX, Dictionary<string, CalculationMDX> aCalculationMDXs, ASServerVersion aServerVersion)
    {
      var b = new StringBuilder();

      //
      // WITH [[other-calculations]]
      //

      b.Append("WITH");
      b.Append("\n");

      var otherCalculationMDXs = new Dictionary<string, CalculationMDX>();
      foreach (var calculation in aCalculationMDXs)
      {
        if (calculation.Key != aID)
        {
          otherCalculationMDXs.Add(calculation.Key, calculation.Value);
        }
      }

      string otherCalculationDefinitions = CalculationsMDXGet(otherCalculationMDXs, aServerVersion, null);
      if (!string.IsNullOrEmpty(otherCalculationDefinitions))
      {
        b.Append(otherCalculationDefinitions);
      }

      // 
      // [calculation]
      // 

      if (aConfiguration != null)
      {
        var stringBuilder = new StringBuilder();
        var calculations = new List<WithComponent>();
        
        var setInfo = new SetInfo(new HierarchyConfiguration(aConfiguration), aServerVersion);
        setInfo.Initialize(String.Empty, null, null);
        setInfo.IsCalculatedSet = true;
        string value = setInfo.Set;
        if (setInfo.WithComponents.Count > 0)
          calculations.AddRange(setInfo.WithComponents);
        calculations.Add(new WithComponent(HierarchyKindEnum.hkRegular, WithComponentType.wkSet, aID, value));

        WithContentAppend(stringBuilder, calculations, false);
        string mmm = stringBuilder.ToString();
        if (OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(mmm))
        {
          mmm = CalculationDynamicSetsConvert(mmm, false);
        }

        //
        // SET [[name]] AS '[config]'
        //

        b.Append(mmm);
      }
      else
      {
        // Raw MDX also keeps SET and HIERARCHY placeholders as written; its single quotes are
        // doubled before being embedded.
        if (OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(aMDX))
        {
          aMDX = CalculationDynamicSetsConvert(aMDX, false);
        }

        //
        // SET [[name]] AS '[mdx]'
        //

        b.Append(string.Format("SET {0} AS '{1}'", aID, aMDX.Replace("'", "''")));
      }
      b.Append("\n");

      //
      // SELECT {[[name]].Item(0)} ON COLUMNS
      //

      b.Append("SELECT");
      b.Append(ENTER_TAB);

      b.Append("{");
      b.Append(aID);
      // Only the first element is selected, so the result has at most one column.
      b.Append(".Item(0)} ON COLUMNS,");

      b.Append(ENTER_TAB);
      b.Append("{} ON ROWS");
      b.Append("\n");

      b.Append("FROM ");
      b.Append(aCube.StartsWith("[")
                 ? aCube
                 : "[" + aCube + "]");
      return b.ToString();
    }
   
    /// <summary>
    /// Builds a test query for a calculated member named aID. Its placeholders are converted with
    /// hierarchy conversion on, and the other calculations are declared first. Unlike
    /// WithContentAppend, FORMAT_STRING and SOLVE_ORDER are always written, even for "Standard" or
    /// 0. aFormatString must not be null, because Replace is called on it. aCube is always wrapped
    /// in brackets, so pass the bare name.
    /// </summary>
    public static string MDXTestForCalculationCreateGet(string aCube, string aID, string aMDX, string aFormatString, int aSolveOrder, Dictionary<string, CalculationMDX> aCalculationMDXs, ASServerVersion aServerVersion)
    {
      if (OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(aMDX))
      {
        aMDX = CalculationDynamicSetsConvert(aMDX, true);
      }
      var b = new StringBuilder();

      //
      // WITH [[calculations]]
      //

      b.Append("WITH");
      b.Append("\n");

      var otherCalculationMDXs = new Dictionary<string, CalculationMDX>();
      foreach (var calculation in aCalculationMDXs)
      {
        if (calculation.Key != aID)
        {
          otherCalculationMDXs.Add(calculation.Key, calculation.Value);
        }
      }

      string calculationDefinitions = CalculationsMDXGet(otherCalculationMDXs, aServerVersion, null);
      if (!string.IsNullOrEmpty(calculationDefinitions))
      {
        b.Append(calculationDefinitions);
      }

      //
      // MEMBER [[name]] AS '[params]'
      //

      b.Append(string.Format("MEMBER {0} AS", aID));

      b.Append(ENTER_TAB);
      b.Append(string.Format("'{0}'", aMDX.Replace("'", "''")));
      b.Append(",");
      b.Append(ENTER_TAB);
      b.Append(string.Format(MDXBuilderBase.FORMAT_STRING_FORMAT, aFormatString.Replace("'", "''")));
      b.Append(",");
      b.Append(ENTER_TAB);
      b.Append(string.Format(MDXBuilderBase.SOLVE_ORDER_FORMAT, aSolveOrder));
      b.Append("\n");

      //
      // SELECT {} ON COLUMNS
      //

      b.Append("SELECT");
      b.Append(ENTER_TAB);
      b.Append("{} ON COLUMNS,");
      b.Append(ENTER_TAB);
      b.Append("{} ON ROWS");
      b.Append("\n");

      b.Append(string.Format("FROM [{0}]", aCube));
      return b.ToString();
    }
    
    /// <summary>
    /// Defines [Measures].[ChildrenCount] for aHierarchy. It is 1 when the current member has a
    /// regular first child. Otherwise it is the number of its children counted with
    /// AddCalculatedMembers, which is 0 for a leaf without calculated children.
    /// </summary>
    public static string MeasureChildrenCountGet(string aHierarchy)
    {
      var b = new StringBuilder();

      b.Append("MEMBER ");
      b.Append("[Measures].[ChildrenCount]");
      b.Append(" AS '");
      b.Append("IIF(");
      b.Append(aHierarchy);
      b.Append(".CurrentMember.FirstChild IS NULL, ");
      b.Append("AddCalculatedMembers(");
      b.Append(aHierarchy);

      b.Append(".Currentmember.Children).Count, 1)'");
      b.Append("\n");
      return b.ToString();
    }

    /// <summary>
    /// Keeps the members of aSet on one level: ("[S]", "[Geo]", "[Geo].[City]") gives "Filter([S],
    /// [Geo].CurrentMember.Level IS [Geo].[City])".
    /// </summary>
    public static string SetLevelFilter(string aSet, string aHierarchy, string aLevel)
    {
      var b = new StringBuilder();
      b.Append("Filter(");
      b.Append(aSet);
      b.Append(TOOLTIPS_SEPARATOR);

      b.Append(aHierarchy);
      b.Append(".CurrentMember.Level");

      b.Append(" IS ");
      b.Append(aLevel);
      b.Append(")");
      return b.ToString();
    }

    //####

    public abstract Dictionary<string, string> KeyRangeSetsPrepare();

    public Dictionary<string, KeyRangeInfo> KeyRangeInfos
    {
      get { return _keyRangeInfos; }
      set { _keyRangeInfos = value; }
    }

    protected Dictionary<string, CalculationMDX> Calculations
    {
      get { return _calculationMDXs; }
    }

    protected string ContextContent
    {
      get { return _context; }
      set { _context = value; }
    }

    protected bool EventCaptionsRequiredIsSet
    {
      get { return _eventCaptionsRequired != null; }
    }

    protected bool EventLeafLevelIDRequiredIsSet
    {
      get { return _eventLeafLevelIDRequired != null; }
    }

    protected string FirstMeasure
    {
      get { return _firstMeasure; }
      set { _firstMeasure = value; }
    }

    protected string LastMeasure
    {
      get { return _lastMeasure; }
      set { _lastMeasure = value; }
    }

    protected ASServerVersion ServerVersion
    {
      get { return _serverVersion; }
    }

    protected bool SubSelect
    {
      get { return _subSelect; }
    }

    /// <summary>
    /// True only for as2005; every other version, including asUnknown, gives false.
    /// </summary>
    protected bool SupportsWhereSets
    {
      get { return _serverVersion == ASServerVersion.as2005; }
    }
    
    //

    public virtual string MDXFromAndWhere
    {
      // The base returns null, so MDXForSetElememtsGet writes its own FROM; an override must
      // return a complete FROM text, including any WHERE.
      get { return null; }
    }

    public virtual string MDXWitnComponents
    {
      // The base returns null; an override's text replaces the WITH clause in MDXForSetElememtsGet
      // and must start with the WITH keyword itself.
      get { return null; }
    }
    
    //

    public abstract string Cube { get; }
    public abstract string Description { get; }
    public abstract string MDX { get; }
    
    //

    protected static string NameHierarchyGet(string aHierarchyID)
    {
      // "[Product].[Product Category]" becomes "[Product_Product Category]", then "Product_Product
      // Category", then "Product_Product_Category".
      return aHierarchyID
        .Replace("].[", "_")
        .Replace("[", String.Empty)
        .Replace("]", String.Empty)
        .Replace(" ", "_");
    }

    /// <summary>
    /// Returns the cached stripped name for aHierarchyID. When the lookup gives no value, it
    /// computes the name with NameHierarchyGet and stores it, so later calls for the same ID reuse
    /// it.
    /// </summary>
    protected string NameHierarchyStrippedGet(string aHierarchyID)
    {
      NameValueCollectionEx collection = _nameHierarchyStrippeds;
      Object value;
      bool added = collection.Find(aHierarchyID, out value);
      if (value == null)
      {
        value = NameHierarchyGet(aHierarchyID);
        _nameHierarchyStrippeds.Add(aHierarchyID, value);
      }
      return (string) value;
    }

    /// <summary>
    /// ("F", 2, 0, "[Geo].[City]") gives "F_GROUP_2_CONDITION_0_HIERARCHY_Geo_City".
    /// </summary>
    protected string NameSetFromInternalFilterBuild(string aParentPrefix, int aGroupIndex, int aConditionIndex, string aHierarchyID)
    {
      var b = new StringBuilder();
      b.Append(aParentPrefix);
      b.Append("_GROUP_");
      b.Append(aGroupIndex);

      b.Append("_CONDITION_");
      b.Append(aConditionIndex);

      b.Append("_HIERARCHY_");
      b.Append(NameHierarchyStrippedGet(aHierarchyID));

      return b.ToString();
    }

    /// <summary>
    /// Null or empty input gives null. A 400-character tip becomes its first 381 characters plus
    /// "...", 384 in all; text up to 384 characters is returned unchanged.
    /// </summary>
    protected static string ToolTipClip(string aToolTip)
    {
      if (string.IsNullOrEmpty(aToolTip))
        return null;

      return (aToolTip.Length > TOOLTIPS_LENGTH) ? aToolTip.Substring(0, TOOLTIPS_LENGTH - TOOLTIPS_ELLIPSIS.Length) + TOOLTIPS_ELLIPSIS : aToolTip;
    }

    /// <summary>
    /// Passes no set name, so every component is written.
    /// </summary>
    protected static void WithContentAppend(StringBuilder aB, IList<WithComponent> aWithComponents, bool aAddWithWord)
    {
      WithContentAppend(aB, aWithComponents, null, aAddWithWord);
    }

    /// <summary>
    /// Writes nothing, not even WITH, when the list is empty. Measures are always written. Sets are
    /// written only when aSetName is null or equals the component name. Values have single quotes
    /// doubled. Hidden measures get Visible = 0. FORMAT_STRING is skipped when empty or "Standard",
    /// and SOLVE_ORDER when not above 0. Each definition ends with a newline.
    /// </summary>
    protected static void WithContentAppend(StringBuilder aB, IList<WithComponent> aWithComponents, string aSetName, bool aAddWithWord)
    {
      if (aWithComponents.Count > 0)
      {
        if (aAddWithWord)
        {
          aB.Append("WITH");
          aB.Append(ENTER);
        }

        foreach (WithComponent component in aWithComponents)
        {
          if (component.ComponentType == WithComponentType.wkMeasure)
          {
            aB.Append("MEMBER ");
          }
          else
            if (aSetName == null || component.Name == aSetName)
            {
              aB.Append("SET ");
            }
            else
            {
              continue;
            }

          aB.Append(component.Name);
          aB.Append(" AS '");
          aB.Append(component.Value.Replace("'", "''"));
          aB.Append("'");

          if (component.ComponentType == WithComponentType.wkMeasure && !component.Visible)
            aB.Append(", Visible = 0");

          // For example, FORMAT_STRING "#,0" and SolveOrder 3 add ",\n\tFORMAT_STRING = '#,0'" and
          // then ",\n\tSOLVE_ORDER = 3".
          if (!string.IsNullOrEmpty(component.FormatString) && component.FormatString != "Standard")
          {
            aB.Append(",");
            aB.Append(ENTER);
            aB.Append(TAB);
            aB.Append(string.Format(MDXBuilderBase.FORMAT_STRING_FORMAT, component.FormatString.Replace("'", "''")));
          }

          if (component.SolveOrder > 0)
          {
            aB.Append(",");
            aB.Append(ENTER);
            aB.Append(TAB);
            aB.Append(string.Format(MDXBuilderBase.SOLVE_ORDER_FORMAT, component.SolveOrder));
          }

          aB.Append(ENTER);
        }
      }
    }

    //####

    public event EventHandlerCaptionsRequired EventCaptionsRequired
    {
      // Delegate.Combine with a null field returns the new handler. Delegate.Remove returns null
      // once the last handler is gone, so EventCaptionsRequiredIsSet turns false again.
      add { _eventCaptionsRequired = (EventHandlerCaptionsRequired) Delegate.Combine(_eventCaptionsRequired, value); }
      remove { _eventCaptionsRequired = (EventHandlerCaptionsRequired) Delegate.Remove(_eventCaptionsRequired, value); }
    }

    public event EventHandlerLeafLevelIDRequired EventLeafLevelIDRequired
    {
      // Same accessor pattern as EventCaptionsRequired, backing EventLeafLevelIDRequiredRaise and
      // EventLeafLevelIDRequiredIsSet.
      add { _eventLeafLevelIDRequired = (EventHandlerLeafLevelIDRequired) Delegate.Combine(_eventLeafLevelIDRequired, value); }
      remove { _eventLeafLevelIDRequired = (EventHandlerLeafLevelIDRequired) Delegate.Remove(_eventLeafLevelIDRequired, value); }
    }
  }
}
