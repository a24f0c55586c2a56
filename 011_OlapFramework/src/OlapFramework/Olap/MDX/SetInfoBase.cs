/*
 * Builds MDX set text for a hierarchy selection and wraps it in user-defined filters. Filters are
 * built as a tree of groups and conditions. Each condition becomes a Filter/TopCount-style call,
 * and groups and conditions are combined left to right with Intersect, Union or Except. Calculated
 * members and sets that a condition needs are collected in WithComponents, with duplicates merged.
 * Their names are made unique by a static counter shared by every instance. Subclasses supply the
 * unfiltered, unsorted and sorted set text, which the public properties compute lazily and cache
 * until Reset. Initialize must run before any filter is built, because filter and key-range code
 * reads SetName, KeyRangeInfos and FirstMeasure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework.Business.Filter;
using OlapFramework.Olap.MDX.Configuration;

namespace OlapFramework.Olap.MDX
{
	/// <summary>
	/// Base for set builders. A subclass fills SetNotSorted from SetNotSortedCalculate and returns
	/// text from the other two abstract getters; this class adds filtering, WITH-component
	/// bookkeeping and key-range helpers.
	/// </summary>
	public abstract class SetInfoBase
	{
		#region Constants
		protected const string COMMA = ",";
		protected const string ENTER = "\n";
		protected const string COMMA_ENTER = ",\n";
		protected const string TAB = "\t";
		
		protected const int SET_SELECTED = 10000000;
		protected const int NOT_TREE = 20000000;
		
		#endregion
		
		protected const ASServerVersion DEFAULT_SERVER_VERSION = ASServerVersion.as2000;
		private string mFirstMeasure;
		private Dictionary<string, KeyRangeInfo> mKeyRangeInfos;
		#region Variables
		
		private string mParentSet;
		private ASServerVersion mServerVersion;
		private string mSetName;
		private string mSetNotFiltered;
		
		private string mSetNotSorted;
		private string mSetSorted;
		private readonly NameValueCollectionEx mStripHierarchies = new NameValueCollectionEx();
		
		/// <summary>
		/// Static, so it keeps counting across all instances and every query, and it is never reset
		/// here. Names built from it stay distinct even when components of several builders end up
		/// in one WITH clause.
		/// </summary>
		private static int mWithComponentsGlobalCounter;
		#endregion
	
		#region Properties
		protected string FirstMeasure
		{
			get { return mFirstMeasure; }
		}
		
		protected Dictionary<string, KeyRangeInfo> KeyRangeInfos
		{
			get { return mKeyRangeInfos; }
		}
		
		protected string SetName
		{
			get { return mSetName; }
		}
		/// <summary>
		/// Settable so a caller can move the counter; lowering it can make new WITH names collide
		/// with ones already issued.
		/// </summary>
		protected static int WithComponentsGlobalCounter
		{
			get { return mWithComponentsGlobalCounter; }
			set { mWithComponentsGlobalCounter = value; }
		}
		#endregion
	
		protected abstract string SetNotFilteredGet(int aTabCount, bool aIsHierarchize);

		protected abstract void SetNotSortedCalculate();
		
		protected abstract string SetSortedGet();
		
		#region Consturctor

		/// <summary>
		/// WithComponents starts empty and only grows as filters are built; Reset does not clear
		/// it.
		/// </summary>
		public SetInfoBase(ASServerVersion aServerVersion)
		{
			ServerVersion = aServerVersion;
			WithComponents = new List<WithComponent>();
		}

		/// <summary>
		/// Must run before FilterBuild or SelectionKeyRangeBuild, which read these three values;
		/// the dictionary is stored by reference, not copied.
		/// </summary>
		public void Initialize(string aSetName, Dictionary<string, KeyRangeInfo> aKeyRangeInfos, string aFirstMeasure)
		{
			mSetName = aSetName;
			mKeyRangeInfos = aKeyRangeInfos;
			mFirstMeasure = aFirstMeasure;
		}
		#endregion

		/// <summary>
		/// Returns the expression that a condition compares or ranks on. For a measure condition it
		/// is a tuple of one member per hierarchy in the condition, then DefaultMember for any
		/// Generate hierarchy the condition lacks, then the measure. For a property condition it is
		/// a calculated measure holding the member property.
		/// </summary>
		private string ConditionValueNameBuild(string aHierarchyID, FilterConditionClass aCondition, int aGroupIndex, int aConditionIndex)
		{
			StringBuilder builder = new StringBuilder();
			
			switch (aCondition.ConditionType)
			{
				case FilterConditionType.fctMeasureValue:
					builder.Append("(");
					HierarchiesConfiguration hierarchies = new HierarchiesConfiguration(aCondition.HierarchiesData.FirstChild);
					foreach (HierarchyConfiguration hierarchy in hierarchies)
					{
						SetInfo setInfo = new SetInfo(hierarchy, ServerVersion);
						// The nested SetInfo gets a name built from this set's name plus the
						// group, condition and hierarchy, so each nested selection has its own
						// key.
						setInfo.Initialize(NameSetFromInternalFilterBuild(SetName, aGroupIndex, aConditionIndex, hierarchy.ID), KeyRangeInfos, FirstMeasure);
						// The counter is incremented here even when the name ends up unused, so
						// gaps in the sequence are normal.
						string name = hierarchy.ID + ".[MembersFilterWithMember_" + mWithComponentsGlobalCounter+++ "]";
						string member = null;
						switch (hierarchy.SelectionKind)
						{
							case HierarchySelectionKindEnum.skMDX:
								if (setInfo.Set != string.Empty)
								{
									string setName = hierarchy.ID + ".[MembersFilterWithSet_" + mWithComponentsGlobalCounter++ + "]";
									// setName is passed by ref: if an identical set was already
									// registered, the earlier name comes back and the aggregate
									// member below refers to that one.
									WithComponentAdd(WithComponentType.wkSet, setInfo.Set, true, ref setName);
									WithComponentAdd(WithComponentType.wkMember, MDXBuilderBase.AggregateMemberStupidBuild(setName, hierarchy.ID), false, ref name);
									member = name;
								}
								break;
							case HierarchySelectionKindEnum.skTree:
								// A single tree element can be used in the tuple as it is; only
								// two or more need an aggregate calculated member.
								if (setInfo.AggregateMemberElementsCount > 1)
								{
									WithComponentAdd(WithComponentType.wkMember, setInfo.AggregateMember, false, ref name);
									member = name;
								}
								else
									member = setInfo.AggregateMember;
								break;
							case HierarchySelectionKindEnum.skKeyRange:
								if (setInfo.Set != string.Empty)
								{
									WithComponentAdd(WithComponentType.wkMember, MDXBuilderBase.AggregateMemberPlainBuild(setInfo.Set), false, ref name);
									member = name;
								}
								break;
						}
						
						// Hierarchies whose kind produced no member, such as an empty MDX or
						// key-range set, are left out of the tuple.
						if (!string.IsNullOrEmpty(member))
						{
							builder.Append(member);
							builder.Append(COMMA);
						}
					}
					
					if (!aCondition.IsGenerate && IsGenerate)
					{
						foreach (string hierarchyID in GenerateHierarchyIDs)
						{
							if (!hierarchies.Contains(hierarchyID))
							{
								builder.Append(hierarchyID);
								builder.Append(".DefaultMember");
								builder.Append(COMMA);
							}
						}
					}
					
					// Falls back from the condition's measure to FirstMeasure and then to the cube
					// default, so the tuple always ends with a measure and a trailing comma never
					// closes it.
					builder.Append(!string.IsNullOrEmpty(aCondition.Measure) ? aCondition.Measure : (!string.IsNullOrEmpty(FirstMeasure) ? FirstMeasure : "[Measures].DefaultMember"));
					builder.Append(")");
					break;
				case FilterConditionType.fctProperty:
					// On as2000, numeric and date comparisons cast the property with CDbl or
					// CDate; on other versions the TYPED flag returns the typed value. Text
					// comparisons leave the expression unchanged.
					string property = aHierarchyID + ".CurrentMember.Properties(\"" + aCondition.Property + "\")";
					switch (aCondition.Comparison)
					{
						case FilterComparison.fcNumber:
							if (ServerVersion == ASServerVersion.as2000)
								property = "CDbl(" + property + ")";
							else
								property = aHierarchyID + ".CurrentMember.Properties(\"" + aCondition.Property + "\", TYPED)";
							break;
						case FilterComparison.fcDate:
							if (ServerVersion == ASServerVersion.as2000)
								property = "CDate(" + property + ")";
							else
								property = aHierarchyID + ".CurrentMember.Properties(\"" + aCondition.Property + "\", TYPED)";
							break;
						case FilterComparison.fcText:
							break;
					}
					
					// Brackets are stripped and dots become underscores, so hierarchy
					// [Product].[Brand], property Color and counter 5 give
					// [Measures].[Product_Brand_Property_Color_5].
					string propertyName = "[Measures].[" + aHierarchyID.Replace("]", "").Replace("[", "").Replace(".", "_") + "_Property_" + aCondition.Property + "_" + mWithComponentsGlobalCounter++ + "]";
					WithComponentAdd(WithComponentType.wkMember, property, false, ref propertyName);
					
					// On as2000, text compared with an operator is wrapped in CStr so the
					// comparison is done on strings.
					bool asString = ServerVersion == ASServerVersion.as2000 && aCondition.Comparison == FilterComparison.fcText &&
						(aCondition.Condition == FilterCondition.fcBetween || aCondition.Condition == FilterCondition.fcEqual || aCondition.Condition == FilterCondition.fcNotEqual ||
						 aCondition.Condition == FilterCondition.fcGreater || aCondition.Condition == FilterCondition.fcGreaterOrEqual ||
						 aCondition.Condition == FilterCondition.fcLess || aCondition.Condition == FilterCondition.fcLessOrEqual);
					if (asString)
						builder.Append("CStr(");
					builder.Append(propertyName);
					if (asString)
						builder.Append(")");
					break;
			}
			
			return builder.ToString();
		}
		
		/// <summary>
		/// Emits one indented clause such as {Filter(set, 100&lt;value)} or {TopCount(set, 10,
		/// value)}. The function name comes from FilterMDXFunctionGet. The set is re-indented one
		/// level deeper, and parameter 1 (and 2 for two-parameter conditions) is formatted with the
		/// invariant culture.
		/// </summary>
		private string ConditionValueBuild(string aHierarchyID, string aSet, FilterConditionClass aCondition, int aGroupIndex, int aConditionIndex, int aTabsCount)
		{
			StringBuilder builder = new StringBuilder();
			
			builder.Append(StringUtils.Duplicate(TAB, aTabsCount));
			switch (aCondition.ConditionType)
			{
				case FilterConditionType.fctMeasureValue:
				case FilterConditionType.fctProperty:
					break;
				default:
					// Condition types other than measure value and property produce only the
					// indentation, with no filter call.
					return builder.ToString();
			}
			builder.Append("{");
			builder.Append(FilterMDXFunctionGet(aCondition.Condition));
			builder.Append("(");
			builder.Append(ENTER);
			builder.Append(StringUtils.Duplicate(TAB, aTabsCount + 1));
			// Only measure conditions flagged non-empty drop empty cells before the comparison is
			// evaluated.
			if (aCondition.ConditionType == FilterConditionType.fctMeasureValue && aCondition.IsNonEmpty)
				aSet = SetBuildNonEmpty(aSet);
			builder.Append(aSet.Replace(ENTER, ENTER + StringUtils.Duplicate(TAB, aTabsCount + 1)));
			builder.Append(", ");
			builder.Append(ENTER);
			builder.Append(StringUtils.Duplicate(TAB, aTabsCount + 1));
			
			string value1 = aCondition.Parameter1.ToString(CultureInfo.InvariantCulture);
			// Text parameters are quoted only when Condition carries every bit of fcNumber. Embedded
			// quotes are doubled for the MDX string literal, so a"b becomes "a""b".
			if (aCondition.ConditionType == FilterConditionType.fctProperty && aCondition.Comparison == FilterComparison.fcText && (int)(aCondition.Condition & FilterCondition.fcNumber) == (int)FilterCondition.fcNumber)
				value1 = "\"" + value1.Replace("\"", "\"\"") + "\"";
			// Date parameters become a CDate call on the quoted text, under the same fcNumber bit
			// test as text quoting.
			if (aCondition.ConditionType == FilterConditionType.fctProperty && aCondition.Comparison == FilterComparison.fcDate && (int)(aCondition.Condition & FilterCondition.fcNumber) == (int)FilterCondition.fcNumber)
				value1 = "CDate(\"" + value1 + "\")";
			
			string value2 = null;
			if (FilterConditionClass.ConditionHasTwoParameters(aCondition.Condition))
			{
				value2 = aCondition.Parameter2.ToString(CultureInfo.InvariantCulture);
				if (aCondition.ConditionType == FilterConditionType.fctProperty && aCondition.Comparison == FilterComparison.fcText && (int)(aCondition.Condition & FilterCondition.fcNumber) == (int)FilterCondition.fcNumber)
					value2 = "\"" + value2.Replace("\"", "\"\"") + "\"";
				if (aCondition.ConditionType == FilterConditionType.fctProperty && aCondition.Comparison == FilterComparison.fcDate && (int)(aCondition.Condition & FilterCondition.fcNumber) == (int)FilterCondition.fcNumber)
					value2 = "CDate(\"" + value2 + "\")";
			}
			
			// Building the value name can register WITH components, so it runs once per condition
			// even when the condition text is discarded later.
			string valueName = ConditionValueNameBuild(aHierarchyID, aCondition, aGroupIndex, aConditionIndex);
			
			switch (aCondition.Condition)
			{
				case FilterCondition.fcTopPercent:
				case FilterCondition.fcBottomPercent:
				case FilterCondition.fcTopSum:
				case FilterCondition.fcBottomSum:
				case FilterCondition.fcTopCount:
				case FilterCondition.fcBottomCount:
					
					builder.Append(value1);
					builder.Append(", ");
					builder.Append(valueName);
					builder.Append(")");
					break;
				case FilterCondition.fcMask:
					builder.Append(MDXMaskConditionGet(value1, valueName, true));
					builder.Append(")");
					break;
				case FilterCondition.fcNotMask:
					builder.Append(MDXMaskConditionGet(value1, valueName, false));
					builder.Append(")");
					break;
				case FilterCondition.fcEqual:
					builder.Append(value1);
					builder.Append("=");
					builder.Append(valueName);
					builder.Append(")");
					break;
				case FilterCondition.fcNotEqual:
					builder.Append(value1);
					builder.Append("<>");
					builder.Append(valueName);
					builder.Append(")");
					break;
				// Parameter first and value second: fcGreater with parameter 100 gives 100<value,
				// which keeps members whose value exceeds 100. fcGreaterOrEqual follows the same
				// pattern.
				case FilterCondition.fcGreater:
					builder.Append(value1);
					builder.Append("<");
					builder.Append(valueName);
					builder.Append(")");
					break;
				case FilterCondition.fcGreaterOrEqual:
					builder.Append(value1);
					builder.Append("<=");
					builder.Append(valueName);
					builder.Append(")");
					break;
				case FilterCondition.fcLess:
					builder.Append(valueName);
					builder.Append("<");
					builder.Append(value1);
					builder.Append(")");
					break;
				case FilterCondition.fcLessOrEqual:
					builder.Append(valueName);
					builder.Append("<=");
					builder.Append(value1);
					builder.Append(")");
					break;
				// Inclusive on both ends: parameters 10 and 20 give 10<=value AND value<=20.
				case FilterCondition.fcBetween:
					builder.Append(value1);
					builder.Append("<=");
					builder.Append(valueName);
					builder.Append(" AND ");
					builder.Append(valueName);
					builder.Append("<=");
					builder.Append(value2);
					builder.Append(")");
					break;
			}
			builder.Append("}");
			
			return builder.ToString();
		}
		/// <summary>
		/// as2005 uses the NonEmpty function. Other versions emulate it with a Filter over an
		/// aliased set that keeps tuples whose current cell is not empty.
		/// </summary>
		private string SetBuildNonEmpty(string aSet)
		{
			StringBuilder builder = new StringBuilder();
			
			if (ServerVersion == ASServerVersion.as2005)
				builder.Append("NonEmpty(");
			else
			{
				builder.Append("Filter(");
				builder.Append(aSet);
				builder.Append(" AS [!SetNonEmpty!], NOT IsEmpty([!SetNonEmpty!].Current))");
				return builder.ToString();
			}
			builder.Append(aSet);
			builder.Append(")");
			
			return builder.ToString();
		}
		/// <summary>
		/// Entry point for one group; starts the recursion at the last condition so the conditions
		/// are nested from the left. An empty group yields null.
		/// </summary>
		private string GroupBuild(string aHierarchyID, string aSet, FilterJoinType aGroupConditionJoinType, FilterConditionsClass aConditions, int aGroupIndex, int aTabsCount)
		{
			return aConditions.Count > 0 ? GroupBuild(aHierarchyID, aSet, aGroupConditionJoinType, aConditions, aGroupIndex, aConditions.Count - 1, aTabsCount) : null;
		}
		/// <summary>
		/// Recursively joins conditions 0..aConditionIndex. Conditions A, B, C with fjtAnd become
		/// Intersect(Intersect(A, B), C). Inner levels are indented one tab deeper. A null or empty
		/// side is dropped, and the result is null only when both sides are empty.
		/// </summary>
		private string GroupBuild(string aHierarchyID, string aSet, FilterJoinType aGroupConditionJoinType, FilterConditionsClass aConditions, int aGroupIndex, int aConditionIndex, int aTabsCount)
		{
			if (aConditionIndex == 0)
			{
				return ConditionBuild(aHierarchyID, aSet, (FilterConditionClass)aConditions[aConditionIndex], aGroupIndex, aConditionIndex, aTabsCount);
			}
			
			string prevC = GroupBuild(aHierarchyID, aSet, aGroupConditionJoinType, aConditions, aGroupIndex, aConditionIndex - 1, aTabsCount + 1);
			string c = ConditionBuild(aHierarchyID, aSet, (FilterConditionClass)aConditions[aConditionIndex], aGroupIndex, aConditionIndex, aTabsCount + 1);
			
			if (!string.IsNullOrEmpty(prevC) && !string.IsNullOrEmpty(c))
				return VisionBuild(prevC, c, aGroupConditionJoinType, aTabsCount);
			else if (string.IsNullOrEmpty(prevC))
			{
				if (string.IsNullOrEmpty(c))
					return null;
				return c;
			}
			return prevC;
		}
		
		/// <summary>
		/// Same left-nested recursion over groups. Each group uses its own join type for its
		/// conditions, while aJoinType joins the groups with each other.
		/// </summary>
		private string FilterBuildInternal(string aHierarchyID, string aSet, FilterJoinType aJoinType, FilterGroupsClass aGroups, int aGroupIndex, int aTabsCount)
		{
			if (aGroupIndex == 0)
			{
				string firstGroup = GroupBuild(aHierarchyID, aSet, ((FilterGroupClass)aGroups[aGroupIndex]).JoinType, ((FilterGroupClass)aGroups[aGroupIndex]).Conditions, aGroupIndex, aTabsCount);
				return firstGroup;
			}
			
			string prevC = FilterBuildInternal(aHierarchyID, aSet, aJoinType, aGroups, aGroupIndex - 1, aTabsCount + 1);
			string c = GroupBuild(aHierarchyID, aSet, ((FilterGroupClass)aGroups[aGroupIndex]).JoinType, ((FilterGroupClass)aGroups[aGroupIndex]).Conditions, aGroupIndex, aTabsCount + 1);
			
			if (!string.IsNullOrEmpty(prevC) && !string.IsNullOrEmpty(c))
				return VisionBuild(prevC, c, aJoinType, aTabsCount);
			else if (string.IsNullOrEmpty(prevC))
			{
				if (string.IsNullOrEmpty(c))
					return null;
				return c;
			}
			return prevC;
		}
		/// <summary>
		/// Wraps two already indented operands in Intersect, Union or Except on separate lines. A
		/// join type outside these three emits no function name, only the bare parentheses.
		/// </summary>
		private static string VisionBuild(string aConditionLeft, string aConditionRight, FilterJoinType aJoinType, int aTabsCount)
		{
			StringBuilder builder = new StringBuilder();
			
			builder.Append(StringUtils.Duplicate(TAB, aTabsCount));
			switch (aJoinType)
			{
				case FilterJoinType.fjtAnd:
					builder.Append("Intersect(");
					break;
				case FilterJoinType.fjtOr:
					builder.Append("Union(");
					break;
				case FilterJoinType.fjtExcept:
					builder.Append("Except(");
					break;
			}
			builder.Append(ENTER);
			builder.Append(aConditionLeft);
			builder.Append(COMMA_ENTER);
			builder.Append(aConditionRight);
			builder.Append(")");
			
			return builder.ToString();
		}
		
		/**
		 * Create aggregate condition
		 */
		internal static void AggregateSetBuild(StringBuilder aSet, KeyRangeInfo aKeyRangeInfo)
		{
			aSet.Append("{");
			
			if (aKeyRangeInfo.Count == 1)
				aSet.Append(aKeyRangeInfo.BeginMember);
			else
				if (aKeyRangeInfo.Count == 2)
			{
				aSet.Append(aKeyRangeInfo.BeginMember);
				aSet.Append(" : ");
				aSet.Append(aKeyRangeInfo.EndMember);
			}
			
			aSet.Append("}");
		}

		/// <summary>
		/// Appends the cached aggregate only when a KeyRangeInfo is stored under the given name; a
		/// null dictionary or missing key returns false and leaves result untouched.
		/// </summary>
		private static bool InnerAggregateCreate(StringBuilder result, Dictionary<string, KeyRangeInfo> aKeyRangeInfos, string aKeyRangeName)
		{
			if (aKeyRangeInfos != null)
				if (aKeyRangeInfos.ContainsKey(aKeyRangeName))
				{
					AggregateSetBuild(result, aKeyRangeInfos[aKeyRangeName]);
					return true;
				}
			return false;
		}

		/// <summary>
		/// Emits Filter(level.AllMembers, key &gt;= "from" AND key &lt;= "to"), comparing the
		/// member key property as quoted text. Without the krkDaysAgo bit, From and To are used as
		/// given, and a null one drops that bound. With it, they are counts of periods before
		/// today.
		/// </summary>
		public static void SelectionKeyRangeInternalBuild(StringBuilder aMdx, string aHierarchyID, SelectionKeyRangeKindEnum aKeyRangeKind, string aLevelID, string aFrom, string aTo)
		{
			aMdx.Append("Filter(");
			aMdx.Append(aLevelID);
			aMdx.Append(".AllMembers, ");
			
			string _from = null;
			string _to = null;
			
			if ((aKeyRangeKind & SelectionKeyRangeKindEnum.krkDaysAgo) == 0)
			{
				_from = aFrom;
				_to = aTo;
			}
			else
			{
				DateTime now = DateTime.Today;
				// The low 16 bits select the key format: 1 means months (yyyyMM), 0 means days
				// (yyyyMMdd), and anything else means years (yyyy). Weeks and quarters are checked
				// separately below.
				int type = (int)aKeyRangeKind & 0xffff;
				string format = (type == 1) ? "yyyyMM" : ((type == 0) ? "yyyyMMdd" : "yyyy");
				
				if (aFrom != null)
				{
					// Relative bounds must be integer strings; int.Parse throws on anything else.
					// From "7" on a day kind gives the date seven days before today in yyyyMMdd
					// form.
					int from = int.Parse(aFrom, CultureInfo.InvariantCulture);
					if (aKeyRangeKind == SelectionKeyRangeKindEnum.krkWeeksAgo)
					{
						DateTime dt = now.AddDays(-7 * from);
						// Week keys are the four-digit year of the shifted date followed by a
						// two-digit week number.
						_from = string.Format("{0:D4}{1:D2}", dt.Year, DateTimeUtils.WeekOfYearFromDateGet(dt));
					}
					else
						if (aKeyRangeKind == SelectionKeyRangeKindEnum.krkQuartersAgo)
							_from = DateTimeUtils.YQStringFromQuarter(DateTimeUtils.TotalQuarterGet(now) - from);
						else
							_from = ((type == 1) ? now.AddMonths(-from) : ((type == 0) ? now.AddDays(-from) : now.AddYears(-from))).ToString(format, CultureInfo.InvariantCulture);
				}
				
				// In relative mode a missing To counts as 0, so the upper bound is the current
				// period and a To bound is always emitted.
				int lastInt = (aTo != null) ? int.Parse(aTo, CultureInfo.InvariantCulture) : 0;
				
				if (aKeyRangeKind == SelectionKeyRangeKindEnum.krkWeeksAgo)
				{
					DateTime dt = now.AddDays(-7 * lastInt);
					_to = string.Format("{0:D4}{1:D2}", dt.Year, DateTimeUtils.WeekOfYearFromDateGet(dt));
				}
				else
					if (aKeyRangeKind == SelectionKeyRangeKindEnum.krkQuartersAgo)
						_to = DateTimeUtils.YQStringFromQuarter(DateTimeUtils.TotalQuarterGet(now) - lastInt);
					else
						_to = ((type == 1) ? now.AddMonths(-lastInt) : ((type == 0) ? now.AddDays(-lastInt) : now.AddYears(-lastInt))).ToString(format, CultureInfo.InvariantCulture);
			}
			
			if (_from != null)
			{
				aMdx.Append(aHierarchyID);
				aMdx.Append(".CurrentMember.Properties(\"key\") >= \"");
				aMdx.Append(_from);
				aMdx.Append("\"");
			}
			if (_from != null && _to != null)
				aMdx.Append(" AND ");
			if (_to != null)
			{
				aMdx.Append(aHierarchyID);
				aMdx.Append(".CurrentMember.Properties(\"key\") <= \"");
				aMdx.Append(_to);
				aMdx.Append("\"");
			}
			
			aMdx.Append(")");
		}
		/// <summary>
		/// Skips Generate conditions unless GenerateExclude is set. On as2005 with
		/// FilterLevelAllowed and a condition level, the condition runs on that level's members
		/// that exist with the set, and the set is then reduced to members existing with the
		/// result. Property conditions limited to compatible levels first restrict the set to
		/// members on those levels.
		/// </summary>
		protected virtual string ConditionBuild(string aHierarchyID, string aSet, FilterConditionClass aCondition, int aGroupIndex, int aConditionIndex, int aTabsCount)
		{
			if (!GenerateExclude)
				if (aCondition.IsGenerate)
					return null;

			if (FilterLevelAllowed)
				if (!string.IsNullOrEmpty(aCondition.Level))
				{
					if (ServerVersion == ASServerVersion.as2005)
					{
						// The alias takes a fresh counter value so nested or repeated level
						// filters in one query do not share a set name.
						string tmpName = "[!FilterSet_" + mWithComponentsGlobalCounter++ + "!]";
						StringBuilder sb = new StringBuilder();

						sb.Append("Exists(");
						sb.Append(aSet);
						sb.Append(" as ");
						sb.Append(tmpName);
						sb.Append(", ");
						StringBuilder sb2 = new StringBuilder();
						sb2.Append("Exists(");
						sb2.Append(aCondition.Level);
						sb2.Append(".Members, ");
						sb2.Append(tmpName);
						sb2.Append(")");
						sb.Append(ConditionValueBuild(aHierarchyID, sb2.ToString(), aCondition, aGroupIndex, aConditionIndex, aTabsCount));
						sb.Append(")");
						
						return sb.ToString();
					}
				}
			if (aCondition.ConditionType == FilterConditionType.fctProperty && aCondition.PropertyCompatibleLevels.Count > 0)
			{
				StringBuilder filter = new StringBuilder("Filter(");
				filter.Append(aSet);
				filter.Append(",");
				
				int i = 0;
				// Levels are joined with OR, so a member on any listed level is kept.
				foreach (string levelName in aCondition.PropertyCompatibleLevels)
				{
					if (i > 0)
						filter.Append(" OR");
					i++;
					
					filter.Append(" (");
					filter.Append(aHierarchyID);
					filter.Append(".CurrentMember.Level IS ");
					filter.Append(levelName);
					filter.Append(")");
				}
				
				filter.Append(")");
				aSet = filter.ToString();
			}
			return ConditionValueBuild(aHierarchyID, aSet, aCondition, aGroupIndex, aConditionIndex, aTabsCount);
		}
		/// <summary>
		/// Returns true when the set text holds no comma, so it cannot be a list of several parts.
		/// </summary>
		protected static bool DistinctHierarchizeNotNeeded(string aSet)
		{
			return !aSet.Contains(COMMA);
		}
		/// <summary>
		/// Returns the set unchanged when there is no filter or no set. Otherwise it strips leading
		/// tabs and adds braces unless the text already starts with one. If every group comes out
		/// empty, the braced set is returned instead of a filter.
		/// </summary>
		protected string FilterBuild(string aHierarchyID, string aSet, FilterClass aFilter)
		{
			if (aFilter == null || string.IsNullOrEmpty(aSet))
				return aSet;
			
			while (aSet.StartsWith(TAB))
				aSet = aSet.Substring(TAB.Length);
			aSet = aSet.StartsWith("{") ? aSet : "{" + aSet + "}";
			string cond = aFilter.Groups.Count > 0 ? FilterBuildInternal(aHierarchyID, aSet, aFilter.JoinType, aFilter.Groups, aFilter.Groups.Count - 1, 0) : null;
			if (string.IsNullOrEmpty(cond))
				return aSet;
			return cond;
		}
		/// <summary>
		/// Comparison and mask conditions map to Filter, and ranking conditions map to the function
		/// of the same name. Any other value throws a coding exception.
		/// </summary>
		protected static string FilterMDXFunctionGet(FilterCondition aFunction)
		{
			switch (aFunction)
			{
				case FilterCondition.fcEqual:
				case FilterCondition.fcNotEqual:
				case FilterCondition.fcGreater:
				case FilterCondition.fcGreaterOrEqual:
				case FilterCondition.fcLess:
				case FilterCondition.fcLessOrEqual:
				case FilterCondition.fcBetween:
				case FilterCondition.fcMask:
				case FilterCondition.fcNotMask:
					return "Filter";
				case FilterCondition.fcTopCount:
					return "TopCount";
				case FilterCondition.fcBottomCount:
					return "BottomCount";
				case FilterCondition.fcTopPercent:
					return "TopPercent";
				case FilterCondition.fcBottomPercent:
					return "BottomPercent";
				case FilterCondition.fcTopSum:
					return "TopSum";
				case FilterCondition.fcBottomSum:
					return "BottomSum";
			}
			throw new ExceptionFramework("Filter " + aFunction + " is not supported.", ExceptionKind.Coding);
		}
		/// <summary>
		/// True only when the text, after removing one outer brace pair, is a single
		/// Hierarchize(...) call whose last parenthesis closes it. Hierarchize(A) + Hierarchize(B)
		/// fails because the depth drops below zero after A.
		/// </summary>
		protected static bool IsHierarchizedSet(string aSet)
		{
			if (aSet.StartsWith("{") && aSet.EndsWith("}"))
				aSet = aSet.Substring(1, aSet.Length - 2);
			
			if (aSet.StartsWith("Hierarchize(") && aSet.EndsWith(")"))
			{
				int value = 0;
				for (int i = "Hierarchize(".Length; i < aSet.Length - 1; ++i)
					if (aSet[i] == '(')
						value ++;
					else
						if (aSet[i] == ')')
						if (--value < 0)
						return false;
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// Case-insensitive match built from LCase on the value and a lower-cased mask. Only a
		/// leading or trailing asterisk counts as a wildcard. Mask abc* with aLike gives
		/// Left(LCase(v), 3) = "abc", and *abc* gives Instr(...) &lt;&gt; 0. aLike false negates
		/// each comparison.
		/// </summary>
		protected string MDXMaskConditionGet(string aMask, string aValue, bool aLike)
		{
			aValue = "LCase(" + aValue + ")";
			bool begin = aMask.StartsWith("*");
			if (begin)
				aMask = aMask.Substring(1);
			bool end = aMask.EndsWith("*");
			if (end)
				aMask = aMask.Substring(0, aMask.Length - 1);
			// The length is taken before quotes are doubled, so it counts the mask's own
			// characters.
			int len = aMask.Length;
			aMask = "\"" + aMask.ToLower().Replace("\"", "\"\"") + "\"";
			
			if (begin && end)
				return "Instr(" + aValue + ", " + aMask + ")" + (aLike ? " <> " : " = ") + "0";
			else
				if (begin)
					return "Right(" + aValue + ", " + len + ")" + (aLike ? " = " : " <> ") + aMask;
			else
				if (end)
					return "Left(" + aValue + ", " + len + ")" + (aLike ? " = " : " <> ") + aMask;
			else
				return aValue + (aLike ? " = " : " <> ") + aMask;
		}
		/// <summary>
		/// Caches each stripped name per hierarchy ID. [Product].[Brand Name] becomes
		/// Product_Brand_Name.
		/// </summary>
		protected string NameHierarchyStrippedGet(string aHierarchyID)
		{
			object res;
			mStripHierarchies.Find(aHierarchyID, out res);
			if (res == null)
			{
				res = aHierarchyID.Replace("].[", "_").Replace("[", string.Empty).Replace("]", string.Empty).Replace(" ", "_");
				mStripHierarchies.Add(aHierarchyID, res);
			}
			return (string)res;
		}
		/// <summary>
		/// Prefix S, group 1, condition 2 and [Time].[Year] give
		/// S_GROUP_1_CONDITION_2_HIERARCHY_Time_Year.
		/// </summary>
		protected string NameSetFromInternalFilterBuild(string aParentPrefix, int aGroupIndex, int aConditionIndex, string aHierarchyID)
		{
			StringBuilder result = new StringBuilder();
			result.Append(aParentPrefix);
			
			result.Append("_GROUP_");
			result.Append(aGroupIndex);
			result.Append("_CONDITION_");
			result.Append(aConditionIndex);
			result.Append("_HIERARCHY_");
			result.Append(NameHierarchyStrippedGet(aHierarchyID));
			
			return result.ToString();
		}
		/// <summary>
		/// Default parent set is empty; subclasses override it. The ParentSet property caches the
		/// result.
		/// </summary>
		protected virtual string ParentSetGet()
		{
			return string.Empty;
		}
		protected virtual string SelectionKeyRangeBuild(string aHierarchyID, SelectionKeyRangeConfiguration aKeyRangeConfig, bool aUseTabs)
		{
			return SelectionKeyRangeBuild(aHierarchyID, aKeyRangeConfig, KeyRangeInfos, SetName, aUseTabs);
		}
		/// <summary>
		/// Deduplicates by type and value: when an identical component already exists,
		/// componentName is replaced with the stored name and nothing is added. Callers must use
		/// the name after the call. Names are not checked, so a repeated name with a different
		/// value is added again.
		/// </summary>
		protected void WithComponentAdd(WithComponentType aComponentType, string componentValue, bool aVisible, ref string componentName)
		{
			foreach (WithComponent i in WithComponents)
			{
				if (i.Value == componentValue && aComponentType == i.ComponentType)
				{
					componentName = i.Name;
					return;
				}
			}
			WithComponents.Add(new WithComponent(aComponentType, componentName, componentValue, aVisible));
		}
		#region Properties menegers

		/// <summary>
		/// Clears only the cached set texts so they are rebuilt on next access. WithComponents, the
		/// initialization data and the counter are kept.
		/// </summary>
		public virtual void Reset()
		{
			mParentSet = null;
			mSetNotFiltered = null;
			mSetNotSorted = null;
			mSetSorted = null;
		}
		
		/// <summary>
		/// Uses the stored aggregate when KeyRangeInfos has an entry under aSetName; otherwise it
		/// builds the key Filter from the configuration. aUseTabs prefixes one tab in both cases.
		/// </summary>
		public static string SelectionKeyRangeBuild(string aHierarchyID, SelectionKeyRangeConfiguration aKeyRangeConfig, Dictionary<string, KeyRangeInfo> aKeyRangeInfos, string aSetName, bool aUseTabs)
		{
			StringBuilder result = new StringBuilder();
			if (aUseTabs)
				result.Append(TAB);
			if (InnerAggregateCreate(result, aKeyRangeInfos, aSetName))
				return result.ToString();
			SelectionKeyRangeInternalBuild(result, aHierarchyID, aKeyRangeConfig.KeyRangeKind, aKeyRangeConfig.LevelID, aKeyRangeConfig.From, aKeyRangeConfig.To);
			
			return result.ToString();
		}
		/// <summary>
		/// Query that returns the first and last member of the key-range set on columns with empty
		/// rows. It passes no KeyRangeInfos, so the Filter is always built from the configuration.
		/// </summary>
		public static string KeyRangePrepareMDXGet(string aCubeName, string aHierarchyID, SelectionKeyRangeConfiguration aKeyRangeConfiguration)
		{
			StringBuilder result = new StringBuilder();
			result.Append("WITH");
			result.Append("\n");
			result.Append("SET THE_SET AS '");
			result.Append(SelectionKeyRangeBuild(aHierarchyID, aKeyRangeConfiguration, null, null, false));
			result.Append("'");
			result.Append("\n");
			result.Append("SELECT");
			result.Append("\n");
			result.Append("{Head(THE_SET, 1), Tail(THE_SET, 1)} ON COLUMNS,");
			result.Append("\n");
			result.Append("{} ON ROWS");
			result.Append("\n");
			result.Append("FROM ");
			result.Append(aCubeName);
			
			return result.ToString();
		}
		/// <summary>
		/// Same query as the overload above, but takes the key-range fields directly.
		/// </summary>
		public static string KeyRangePrepareMDXGet(string aCubeName, string aHierarchyID, SelectionKeyRangeKindEnum aKeyRangeKind, string aLevelID, string aFrom, string aTo)
		{
			StringBuilder result = new StringBuilder();
			result.Append("WITH");
			result.Append("\n");
			result.Append("SET THE_SET AS '");
			SelectionKeyRangeInternalBuild(result, aHierarchyID, aKeyRangeKind, aLevelID, aFrom, aTo);
			result.Append("'");
			result.Append("\n");
			result.Append("SELECT");
			result.Append("\n");
			result.Append("{Head(THE_SET, 1), Tail(THE_SET, 1)} ON COLUMNS,");
			result.Append("\n");
			result.Append("{} ON ROWS");
			result.Append("\n");
			result.Append("FROM ");
			result.Append(aCubeName);
			
			return result.ToString();
		}
		/// <summary>
		/// On as2005 an (All) level is expanded to the distinct union of its AllMembers and
		/// Members; any other level or version uses AllMembers alone.
		/// </summary>
		public static string LevelIDPrepare(string aHierarchyID, string aLevelID, ASServerVersion aServerVersion)
		{
			if (aLevelID.EndsWith("[(All)]"))
				if (aServerVersion == ASServerVersion.as2005)
					return string.Format("Distinct({{{0}.AllMembers, {0}.Members}})", aLevelID);
			return aLevelID + ".AllMembers";
		}
		public bool FilterLevelAllowed { get; set; }
		public bool GenerateAllowed { get; set; }
		public bool GenerateExclude { get; set; }
		public List<string> GenerateHierarchyIDs { get; set; }
		public bool IsCalculatedSet { get; set; }
		public virtual bool IsGenerate
		{
			get { return false; }
		}
		
		public string ParentSet
		{
			get
			{
				if (mParentSet == null)
					mParentSet = ParentSetGet();
				return mParentSet;
			}
		}
		
		public ASServerVersion ServerVersion
		{
			get { return mServerVersion; }
			protected set { mServerVersion = value; }
		}
		
		public string SetNotFiltered
		{
			get
			{
				if (mSetNotFiltered == null)
					mSetNotFiltered = SetNotFilteredGet(-1, false);
				return mSetNotFiltered;
			}
		}
		
		/// <summary>
		/// SetNotSortedCalculate must store its result through the protected setter; if it does
		/// not, the getter returns null and recalculates on every read.
		/// </summary>
		public string SetNotSorted
		{
			get
			{
				if (mSetNotSorted == null)
					SetNotSortedCalculate();
				return mSetNotSorted;
			}
			protected set { mSetNotSorted = value; }
		}
		
		public string SetSorted
		{
			get
			{
				if (mSetSorted == null) mSetSorted = SetSortedGet();
				return mSetSorted;
			}
		}
		
		public List<WithComponent> WithComponents { get; private set; }
	#endregion
	}
}
