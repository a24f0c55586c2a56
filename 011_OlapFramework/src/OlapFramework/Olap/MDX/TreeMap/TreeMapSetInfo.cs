/*
 * Builds MDX set and member expressions for one tree map hierarchy from its configuration. The
 * configuration holds a selection tree of elements and level chains, raw MDX text, or a key range.
 * Public properties and methods compute their strings lazily on first read and keep them in
 * private fields until Reset clears them, so a changed configuration needs a Reset before it
 * shows. Tree-walking helpers recurse over element lists, child elements and ChildSet level
 * chains, appending member IDs, Descendants calls or level references. Filtering and sorting hooks
 * from SetInfoBase are overridden, and FilterGet temporarily makes conditions wrap in a
 * caller-supplied format.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using FrameworkBase.Utils;
using OlapFramework.Olap.MDX.TreeMap.Configuration;
using OlapFramework.Business.Filter;
using OlapFramework.Olap.MDX.Configuration;


namespace OlapFramework.Olap.MDX.TreeMap
{
	public class TreeMapSetInfo : SetInfoBase
	{
		#region Fields
		/// <summary>
		/// Cached results of AggregateMemberGet; null means not yet computed, while an empty string
		/// is a computed result for an empty selection.
		/// </summary>
		private string aggregateMember;
		private string aggregateSet;
		private string generateFilterFormat;
		/// <summary>
		/// True only while FilterGet runs; together with IsGenerate it makes ConditionBuild wrap
		/// conditions with generateFilterFormat.
		/// </summary>
		private bool genereteAllowedForcePostponed;
		private TreeMapHierarchyConfiguration hierarchyConfiguration;

		/// <summary>
		/// Levels equal to this ID are skipped when the ArrayList overloads of ChildrenCountsGet
		/// collect entries; with the empty default, only a level whose ID is empty is skipped.
		/// </summary>
		private string InternalLeafLevelID;

		/// <summary>
		/// -1 marks "not computed"; AggregateMemberGet resets it to 0 and uses it as a running item
		/// counter, or stores SET_SELECTED when whole levels or a filter are involved.
		/// </summary>
		private int aggregateMemberElementsCount = -1;
		private string childrenCountsSet;
		/// <summary>
		/// -1 marks "not computed"; MembersCountGet fills it together with theOnlyMember.
		/// </summary>
		private int membersAmount = -1;
		private string theOnlyMember;
		/// <summary>
		/// set holds the untabbed result of SetGet and tabbedSet the tabbed one; neither is keyed
		/// by tab count, so the first tabbed call fixes tabbedSet until Reset.
		/// </summary>
		private string set;
		private string sliceSet;
		private string tabbedSet;
		private string tabbedSetNotFiltered;
		#endregion

		#region Constructors
		/// <summary>
		/// Uses an empty leaf level ID and the as2000 server version.
		/// </summary>
		public TreeMapSetInfo(TreeMapHierarchyConfiguration aHierarchyConfig)
			: this(aHierarchyConfig, String.Empty, ASServerVersion.as2000)
		{
		}

		public TreeMapSetInfo(TreeMapHierarchyConfiguration aHierarchyConfig ,  ASServerVersion aServerVersion )
			:this(aHierarchyConfig , String.Empty , aServerVersion )
		{
		}

		public TreeMapSetInfo(TreeMapHierarchyConfiguration aHierarchyConfig, String aLeafLevelID, ASServerVersion aServerVersion )
			:base(aServerVersion)
		{
			hierarchyConfiguration = aHierarchyConfig;
			InternalLeafLevelID = aLeafLevelID;
		}

		#endregion
		#region Private Methods

		///<summary>
		/// Формирует дочерние множества для выделенного элемента
		/// </summary>
		/// <param name="aSBList">Список</param>
		/// <param name="aElementConfig">Конфигурация элемента</param>
		private void SetAggregateMemberElementsGet(StringBuilder aSBList, TreeMapSelectionTreeElementConfiguration aElementConfig)
		{
			// Appends one element's selection to aSBList. An element with no selection of its own
			// and no selected level below only passes the call on to its child elements. When the
			// element is selected or the hierarchy has no filter, its MemberID is written;
			// otherwise each selected level in its ChildSet chain writes "Descendants(member,
			// level)". The post-increment on aggregateMemberElementsCount puts ", " before every
			// item but the first and leaves the count equal to the items written.
			if (!ChildrenExist(aElementConfig))
			{
				if (aElementConfig.ChildrenElements != null)
					foreach (TreeMapSelectionTreeElementConfiguration chieldElement in aElementConfig.ChildrenElements)
						SetAggregateMemberElementsGet(aSBList, chieldElement);
				return;
			}

			if (aElementConfig.Selected || hierarchyConfiguration.Filter == null)
			{
				if (aggregateMemberElementsCount++ > 0) aSBList.Append(", ");
				aSBList.Append(aElementConfig.MemberID);
				return;
			}

			for (TreeMapSelectionTreeSetConfiguration chieldSet = aElementConfig.ChildSet; chieldSet != null; chieldSet = chieldSet.ChildSet)
			{
				if (chieldSet.Selected)
				{
					if (aggregateMemberElementsCount++ > 0) aSBList.Append(", ");
					aSBList.Append("Descendants(" + aElementConfig.MemberID + ", " + chieldSet.LevelId + ")");
				}
			}
		}

		/// <summary>
		/// True when the element itself or any level in its ChildSet chain is selected; child
		/// elements in ChildrenElements are not examined.
		/// </summary>
		private static Boolean ChildrenExist(TreeMapSelectionTreeElementConfiguration aElementConfig)
		{
			if (aElementConfig.Selected) return true;

			for (TreeMapSelectionTreeSetConfiguration chieldSet = aElementConfig.ChildSet; chieldSet != null; chieldSet = chieldSet.ChildSet)
				if (chieldSet.Selected) return true;
			return false;
		}


		/// <summary>
		/// Получить агрегаты выделенных элементов
		/// </summary>
		private void AggregateMemberGet()
		{
			// With a filter, the aggregate is built from FilterBuild over SetNotFiltered instead
			// of from the tree, and the count becomes SET_SELECTED. Braces are added only when the
			// filtered result does not already start with one.
			if (hierarchyConfiguration.Filter != null)
			{
				aggregateMemberElementsCount = SET_SELECTED;
				String aggMbr = FilterBuild(hierarchyConfiguration.ID, SetNotFiltered, hierarchyConfiguration.Filter);
				aggregateSet = aggMbr.StartsWith("{") ? aggMbr : "{" + aggMbr + "}";
				aggregateMember = "AGGREGATE(" + aggregateSet + ")";
				return;
			}

			aggregateMemberElementsCount = 0;
			// An element list, when present, takes priority over a plain level chain.
			TreeMapSelectionTreeConfiguration setConfig = hierarchyConfiguration.SelectionTree;
			StringBuilder sbList = new StringBuilder();
			if (setConfig.ElementConfigurationList != null)
			{
				foreach (TreeMapSelectionTreeElementConfiguration elementConfig in setConfig.ElementConfigurationList)
					SetAggregateMemberElementsGet(sbList, elementConfig);
			}
			else if (setConfig.SetConfiguration != null)
			{
				bool hasSelectedElements =false;
				for (TreeMapSelectionTreeSetConfiguration chelement = setConfig.SetConfiguration; chelement != null; chelement = chelement.ChildSet)
					if (chelement.Selected){
						hasSelectedElements = true;
						break;
					}
				// When any level of the chain is selected, the first level of the chain is written
				// with .AllMembers, whichever level is the selected one, and the count becomes
				// SET_SELECTED.
				if (hasSelectedElements)
				{
					if (hierarchyConfiguration.Filter == null)
						sbList.Append(setConfig.SetConfiguration.LevelId + ".AllMembers");
					else
					{
						for (TreeMapSelectionTreeSetConfiguration chelement = setConfig.SetConfiguration; chelement != null; chelement = chelement.ChildSet)
						{
							if (chelement.Selected)
							{
								if (aggregateMemberElementsCount++ > 0) sbList.Append(", ");
								sbList.Append(chelement.LevelId + ".AllMembers");
							}
						}
					}
					aggregateMemberElementsCount = SET_SELECTED;
				}
			}



			// The count picks the output form. Example: one element [A].[x], no filter, not IsSet,
			// gives both fields "[A].[x]"; two elements give aggregateSet "{[A].[x], [A].[y]}" and
			// aggregateMember "AGGREGATE({[A].[x], [A].[y]})". No items gives empty strings, which
			// then stay cached.
			if (aggregateMemberElementsCount == 0)
			{
				aggregateMember = aggregateSet = String.Empty;
			}
			else if (aggregateMemberElementsCount == 1 && !hierarchyConfiguration.IsSet && hierarchyConfiguration.Filter == null)
			{
				aggregateMember = aggregateSet = sbList.ToString();
			}
			else
			{
				aggregateSet = "{" + sbList.ToString() + "}";
				aggregateMember = "AGGREGATE(" + aggregateSet + ")";
			}
		}

		
		private void ChildrenCountsSetGet()
		{
			// Cached; later reads of ChildrenCountsSet reuse it until Reset sets the field back to
			// null.
			if (childrenCountsSet != null) return;

			ArrayList lChildren = new ArrayList();
			TreeMapSelectionTreeConfiguration setConfig = hierarchyConfiguration.SelectionTree;

			if (setConfig.ElementConfigurationList != null)
			{
				ChildrenCountsGet(lChildren, setConfig.ElementConfigurationList, InternalLeafLevelID);
			}
			else if (setConfig.SetConfiguration != null)
			{
				ChildrenCountsGet(lChildren, null, setConfig.SetConfiguration, InternalLeafLevelID);
			}
			// Entries are joined with commas. More than one entry, or a hierarchy marked IsSet,
			// gives "{Distinct({a,b})}" so overlapping entries are not repeated; a single entry
			// gives "{a}"; none gives an empty string.
			childrenCountsSet = lChildren.Count > 0
										? (lChildren.Count > 1 || hierarchyConfiguration.IsSet)
											? "{Distinct({" + String.Join(",", ((string[])lChildren.ToArray(typeof(string)))) + "})}"
												: "{" + String.Join(",", ((string[])lChildren.ToArray(typeof(string)))) + "}"
														: String.Empty;
		}

		private void ChildrenCountsGet(ArrayList aLChildren, TreeMapSelectionTreeElementConfigurationList aElementConfigList, String aInternalLeafLevelID)
		{
			// Depth-first walk. An element with child elements acts only as a container and is not
			// added, even when selected. A leaf element is added when selected and not on the leaf
			// level, and its ChildSet chain is then walked with it as the parent member.
			foreach (TreeMapSelectionTreeElementConfiguration tmstec in aElementConfigList)
			{
				if (tmstec.ChildrenElements != null)
				{
					ChildrenCountsGet(aLChildren, tmstec.ChildrenElements, aInternalLeafLevelID);
				}
				else
				{
					if (tmstec.Selected)
					{
						if (tmstec.LevelID != aInternalLeafLevelID)
							aLChildren.Add(tmstec.MemberID);
					}
					if (tmstec.ChildSet != null)
					{
						ChildrenCountsGet(aLChildren, tmstec.MemberID, tmstec.ChildSet, aInternalLeafLevelID);
					}
				}
			}
		}

		private void ChildrenCountsGet(ArrayList aLChildren, String aParentMember, TreeMapSelectionTreeSetConfiguration aSetConfig, String aInternalLeafLevelID)
		{
			// Each selected level other than the leaf level adds one entry: under a parent member,
			// AddCalculatedMembers(Descendants(parent, level)); at the top of the tree, the level
			// reference from LevelIDPrepare for this hierarchy and server version. The next level
			// down is handled afterwards, so entries come out top level first.
			if (aSetConfig.Selected && aSetConfig.LevelId != aInternalLeafLevelID)
			{
				aLChildren.Add(aParentMember != null
					? "AddCalculatedMembers(Descendants(" + aParentMember + ", " + aSetConfig.LevelId + "))"
					: SetInfoBase.LevelIDPrepare(hierarchyConfiguration.ID, aSetConfig.LevelId, ServerVersion));
			}
			if (aSetConfig.ChildSet != null)
			{
				ChildrenCountsGet(aLChildren, aParentMember, aSetConfig.ChildSet, aInternalLeafLevelID);
			}
		}

		private String GenerateFilterApply(String aSet)
		{
			// generateFilterFormat is expected to hold a {0} placeholder for the set; it is
			// assigned only inside FilterGet.
			return String.Format(generateFilterFormat, aSet);
		}

		#region Slice Set Get

		/// <summary>
		/// These overloads collect the parents of selected items for ParentSetGet. Elements are
		/// visited from last to first, and each entry is added after its own descendants, so the
		/// list comes out reversed and ParentSetGet reads it backwards. The recursive call comes
		/// before the OR, so every element is visited.
		/// </summary>
		private static void ChildrenCountsGet(List<String> aLChildren, TreeMapSelectionTreeElementConfigurationList aElementConfigList, out Boolean aHasSelected)
		{
			Boolean rVal = false;

			for (int i = aElementConfigList.Count - 1; i >= 0; i--)
			{
				Boolean lHasSelected;
				ChildrenCountsGet(aLChildren, aElementConfigList[i], out lHasSelected);
				rVal = rVal || lHasSelected;
			}
			aHasSelected = rVal;
		}

		/// <summary>
		/// An element is added only when something below it is selected; its own Selected flag only
		/// feeds aHasSelected for the caller.
		/// </summary>
		private static void ChildrenCountsGet(List<String> aLChildren, TreeMapSelectionTreeElementConfiguration aElementConfig, out Boolean aHasSelected)
		{
			Boolean lHasChildren = false;
			if (aElementConfig.ChildrenElements != null)
			{
				ChildrenCountsGet(aLChildren, aElementConfig.ChildrenElements, out lHasChildren);
			}
			else
			{
				if (aElementConfig.ChildSet != null)
				{
					ChildrenCountsGet(aLChildren, aElementConfig.MemberID, aElementConfig.ChildSet, out lHasChildren);
				}
			}
			if (lHasChildren) aLChildren.Add(aElementConfig.MemberID);
			aHasSelected = aElementConfig.Selected || lHasChildren;
		}

		/// <summary>
		/// Recurses to the deepest level first. A level adds an entry only when a deeper level is
		/// selected, as Descendants(parent, level) or, at the top, level.Members. Example: element
		/// A with level L1 unselected and then L2 selected: L2 adds nothing, L1 adds
		/// "Descendants(A, L1)", A is added next, and ParentSetGet outputs "{A,Descendants(A,
		/// L1)}".
		/// </summary>
		private static void ChildrenCountsGet(List<String> aLChildren, String aParentMember, TreeMapSelectionTreeSetConfiguration aSetConfig, out Boolean aHasSelected)
		{
			Boolean lHasChildren = false;
			if (aSetConfig.ChildSet != null)
			{
				ChildrenCountsGet(aLChildren, aParentMember, aSetConfig.ChildSet, out lHasChildren);
			}

			if (lHasChildren)
			{
				if (aParentMember != null)
				{
					aLChildren.Add("Descendants(" + aParentMember + ", " + aSetConfig.LevelId + ")");
				}
				else
				{
					aLChildren.Add(aSetConfig.LevelId + ".Members");
				}
			}

			aHasSelected = aSetConfig.Selected || lHasChildren;

		}

		/// <summary>
		/// Returns the raw MDX text, indenting the first line and every line after a "\n" by
		/// aTabCount tabs; a count of zero or less leaves the text as it is.
		/// </summary>
		private static string SliceMemberGet(TreeMapSelectionMDXConfiguration aSelectionMDX, int aTabCount)
		{
			if (aSelectionMDX.MDXSet == null) return String.Empty;

			string s = aSelectionMDX.MDXSet;

			if (aTabCount > 0)
				return StringUtils.StringRepeat("\t", aTabCount) + s.Replace("\n", "\n" + StringUtils.StringRepeat("\t", aTabCount));

			return s;
		}

		private string SliceTreeGet(TreeMapSelectionTreeConfiguration aSelectionTree, int aTabCount)
		{
			// An element list wins over a level chain; with neither, the result is empty.
			if (aSelectionTree.ElementConfigurationList != null)
			{
				return SliceChildrenGetInner(aSelectionTree.ElementConfigurationList, aTabCount);
			}

			if (aSelectionTree.SetConfiguration != null)
			{
				return SetGetInner(aSelectionTree.SetConfiguration, null, aTabCount);
			}
			return string.Empty;
		}

		private string SliceChildrenGetInner(TreeMapSelectionTreeElementConfigurationList aElementConfigList, int aTabCount)
		{
			int count = 0;
			StringBuilder sb = new StringBuilder();
			// Pieces are joined with COMMA_ENTER; elements with no selection return empty strings
			// and leave no empty slot between commas.
			foreach (TreeMapSelectionTreeElementConfiguration tmstec in aElementConfigList)
			{
				string s = SliceTreeGetInner(tmstec, aTabCount);
				if (s != string.Empty)
				{
					if (count++ > 0)
					{
						sb.Append(COMMA_ENTER);
					}
					sb.Append(s);
				}
			}
			return sb.ToString();
		}

		private string SetGetInner(TreeMapSelectionTreeSetConfiguration aSetConfig, string aParentMember, int aTabCount)
		{
			StringBuilder sb = new StringBuilder();

			// The first pass counts selected levels. With more than one, the list is wrapped in
			// "Hierarchize({ ... })" on separate lines so members of different levels come out in
			// hierarchy order, and items inside get one extra tab when indentation is on.
			int colCount = 0;
			TreeMapSelectionTreeSetConfiguration sc = aSetConfig;
			while (sc != null)
			{
				if (sc.Selected)
				{
					colCount++;
				}
				sc = sc.ChildSet;
			}
			if (colCount > 1)
			{
				if (aTabCount > 0)
				{
					sb.Append(StringUtils.StringRepeat("\t", aTabCount));
				}
				sb.Append("Hierarchize({");
				sb.Append("\n");
			}

			//построение списка выбранных уровней
			int count = 0;
			sc = aSetConfig;
			while (sc != null)
			{
				if (sc.Selected)
				{
					if (count++ > 0)
					{
						sb.Append(COMMA_ENTER);
					}

					if (aTabCount > 0)
					{
						sb.Append(StringUtils.StringRepeat("\t", aTabCount));
					}
					if (colCount > 1 && aTabCount > 0)
					{
						sb.Append("\t");
					}

					// Under a parent member, Descendants with SELF takes that level's members
					// below the parent, with calculated members added; at the top, the whole level
					// is referenced.
					if (aParentMember != null)
					{
						sb.Append("AddCalculatedMembers(Descendants(");
						sb.Append(aParentMember);
						sb.Append(", ");
						sb.Append(sc.LevelId);
						sb.Append(", SELF))");
					}
					else
					{
						sb.Append(SetInfoBase.LevelIDPrepare(hierarchyConfiguration.ID, sc.LevelId, ServerVersion)); 
					}
				}
				sc = sc.ChildSet;
			}

			if (colCount > 1)
			{
				sb.Append("\n");
				if (aTabCount > 0)
				{
					sb.Append(StringUtils.StringRepeat("\t", aTabCount));
				}
				sb.Append("})");
			}

			// Empty when no level in the chain is selected; callers test for this to skip
			// separators.
			return sb.ToString();
		}

		private string SliceTreeGetInner(TreeMapSelectionTreeElementConfiguration aElementConfig, int aTabCount)
		{
			int count = 0;
			StringBuilder sb = new StringBuilder();
			// A selected element writes its own MemberID, and its children then get one more tab
			// so they read as nested under it. A ChildSet chain takes precedence over child
			// elements; only one of the two is walked.
			if (aElementConfig.Selected)
			{
				count++;
				if (aTabCount > 0)
				{
					sb.Append(StringUtils.StringRepeat("\t", aTabCount));
				}
				sb.Append(aElementConfig.MemberID);
			}
			if (aElementConfig.ChildSet != null)
			{
				string s = SetGetInner(aElementConfig.ChildSet, aElementConfig.MemberID, aTabCount + (aElementConfig.Selected ? 1 : 0));
				if (s != string.Empty)
				{
					if (count++ > 0)
					{
						sb.Append(COMMA_ENTER);
					}
					sb.Append(s);
				}
			}
			else if (aElementConfig.ChildrenElements != null)
			{
				string s = SliceChildrenGetInner(aElementConfig.ChildrenElements, aTabCount + (aElementConfig.Selected ? 1 : 0));
				if (s != string.Empty)
				{
					if (count++ > 0)
					{
						sb.Append(COMMA_ENTER);
					}
					sb.Append(s);
				}
			}

			return sb.ToString();
		}
		#endregion

		#region MembersCount/TheOnlyMember

		/// <summary>
		/// Получить количество выделенных элементов
		/// </summary>
		private int MembersCountGet(out String aTheOnlyMember)
		{
			aTheOnlyMember = null;
			// Returns NOT_TREE for non-tree selections, and SET_SELECTED as soon as any level of a
			// top-level chain is selected. A chain with nothing selected gives 0 without looking
			// at the element list. aTheOnlyMember is set only on the element list path.
			if (hierarchyConfiguration.SelectionKind != HierarchySelectionKindEnum.skTree)
				return NOT_TREE;

			TreeMapSelectionTreeSetConfiguration sc = hierarchyConfiguration.SelectionTree.SetConfiguration;
			if (sc != null)
			{
				while (sc != null)
				{
					if (sc.Selected) return SET_SELECTED;
					sc = sc.ChildSet;
				}
			}
			else if (hierarchyConfiguration.SelectionTree.ElementConfigurationList != null)
			{
				return MembersCountGetInner(hierarchyConfiguration.SelectionTree.ElementConfigurationList, out aTheOnlyMember);
			}
			return 0;
		}

		/// <summary>
		/// Получить количество выделенных элементов
		/// </summary>
		/// <param name="aElementConfig">Конфигурация элемента</param>
		private int MembersCountGetInner(TreeMapSelectionTreeElementConfiguration aElementConfig, out String aTheOnlyMember)
		{
			// Counts the selected members of one element and its child elements, and reports the
			// member when exactly one is found. A selected level in the element's ChildSet chain
			// makes the answer SET_SELECTED. The walk stops once the running count exceeds one, so
			// the exact count past one is not computed.
			aTheOnlyMember = null;
			int count = 0;
			if (aElementConfig.Selected)
			{
				count++;
				aTheOnlyMember = aElementConfig.MemberID;
			}
			if (aElementConfig.ChildSet != null)
			{
				int chieldSetSelectedMembers = 0;
				TreeMapSelectionTreeSetConfiguration sc = aElementConfig.ChildSet;
				while (sc != null)
				{
					if (sc.Selected)
					{
						chieldSetSelectedMembers++;
					}
					sc = sc.ChildSet;
				}
				if (chieldSetSelectedMembers > 0)
				{
					aTheOnlyMember = null;
					return SET_SELECTED;
				}
			}
			else if (aElementConfig.ChildrenElements != null)
			{
				String theOnlyMember;
				int j = MembersCountGetInner(aElementConfig.ChildrenElements, out theOnlyMember);
				count += j;
				if (count > 1)
				{
					aTheOnlyMember = null;
					return count;
				}
				if (j == 1)
				{
					aTheOnlyMember = theOnlyMember;
				}
			}
			return count;
		}


		/// <summary>
		/// Получить количество выделенных элементов
		/// </summary>
		private int MembersCountGetInner(TreeMapSelectionTreeElementConfigurationList aElementConfigList, out String aTheOnlyMember)
		{
			// Sums the element counts in order and stops early past one. Example: A selected, and
			// B unselected with one selected child C: A gives 1 with member A, B gives 1 with
			// member C, the sum reaches 2, and 2 is returned with a null member.
			aTheOnlyMember = null;
			int count = 0;

			foreach (TreeMapSelectionTreeElementConfiguration tmstec in aElementConfigList)
			{
				String theOnlyMember;
				int j = MembersCountGetInner(tmstec, out theOnlyMember);
				count += j;
				if (count > 1)
				{
					aTheOnlyMember = null;
					return count;
				}
				if (j == 1)
				{
					aTheOnlyMember = theOnlyMember;
				}
			}
			return count;
		}

		private string SectionSetGet(TreeMapSelectionTreeConfiguration aSelectionTree)
		{
			// Only the first element of the list is used because the loop returns on its first
			// pass; an empty or absent list gives an empty string.
			if (aSelectionTree.ElementConfigurationList != null)
			{
				foreach (TreeMapSelectionTreeElementConfiguration el in aSelectionTree.ElementConfigurationList)
				{
					return MDXBuilderBase.SetLevelFilter(el.MemberID, hierarchyConfiguration.ID, el.LevelID);
				}
			}
			return string.Empty;
		}

		private String SetGet(Int32 aTabCount)
		{
			// -1 means no indentation and uses the set cache; any other value uses tabbedSet, so
			// after the first tabbed call later calls get that same string until Reset.
			String selSet = aTabCount == -1 ? set : tabbedSet;
			if (selSet != null) return selSet;

			selSet = SetNotFilteredGet(aTabCount, true);
			switch (hierarchyConfiguration.SelectionKind)
			{
				case HierarchySelectionKindEnum.skTree:
					// Tree selections are filtered and then made distinct. A hierarchy marked
					// IsSet is always hierarchized too; other non-measure hierarchies are wrapped
					// only when SetInfoBase says it is needed, and sets already hierarchized get
					// only Distinct.
					selSet = FilterBuild(hierarchyConfiguration.ID, selSet, hierarchyConfiguration.Filter);
					if (!String.IsNullOrEmpty(selSet))
					{
						if (hierarchyConfiguration.IsSet)
						{
							selSet = "Distinct(Hierarchize(" + selSet + "))";
						}
						else if (hierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures && !SetInfoBase.DistinctHierarchizeNotNeeded(selSet))
						{
							selSet = SetInfoBase.IsHierarchizedSet(selSet) ? "Distinct(" + selSet + ")" : "Distinct(Hierarchize(" + selSet + "))";
						}
					}
					break;
				// Key ranges are filtered but keep their order; MDX text selections are neither
				// filtered nor wrapped.
				case HierarchySelectionKindEnum.skKeyRange:
					selSet = FilterBuild(hierarchyConfiguration.ID, selSet, hierarchyConfiguration.Filter);
					break;
			}

			// Wrappers such as Distinct leave no leading brace, so the result is braced again:
			// "Distinct(Hierarchize({..}))" becomes "{Distinct(Hierarchize({..}))}" untabbed, or a
			// braced block on its own indented lines when tabbed.
			if (!String.IsNullOrEmpty(selSet) && selSet[0] != '{')
			{
				if (aTabCount != -1)
				{
					selSet = StringUtils.StringRepeat("\t", aTabCount) + "{\n" + selSet + "\n" + StringUtils.StringRepeat("\t", aTabCount) + "}";
				}
				else
				{
					selSet = "{" + selSet + "}";
				}
			}

			if (aTabCount == -1)
				set = selSet;
			else
				tabbedSet = selSet;
			return selSet;
		}

		/// <summary>
		/// Same test as ChildrenExist: true when the element or a level in its ChildSet chain is
		/// selected.
		/// </summary>
		private static Boolean SliceChildrenExist(TreeMapSelectionTreeElementConfiguration aElementConfig)
		{
			if (aElementConfig.Selected) return true;

			for (TreeMapSelectionTreeSetConfiguration chieldSet = aElementConfig.ChildSet; chieldSet != null; chieldSet = chieldSet.ChildSet)
				if (chieldSet.Selected) return true;

			return false;
		}

		/// <summary>
		/// Получить агрегаты выделенных элементов
		/// </summary>
		private static void SliceSetElementGet(ArrayList aAggregates, TreeMapSelectionTreeElementConfiguration aElementConfig, ref Int32 aMaxItems)
		{
			// Adds the top-most elements that carry a selection of their own and stops there, so
			// their descendants are not added again. Each addition spends one unit of aMaxItems,
			// and child elements are visited only while budget is left.
			if (SliceChildrenExist(aElementConfig))
			{
				aAggregates.Add(aElementConfig.MemberID);
				aMaxItems--;
				return;
			}

			if (aElementConfig.ChildrenElements != null)
			{
				foreach (TreeMapSelectionTreeElementConfiguration tmstec in aElementConfig.ChildrenElements)
				{
					if (aMaxItems <= 0) break;
					SliceSetElementGet(aAggregates, tmstec, ref aMaxItems);
				}
			}
		}

		private void SliceSetCalculate()
		{
			// An unlimited budget, so the full list is built once and cached in sliceSet.
			int maxItems = int.MaxValue;
			if (sliceSet == null) sliceSet = SliceSetGet(ref maxItems);
		}
		#endregion
		#endregion
		#region Protected Methods

		protected override string ParentSetGet()
		{
			// Produces "{p1,p2,...}" from the parents of selected items, or an empty string when
			// nothing below any element or level is selected.
			StringBuilder sbParentSet = new StringBuilder();
			List<String> lChildren = new List<string>();
			
			TreeMapSelectionTreeConfiguration setConfig = hierarchyConfiguration.SelectionTree;

			if (setConfig.ElementConfigurationList != null)
			{
				Boolean hasSelectedChildren;
				ChildrenCountsGet(lChildren, setConfig.ElementConfigurationList, out hasSelectedChildren);
			}
			else if (setConfig.SetConfiguration != null)
			{
				Boolean hasSelectedChildren;
				ChildrenCountsGet(lChildren, null, setConfig.SetConfiguration, out hasSelectedChildren);
			}

			// The flag is true only before the first item is written, so commas go between items;
			// the list is read backwards to restore tree order with each parent before its
			// descendants.
			Boolean lNotFirst = true;
			if (lChildren.Count > 0)
			{
				sbParentSet.Append("{");
				for (int i = lChildren.Count - 1; i >= 0; i--)
				{
					if (!lNotFirst)
						sbParentSet.Append(",");

					sbParentSet.Append(lChildren[i]);
					lNotFirst = false;
				}
				sbParentSet.Append("}");
			}
			return sbParentSet.ToString();
		}


		protected override string SetNotFilteredGet(int aTabCount, bool aIsHierarchize)
		{
			// IsSet hierarchies take the level-filtered first element, whatever the selection
			// kind. Otherwise the builders get aTabCount + 1, so -1 gives unindented content and
			// any other count indents the content one tab deeper than the braces; the key range
			// builder gets true exactly when aTabCount is 0 or more.
			String selSet = null;
			if (hierarchyConfiguration.IsSet)
			{
				selSet = SectionSetGet(hierarchyConfiguration.SelectionTree);
			}
			else
				switch (hierarchyConfiguration.SelectionKind)
				{
					case HierarchySelectionKindEnum.skTree:
						selSet = SliceTreeGet(hierarchyConfiguration.SelectionTree, aTabCount + 1);
						break;
					case HierarchySelectionKindEnum.skMDX:
						selSet = SliceMemberGet(hierarchyConfiguration.SelectionMDX, aTabCount+1).Trim();
						break;
					case HierarchySelectionKindEnum.skKeyRange:
						selSet = this.SelectionKeyRangeBuild(hierarchyConfiguration.ID, hierarchyConfiguration.SelectionKeyRange, aTabCount+1>0);
						break;
				}

			// Braces are added unless the text already starts with one; when tabbed, they sit on
			// their own lines at aTabCount tabs around the content.
			if (!String.IsNullOrEmpty(selSet) && selSet[0] != '{')
			{
				if (aTabCount != -1)
				{
					selSet = StringUtils.StringRepeat("\t", aTabCount) + "{\n" + selSet + "\n" + StringUtils.StringRepeat("\t", aTabCount) + "}";
				}
				else
				{
					selSet = "{" + selSet + "}";
				}
			}
			return selSet;
		}

		/// <summary>
		/// Условие WHERE для одного элемента иерархии
		/// </summary>
		protected override String ConditionBuild(String aHierarchyID, String aSet, FilterConditionClass aCondition, Int32 aGroupIndex, Int32 aConditionIndex, Int32 aTabsCount)
		{
			// Outside a FilterGet call, or when this hierarchy is not generated, the base class
			// builds conditions unchanged.
			if (!IsGenerate || !genereteAllowedForcePostponed)
				return base.ConditionBuild(aHierarchyID, aSet, aCondition, aGroupIndex, aConditionIndex, aTabsCount);

			// A generate condition gets its input set wrapped by the format. Any other condition
			// is built one tab deeper and the whole result is wrapped, and null is returned when
			// the base builds nothing.
			if (aCondition.IsGenerate)
				return base.ConditionBuild(aHierarchyID, GenerateFilterApply(aSet), aCondition, aGroupIndex, aConditionIndex, aTabsCount);
				
			String sqlExpression = base.ConditionBuild(aHierarchyID, aSet, aCondition, aGroupIndex, aConditionIndex, aTabsCount + 1);
			if (String.IsNullOrEmpty(sqlExpression))
				return null;

			return StringUtils.Duplicate("\t", aTabsCount) + GenerateFilterApply(sqlExpression);
		}

		/// <summary>
		/// Получить данные для SetNotSorted
		/// </summary>
		protected override void SetNotSortedCalculate()
		{
			// Builds the untabbed set, filtered for tree and key range selections, into
			// SetNotSorted; unlike SetGet it adds no Distinct or Hierarchize, and MDX selections
			// keep their raw text.
			int aTabCount = -1;
			String selSet = SetNotFilteredGet(aTabCount, false);
			SetNotSorted = selSet;

			switch (hierarchyConfiguration.SelectionKind)
			{
				case HierarchySelectionKindEnum.skTree:
				case HierarchySelectionKindEnum.skKeyRange:
					SetNotSorted = FilterBuild(hierarchyConfiguration.ID, selSet, hierarchyConfiguration.Filter);
					break;
			}

			if (SetNotSorted != String.Empty)
				if (SetNotSorted[0] != '{')
					SetNotSorted = "{" + SetNotSorted + "}";
		}

		/// <summary>
		/// Получить отсортированное множество для иерархии
		/// </summary>
		/// <returns>Отсортированное множество для иерархии</returns>
		protected override String SetSortedGet()
		{
			// Same construction as SetNotSortedCalculate, returned instead of stored; only braces
			// are added.
			String selSet = SetNotFilteredGet(-1, false);
			switch (hierarchyConfiguration.SelectionKind)
			{
				case HierarchySelectionKindEnum.skTree:
				case HierarchySelectionKindEnum.skKeyRange:
					selSet = FilterBuild(hierarchyConfiguration.ID, selSet, hierarchyConfiguration.Filter);
					break;
			}

			if (selSet!=string.Empty)
				if (selSet[0] != '{')
					selSet = "{" + selSet + "}";

			return selSet;
		}
		#endregion
		#region Public Methods

		/// <summary>
		/// Получить фильтр для студии отчетов
		/// </summary>
		/// <param name="aGenerateFilterFormat">Формат префиксов и суффиксов для наложения фильтра</param>
		/// <returns>Фильтр для студии отчетов</returns>
		public String FilterGet(String aGenerateFilterFormat, Int32 aTabCount)
		{
			// The flag and format hold only for this call. If tabbedSet is already cached, the
			// cached string is returned and the format has no effect.
			genereteAllowedForcePostponed = true;
			generateFilterFormat = aGenerateFilterFormat;
			String rVal = TabbedSetGet(aTabCount);
			genereteAllowedForcePostponed = false;
			return rVal;
		}

		/// <summary>
		/// Очистить данные множества
		/// </summary>
		public override void Reset()
		{
			// Every cache returns to its "not computed" marker; theOnlyMember is not cleared here
			// but is rewritten together with membersAmount on the next read.
			base.Reset();
			aggregateMember = null;
			aggregateSet = null;
			aggregateMemberElementsCount = -1;
			childrenCountsSet = null;
			membersAmount = -1;
			set = null;
			tabbedSet = null;
			tabbedSetNotFiltered = null;
			sliceSet = null;
		}

		public String SliceSetGet(ref int aMaxItems)
		{
			// Example: with aMaxItems 2 and elements A (selected) and B (unselected, with child
			// elements C and D both selected), A is added, then C, leaving 0, so D is skipped and
			// "{A,C}" is returned. The remaining budget goes back to the caller through aMaxItems.
			ArrayList aggregates = new ArrayList();

			TreeMapSelectionTreeConfiguration selectionTree = hierarchyConfiguration.SelectionTree;

			if (selectionTree.ElementConfigurationList != null)
			{
				foreach (TreeMapSelectionTreeElementConfiguration tmstec in selectionTree.ElementConfigurationList)
				{
					if (aMaxItems <= 0) break;
					SliceSetElementGet(aggregates, tmstec, ref aMaxItems);
				}
			}

			return aggregates.Count > 0 ? "{" + string.Join(",", (string[])aggregates.ToArray(typeof(string))) + "}" : string.Empty;
		}

		/// <summary>
		/// Получить множество для слайсовой оси
		/// </summary>
		public String TabbedSetGet(Int32 aTabCount)
		{
			return SetGet(aTabCount);
		}

		public String TabbedSetNotFilteredGet(Int32 aTabCount)
		{
			// Cached like tabbedSet: the first call's tab count holds for all later calls until
			// Reset.
			if (tabbedSetNotFiltered == null) tabbedSetNotFiltered = SetNotFilteredGet(aTabCount, true);
			return tabbedSetNotFiltered;
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// Множество, содержащее агрегаты выделенных элементов
		/// </summary>
		public String AggregateMember
		{
			get
			{
				// Built on first read together with aggregateSet and the element count; an empty
				// string is kept as a computed result.
				if (aggregateMember == null) AggregateMemberGet();
				return aggregateMember;
			}
		}

		public String AggregateSet
		{
			get
			{
				if (aggregateSet == null) AggregateMemberGet();
				return aggregateSet;
			}
		}

		/// <summary>
		/// Количество элементов, содержащихся в элементе свойства AggregateMember
		/// </summary>
		public Int32 AggregateMemberElementsCount
		{
			get
			{
				// Reading this first also fills AggregateMember and AggregateSet.
				if (aggregateMemberElementsCount < 0) AggregateMemberGet();
				return aggregateMemberElementsCount;
			}
		}


		/// <summary>
		/// Множество, содержащее информацию о количестве детей выделенных элементов
		/// </summary>
		public String ChildrenCountsSet
		{
			get
			{
				// ChildrenCountsSetGet returns at once when the set is already cached.
				ChildrenCountsSetGet();
				return childrenCountsSet;
			}
		}


		/// <summary>
		/// Конфигурация объекта, раширяющая обычную иерархию для возможности построения ТМ
		/// </summary>
		public TreeMapHierarchyConfiguration HierarchyConfiguration
		{
			get { return hierarchyConfiguration; }
		}		
		
		/// <summary>
		/// Требуется ли выполнение генерации множества
		/// </summary>
		public override Boolean IsGenerate
		{
			get
			{
				// Both the base class's GenerateAllowed and the hierarchy configuration must allow
				// generation.
				return GenerateAllowed && hierarchyConfiguration.IsGenerate;
			}
		}

		/// <summary>
		/// Количество выбранных листьев
		/// </summary>
		public Int32 MemberCount
		{
			get
			{
				// Shares one computation with TheOnlyMember; reading either property fills both
				// fields.
				if (membersAmount < 0) membersAmount = MembersCountGet(out theOnlyMember);
				return membersAmount;
			}
		}

		/// <summary>
		/// Множество для алгоритмического View для ТМ и Таблицы
		/// </summary>
		public String Set
		{
			get
			{
				// -1 selects the untabbed, separately cached form.
				return SetGet(-1);
			}
		}

		public String SliceSet
		{
			get
			{
				SliceSetCalculate();
				return sliceSet;
			}
		}


		public String TheOnlyMember
		{
			get
			{
				// Null unless the element list holds exactly one selected member and no level is
				// selected under that element.
				if (membersAmount < 0) membersAmount = MembersCountGet(out theOnlyMember);
				return theOnlyMember;
			}
		}


		#endregion

	}
}
