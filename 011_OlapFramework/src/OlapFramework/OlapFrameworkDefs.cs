/*
 * Collects the string keys, folder names, placeholder tokens and numeric constants shared across
 * the OLAP framework, plus small helpers that build bracketed member, set and calculation
 * identifiers. The schema constants pair MDSCHEMA rowset names with column names, and several
 * logical names map to one column string. The placeholder constants and IS_CALCULATION_DYNAMIC
 * work together: DYNAMIC_SET_FORMAT, DYNAMIC_HIERARCHY_GET, MEASURE_FIRST and MEASURE_LAST produce
 * the "<<...>>" tokens that IS_CALCULATION_DYNAMIC later searches for in MDX text. TOTAL_CAPTION
 * takes its wording from this assembly's string resources. Nothing here changes after type
 * initialization.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.Metadata;
using FrameworkBase.Utils;

namespace OlapFramework
{
    public static class OlapFrameworkDefs
    {
        /// <summary>
        /// Several logical keys share one column value: every *_DESCRIPTION key here equals
        /// "DESCRIPTION", MEASURE_VALUE_TYPE and PROPERTY_VALUE_TYPE both equal "DATA_TYPE",
        /// MEASURE_MEASUREGROUP equals MEASUREGROUP_NAME, and LEVEL_SHOW_HIDDEN reads the
        /// "LEVEL_VISIBILITY" column, so changing one value can affect lookups made under another
        /// name. In C# escaping, CRITERIA_DELIMITER_REPLACEMENT is a backslash followed by ';' and
        /// CRITERIA_SLASH is two backslash characters.
        /// </summary>
        public const string
            ACTION_CAPTION = "ACTION_CAPTION",
            ACTION_NAME = "ACTION_NAME",
            ACTION_TYPE = "ACTION_TYPE",
            CATALOG_NAME = "CATALOG_NAME",
            CHILDREN_CARDINALITY = "CHILDREN_CARDINALITY",
            CONTENT = "CONTENT",
            COORDINATE = "COORDINATE",
            COORDINATE_TYPE = "COORDINATE_TYPE",
            CUBE_NAME = "CUBE_NAME",
            BASE_CUBE_NAME = "BASE_CUBE_NAME",
            CRITERIA_DELIMITER = ";",
            CRITERIA_DELIMITER_REPLACEMENT = "\\;",
            CRITERIA_SLASH = "\\\\",
            CUBE_CAPTION = "CUBE_CAPTION",
            CUBE_IS_PERSPECTIVE = "CUBE_IS_PERSPECTIVE",
            CUBE_CHILDREN_COUNT_NOTXMLA = "CUBE_CHILDREN_COUNT_NOTXMLA",
            CUBE_SOURCE = "CUBE_SOURCE",
            DESCRIPTION = "DESCRIPTION",
            DIMENSION_TYPE = "DIMENSION_TYPE",
            DIMENSION_CAPTION = "DIMENSION_CAPTION",
            DIMENSION_CHILDREN_COUNT_NOTXMLA = "DIMENSION_CHILDREN_COUNT_NOTXMLA",
            DIMENSION_UNIQUE_NAME = "DIMENSION_UNIQUE_NAME",
            DIMENSION_DESCRIPTION = "DESCRIPTION",
            HIERARCHY_CAPTION = "HIERARCHY_CAPTION",
            HIERARCHY_UNIQUE_NAME = "HIERARCHY_UNIQUE_NAME",
            HIERARCHY_CHILDREN_COUNT_NOTXMLA = "HIERARCHY_CHILDREN_COUNT_NOTXMLA",
            HIERARCHY_DESCRIPTION = "DESCRIPTION",
            HIERARCHY_ORIGIN = "HIERARCHY_ORIGIN",
            HIERARCHY_TYPE = "HIERARCHY_TYPE",
            IMAGE_INDEX = "IMAGE_INDEX",
            KPI_CAPTION = "KPI_CAPTION",
            KPI_DESCRIPTION = "KPI_DESCRIPTION",
            KPI_DISPLAY_FOLDER = "KPI_DISPLAY_FOLDER",
            KPI_GOAL = "KPI_GOAL",
            KPI_NAME = "KPI_NAME",
            KPI_PARENT_KPI_NAME = "KPI_PARENT_KPI_NAME",
            KPI_STATUS = "KPI_STATUS",
            KPI_STATUS_GRAPHIC = "KPI_STATUS_GRAPHIC",
            KPI_TREND = "KPI_TREND",
            KPI_TREND_GRAPHIC = "KPI_TREND_GRAPHIC",
            KPI_VALUE = "KPI_VALUE",
            LAST_DATA_UPDATE = "LAST_DATA_UPDATE",
            LEVEL_CAPTION = "LEVEL_CAPTION",
            LEVEL_CARDINALITY = "LEVEL_CARDINALITY",
            LEVEL_NUMBER = "LEVEL_NUMBER",       
            LEVEL_SHOW_HIDDEN = "LEVEL_VISIBILITY",
            LEVEL_UNIQUE_NAME = "LEVEL_UNIQUE_NAME",
            MEASURE_AGGREGATOR = "MEASURE_AGGREGATOR",
            MEASURE_CAPTION = "MEASURE_CAPTION",
            MEASURE_DESCRIPTION = "DESCRIPTION",
            MEASURE_FORMAT = "DEFAULT_FORMAT_STRING",
            MEASURE_DISPLAY_FOLDER = "MEASURE_DISPLAY_FOLDER",
            MEASURE_IS_WRITE_ENABLED = "MEASURE_IS_WRITE_ENABLED",
            MEASURE_GRAPHIC = "MEASURE_GRAPHIC",
            MEASURE_MEASUREGROUP = "MEASUREGROUP_NAME", 
            MEASURE_VALUE_TYPE = "DATA_TYPE", 
            MEASURE_UNIQUE_NAME = "MEASURE_UNIQUE_NAME", 
            MEASUREGROUP_CAPTION = "MEASUREGROUP_CAPTION", 
            MEASUREGROUP_DESCRIPTION = "DESCRIPTION",
            MEASUREGROUP_IS_WRITE_ENABLED = "IS_WRITE_ENABLED",
            MEASUREGROUP_NAME = "MEASUREGROUP_NAME",
            MEMBER_CAPTION = "MEMBER_CAPTION",
            MEMBER_TYPE = "MEMBER_TYPE",
            MEMBER_UNIQUE_NAME = "MEMBER_UNIQUE_NAME",
            TREE_OP = "TREE_OP",
            MDSCHEMA_ACTIONS = "MDSCHEMA_ACTIONS",
            MDSCHEMA_CUBES = "MDSCHEMA_CUBES",
            MDSCHEMA_DIMENSIONS = "MDSCHEMA_DIMENSIONS",
            MDSCHEMA_HIERARCHIES = "MDSCHEMA_HIERARCHIES",
            MDSCHEMA_MEASURES = "MDSCHEMA_MEASURES",
            MDSCHEMA_MEASUREGROUPS = "MDSCHEMA_MEASUREGROUPS",
            MDSCHEMA_MEMBERS = "MDSCHEMA_MEMBERS",
            MDSCHEMA_KPIS = "MDSCHEMA_KPIS",
            MDSCHEMA_LEVELS = "MDSCHEMA_LEVELS",
            MDSCHEMA_PROPERTIES = "MDSCHEMA_PROPERTIES",
            MDSCHEMA_SETS = "MDSCHEMA_SETS",
            PROPERTY_CAPTION = "PROPERTY_CAPTION",
            PROPERTY_NAME = "PROPERTY_NAME",
            PROPERTY_TYPE = "PROPERTY_TYPE",
            PROPERTY_VALUE_TYPE = "DATA_TYPE", 
            SET_CAPTION = "SET_CAPTION",
            SET_DESCRIPTION = "DESCRIPTION", 
            SET_DIMENSIONS = "DIMENSIONS",
            SET_DISPLAY_FOLDER = "SET_DISPLAY_FOLDER",
            SET_EXPRESSION = "EXPRESSION",
            SET_NAME = "SET_NAME",
            SET_SCOPE = "SCOPE";

        /// <summary>
        /// Negative codes paired by name with ERROR_INFINITY_DESCRIPTION and ERROR_NAN_DESCRIPTION
        /// below.
        /// </summary>
        public const int
            ERROR_INFINITY_CODE = -1,
            ERROR_NAN_CODE = -2;

        /// <summary>
        /// DYNAMIC_SET_FORMAT is a string.Format pattern, so the set name "Top" becomes
        /// "&lt;&lt;SET.Top&gt;&gt;". HIERARCHY_PREFIX is the opening of the token that
        /// DYNAMIC_HIERARCHY_GET builds. The HIERARCHY_* and SET_* position names hold identical
        /// strings.
        /// </summary>
        public const string
            ERROR_INFINITY_DESCRIPTION = "Infinity",
            ERROR_NAN_DESCRIPTION = "Not a Number",
            CALCULATED_SETS_FOLDER = "CalculatedSets",
            CALCULATION_FOLDER = "Calculations",
            DYNAMIC_SET_FORMAT = "<<SET.{0}>>",
            HIERARCHY_FIRST_ON_COLUMNS = "FirstOnColumns",
            HIERARCHY_FIRST_ON_ROWS = "FirstOnRows",
            HIERARCHY_LAST_ON_COLUMNS = "LastOnColumns",
            HIERARCHY_LAST_ON_ROWS = "LastOnRows",
            HIERARCHY_PREFIX = "<<HIERARCHY.",
            MEASURE_FIRST = "<<MEASURE.First>>",
            MEASURE_LAST = "<<MEASURE.Last>>",
            SET_COLUMNS = "Columns",
            SET_CONTEXT = "Context",
            SET_FIRST_ON_COLUMNS = "FirstOnColumns",
            SET_FIRST_ON_ROWS = "FirstOnRows",
            SET_LAST_ON_COLUMNS = "LastOnColumns",
            SET_LAST_ON_ROWS = "LastOnRows",
            SET_ROWS = "Rows",
            KPI_FOLDER = "KPI",
            KPI_SEPARATOR = " - ",
            TOTAL_ID = "[Total]";

        public const int
            TOTAL_COLOR_DATA = -1645601,
            TOTAL_COLOR_TREE = -5264998,
            PROPERTIES_COLOR = -2302756;

        public const string
            PROPERTIES_KEY_STRING = "Key",
            PROPERTIES_KEY0_STRING = "Key0",
            PROPERTIES_SPLIT_STRING = ",",
            PROPERTIES_TREE_STRING = "[]",
            REMOTING_PORT_NAME = "OlapExecutor";

        /// <summary>
        /// A one-character string made from char code 2; it is static readonly because a const
        /// field cannot be initialized by a constructor call.
        /// </summary>
        public static readonly string CRITERIA_SLASH_REPLACEMENT = new string((char)2, 1);

        /// <summary>
        /// Type objects for the attribute and metadata base classes, held once so reflection code
        /// can compare against them without repeating typeof.
        /// </summary>
        public static readonly Type
            TYPE_OlapDataPortalAttribute = typeof(OlapDataPortalAttribute),
            TYPE_MetadataObjectAttribute = typeof(MetadataObjectAttribute),
            TYPE_MetadataObjectPropertyAttribute = typeof(MetadataObjectPropertyAttribute),
            TYPE_OlapDatabaseObjectBase = typeof(OlapDatabaseObjectBase),
            TYPE_OlapDatabaseCollectionBase = typeof(OlapDatabaseCollectionBase),
            TYPE_OlapCubeObjectBase = typeof(OlapCubeObjectBase),
            TYPE_OlapCubeCollectionBase = typeof(OlapCubeCollectionBase),
            TYPE_OlapDimensionObjectBase = typeof(OlapDimensionObjectBase),
            TYPE_OlapDimensionCollectionBase = typeof(OlapDimensionCollectionBase),
            TYPE_OlapHierarchyObjectBase = typeof(OlapHierarchyObjectBase),
            TYPE_OlapHierarchyCollectionBase = typeof(OlapHierarchyCollectionBase),
            TYPE_OlapLevelObjectBase = typeof(OlapLevelObjectBase),
            TYPE_OlapLevelCollectionBase = typeof(OlapLevelCollectionBase),
            TYPE_OlapMemberObjectBase = typeof(OlapMemberObjectBase),
            TYPE_OlapMemberCollectionBase = typeof(OlapMemberCollectionBase),
            TYPE_OlapMeasureObjectBase = typeof(OlapMeasureObjectBase),
            TYPE_OlapMeasureCollectionBase = typeof(OlapMeasureCollectionBase);

        /// <summary>
        /// IgnorePatternWhitespace makes the spaces, tabs and '#' lines in the pattern comments,
        /// and ExplicitCapture keeps only the named groups var and value. After skipping to the
        /// first '[', it reads a name=value pair, then any further pairs after ';' or ','. A value
        /// is either bracketed, taken lazily up to the next ']', or a run with no whitespace, ';'
        /// or ','. Since var and value repeat, their Captures hold the pairs in order: "Period
        /// [start=[A 1]; end=B]" gives var "start","end" and value "A 1","B". Singleline lets '.'
        /// cross newlines.
        /// </summary>
        public static readonly Regex REGEX_DATE_RANGE_DESCRIPTION = new Regex(@"^.*?			
#any symbols until first '['
(
\[
  \s*
  (?'var'[^=\s]*)
#var is anything but not '=' or 'space'
  \s* = \s*
  (
     (\[ (?'value'.*?) \])
#value is all symbols between '[]'
     |
     ( (?'value'[^\s;,]*) )
#or value is anything that is not 'space' ',' or ';'
  )
  \s*([;,]\s*(?'var'[^=\s]*)\s*=\s*((\[ (?'value'.*?) \])|((?'value'[^\s;,]*))))* 
#whole pair (copy)
.*?\]
#any symbols until ']'
)
.*$", 
          RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        /// <summary>
        /// Appends the name as a bracketed segment: parent "[Dim].[All]" and name "X" give
        /// "[Dim].[All].[X]". The name is inserted as given.
        /// </summary>
        public static string CALCULATED_MEMBER_ID_GET(string aParentID, string aName)
        {
            return string.Format("{0}.[{1}]", aParentID, aName);
        }

        /// <summary>
        /// A database id of 42 gives "CalculatedMember!42"; the distinct prefix keeps these apart
        /// from the "CalculatedSet!" ids below.
        /// </summary>
        public static string CALCULATED_MEMBER_UNIQUE_ID_GET(int aDBID)
        {
            return string.Format("CalculatedMember!{0}", aDBID);
        }

        /// <summary>
        /// A database id of 42 gives "CalculatedSet!42".
        /// </summary>
        public static string CALCULATED_SET_UNIQUE_ID_GET(int aDBID)
        {
            return string.Format("CalculatedSet!{0}", aDBID);
        }

		/// <summary>
		/// Adds only the bracket that is missing: "A" and "[A" and "A]" all become "[A]", while
		/// "[A]" is returned unchanged. A null name throws at the first StartsWith call.
		/// </summary>
		public static string CALCULATED_SET_ID_GET(string aName)
		{
			if (aName.StartsWith("[") && aName.EndsWith("]")) return aName;
			if (aName.StartsWith("[")) return string.Concat(aName, "]");
			if (aName.EndsWith("]")) return "[" + aName;
			return string.Format("[{0}]", aName);
		}

        /// <summary>
        /// Places the name under the measures dimension: "Sales" gives "[Measures].[Sales]".
        /// </summary>
        public static string CALCULATION_ID_GET(string aName)
		{
			return string.Format("[Measures].[{0}]", aName);
		}

        /// <summary>
        /// Produces HIERARCHY_PREFIX followed by the name and "&gt;&gt;", so "Time" gives
        /// "&lt;&lt;HIERARCHY.Time&gt;&gt;" and IS_CALCULATION_DYNAMIC then detects it.
        /// </summary>
        public static string DYNAMIC_HIERARCHY_GET(string aName)
		{
			return string.Format("<<HIERARCHY.{0}>>", aName);
		}

        /// <summary>
        /// True when any of the four tokens appears anywhere in the text; the "&lt;&lt;SET."
        /// literal matches the opening of DYNAMIC_SET_FORMAT. Contains is an ordinal,
        /// case-sensitive search, and a null argument throws.
        /// </summary>
        public static bool IS_CALCULATION_DYNAMIC(string aMDX)
		{
			return aMDX.Contains(@"<<SET.") ||
                aMDX.Contains(OlapFrameworkDefs.HIERARCHY_PREFIX) ||
                aMDX.Contains(OlapFrameworkDefs.MEASURE_FIRST) ||
                aMDX.Contains(OlapFrameworkDefs.MEASURE_LAST);
		}

        /// <summary>
        /// A null or empty caption returns the plain total text; otherwise the caption is placed
        /// into the resource format string, both looked up in this assembly's resources.
        /// </summary>
        public static string TOTAL_CAPTION(string aMeasureCaption)
        {
            if (string.IsNullOrEmpty(aMeasureCaption)) return ResourceUtils.StringGet("OlapFrameworkDefs_Total_Text", typeof(OlapFrameworkDefs).Assembly);
            return ResourceUtils.StringFormat(typeof(OlapFrameworkDefs).Assembly, "OlapFrameworkDefs_Total_Format", aMeasureCaption);
        }
	}
}
