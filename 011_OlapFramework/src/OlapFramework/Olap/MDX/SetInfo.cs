/*
 * Builds the MDX text for one hierarchy's selection. The pieces are the selected set, an aggregate
 * member over that selection, a slice set, a set used for children counts, a parent set, and a
 * caption set with its format string. Each public property builds its string on first read from
 * the HierarchyConfiguration's selection tree, MDX text or key range, then caches it in a field;
 * Reset clears those caches so the next read rebuilds. Tree elements carry a member ID, a Selected
 * flag and either child elements or a chain of level sets linked through ChildSet. Set text then
 * goes through filtering, Distinct/Hierarchize wrapping and Order-based sorting, and sorting can
 * register WITH members through WithComponentAdd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using FrameworkBase.Utils;
using System.Reflection;
using System.Web.UI.WebControls;
using OlapFramework.Business;
using OlapFramework.Business.Filter;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Business.Sorting;

namespace OlapFramework.Olap.MDX
{
  /// <summary>
  /// Инфо о множестве: WITH-компоненты и само множество.
  /// </summary>
  public class SetInfo : SetInfoBase
  {
    #region fields
    /// <summary>
    /// Null means not built yet. After AggregateMemberAndSetInit it holds either an empty string
    /// (nothing selected), a bare member, or an AGGREGATE(...) expression.
    /// </summary>
    private string FAggregateMember = null;
    /// <summary>
    /// Built together with FAggregateMember: empty, a single bare member, or a braced set.
    /// </summary>
    private string FAggregateSet = null;
    private HierarchyConfiguration FHierarchyConfig;
    /// <summary>
    /// A level whose selected members and levels are left out of the children counts set. The first
    /// two constructors pass an empty string.
    /// </summary>
    private string FLeafLevelID;
    /// <summary>
    /// Null until ChildrenCountsInvalidate runs; empty when nothing qualifies.
    /// </summary>
    private string FChildrenCountsSet = null;
    /// <summary>
    /// Filled either by SetInvalidate for key-range selections or lazily by the ParentSetKeyRange
    /// property.
    /// </summary>
    private string FParentSetKeyRange = null;
    private string FSet = null;
    private string FSliceSet = null;
    private string FTheOnlyMember = null;

    /// <summary>
    /// -1 means not computed. AggregateMemberAndSetInit resets it to 0, counts the appended items,
    /// or replaces it with SET_SELECTED when a filter or a whole level decides the aggregate.
    /// </summary>
    private int FAggregateElementsCount = -1;
    /// <summary>
    /// -1 means CheckSet has not run. The MemberCount and TheOnlyMember properties fill it in a
    /// single call.
    /// </summary>
    private int FMemberCount = -1;
    #endregion fields

    #region constructors

    /// <summary>
    /// Информация по выборке.
    /// </summary>
    /// <param name="aHierarchyConfig">Конфигурация выборки.</param>
    public SetInfo(HierarchyConfiguration aHierarchyConfig)
      : this(aHierarchyConfig, string.Empty, ASServerVersion.as2000)
    {
    }

    /// <summary>
    /// Информация по выборке.
    /// </summary>
    /// <param name="aHierarchyConfig">Конфигурация выборки.</param>
    /// <param name="aServerVersion">Версия AS-сервера.</param>
    public SetInfo(HierarchyConfiguration aHierarchyConfig, ASServerVersion aServerVersion) 
      : this(aHierarchyConfig, string.Empty, aServerVersion)
    {
    }

    /// <summary>
    /// Информация по выборке, с учетом дополнительного уровня, например, для [(All)]-уровня.
    /// </summary>
    /// <param name="aHierarchyConfig"></param>
    /// <param name="aLeafLevelID"></param>
    /// <param name="aServerVersion">Версия AS-сервера.</param>
    public SetInfo(HierarchyConfiguration aHierarchyConfig, string aLeafLevelID, ASServerVersion aServerVersion)
      : base(aServerVersion)
    {
      // Only stores the configuration. Every MDX string is built lazily when a property is first
      // read.
      this.FHierarchyConfig = aHierarchyConfig;
      this.FLeafLevelID = aLeafLevelID;
    }
    #endregion constructors

    /// <summary>
    /// Добавить набранные элементы множества.
    /// </summary>
    private void AppendSelected(StringBuilder aStringBuilder, SelectionTreeElementConfiguration aSelectionTreeElement)
    {
      // && binds tighter than ||, so the element itself is appended when it is Selected, or when
      // something in its level chain is selected and no filter is set. Example: [A] is not
      // selected, its child level is, and there is no filter: "[A]" is appended as a whole. With a
      // filter, the next branch lists Descendants per selected level instead.
      if ((HasSelected(aSelectionTreeElement)) && (this.FHierarchyConfig.Filter == null) || aSelectionTreeElement.Selected)
      {
        // The counter is incremented before the separator check, so the first item (count 1) gets
        // no leading comma. This relies on the caller starting the count at 0.
        this.FAggregateElementsCount++;
        if (this.FAggregateElementsCount > 1)
          aStringBuilder.Append(", ");
        aStringBuilder.Append(aSelectionTreeElement.MemberID);
      }
      else if (HasSelected(aSelectionTreeElement))
      {
        SelectionTreeSetConfiguration childSet = aSelectionTreeElement.ChildSet;
        while (childSet != null)
        {
          if (childSet.Selected)
          {
            this.FAggregateElementsCount++;
            if (this.FAggregateElementsCount > 1)
              aStringBuilder.Append(", ");
            // Each selected level in the element's chain contributes its own Descendants term,
            // e.g. "Descendants([A], [L2])".
            aStringBuilder.Append("Descendants(" + aSelectionTreeElement.MemberID + ", " + childSet.LevelId + ")");
          }
          childSet = childSet.ChildSet;
        }
      }
      else if (aSelectionTreeElement.ChildrenElements != null)
      {
        // Reached only when neither the element nor its level chain is selected, so the search
        // continues one level down in the tree.
        foreach (SelectionTreeElementConfiguration element in aSelectionTreeElement.ChildrenElements)
          AppendSelected(aStringBuilder, element);
      }
    }

    /// <summary>
    /// Looks only at the element's own Selected flag and its ChildSet chain; child elements are not
    /// examined.
    /// </summary>
    private static bool HasSelected(SelectionTreeElementConfiguration aSelectionTreeElement)
    {
      if (aSelectionTreeElement.Selected)
        return true;
      if (aSelectionTreeElement.ChildSet != null)
      {
        SelectionTreeSetConfiguration tmpSet = aSelectionTreeElement.ChildSet;
        do
        {
          if (tmpSet.Selected)
            return true;
          else
            tmpSet = tmpSet.ChildSet;
        }
        while (tmpSet != null);
      }
      return false;
    }

    /// <summary>
    /// Множество агрегатного элемента.
    /// </summary>
    private void AggregateMemberAndSetInit()
    {
      // With a filter, the aggregate always covers the filtered unfiltered set. The count becomes
      // the SET_SELECTED marker instead of an item count.
      if (this.FHierarchyConfig.Filter != null)
      {
        FAggregateElementsCount = SET_SELECTED;
        string filteredSet = FilterBuild(this.FHierarchyConfig.ID, SetNotFiltered, this.FHierarchyConfig.Filter);
        // Adds braces only when the filtered text does not already start with one.
        FAggregateSet = filteredSet.StartsWith("{") ? filteredSet : "{" + filteredSet + "}";
        FAggregateMember = "AGGREGATE(" + FAggregateSet + ")";
        return;
      }

      // Starting at 0 lets AppendSelected's increments produce the exact number of appended items,
      // which also drives its comma placement.
      FAggregateElementsCount = 0;
      StringBuilder res = new StringBuilder();
      SelectionTreeConfiguration selectionTree = this.FHierarchyConfig.SelectionTree;
      if (selectionTree.ElementConfigurationList != null)
      {
        foreach (SelectionTreeElementConfiguration selectionTreeElement in selectionTree.ElementConfigurationList)
          this.AppendSelected(res, selectionTreeElement);
      }
      else if (selectionTree.SetConfiguration != null)
      {
        // Scans the top level chain for any selected level; the first hit is enough.
        bool selected = false;
        SelectionTreeSetConfiguration selectionTreeSet = selectionTree.SetConfiguration;
        do
        {
          if (selectionTreeSet.Selected)
          {
            selected = true;
            break;
          }
          else
            selectionTreeSet = selectionTreeSet.ChildSet;
        }
        while (selectionTreeSet != null);
        if (selected)
        {
          if (this.FHierarchyConfig.Filter == null)
          {
            // Uses the top set's level for AllMembers, whichever level of the chain was actually
            // found selected.
            res.Append(selectionTree.SetConfiguration.LevelId);
            res.Append(".AllMembers");
          }
          else
          {
            selectionTreeSet = selectionTree.SetConfiguration;
            do
            {
              if (selectionTreeSet.Selected)
              {
                FAggregateElementsCount++;
                if (FAggregateElementsCount > 1)
                  res.Append(", ");
                res.Append(selectionTreeSet.LevelId);
                res.Append(".AllMembers");
              }
              selectionTreeSet = selectionTreeSet.ChildSet;
            }
            while (selectionTreeSet != null);
          }
          // Overwrites the item count with the whole-level marker, so callers cannot read it as a
          // number of members.
          FAggregateElementsCount = SET_SELECTED;
        }
      }
      // Nothing was selected. Both caches become empty strings rather than null, so later property
      // reads do not rebuild.
      if (FAggregateElementsCount == 0)
        FAggregateSet = FAggregateMember = string.Empty;
      else
      {
        // Exactly one appended item, not flagged IsSet, and no filter: the item is used as is. For
        // example "[Dim].[A]" becomes both the set and the member, without braces or AGGREGATE.
        if ((FAggregateElementsCount == 1) && (!this.FHierarchyConfig.IsSet) && (this.FHierarchyConfig.Filter == null))
          FAggregateSet = FAggregateMember = res.ToString();
        else
        {
          // Example: items "[A], [B]" give FAggregateSet "{[A], [B]}" and FAggregateMember
          // "AGGREGATE({[A], [B]})".
          FAggregateSet = "{" + res.ToString() + "}";
          FAggregateMember = "AGGREGATE(" + FAggregateSet + ")";
        }
      }
    }

    /// <summary>
    /// Построить строку множества выборки.
    /// </summary>
    /// <param name="aSelectionTree">Конфигурация дерева.</param>
    /// <param name="aLevels">Карта дополнительных подписей(для случая выбора подписи на уровне и детей этого уровня), -1 - не делать.</param>
    /// <param name="aFormat">Формат множества.</param>
    /// <param name="aMaxItems">Максимальное количество элементов множества, -1 - все.</param>
    private string SelectionTreeBuild(SelectionTreeConfiguration aSelectionTree, Dictionary<string, string> aLevels, out string aFormat, int aMaxItems)
    {
      // Returns the comma-joined member list and, through aFormat, a caption format whose numbered
      // placeholders follow that list's order. aCount is shared by reference across the whole
      // recursion.
      string res = string.Empty;
      StringBuilder sbFormat = new StringBuilder();
      int count = 0;
      // -1 is turned into int.MaxValue, so the limit checks below never stop the walk.
      if (aMaxItems == -1)
        aMaxItems = int.MaxValue;
      if (aSelectionTree.ElementConfigurationList != null)
        res = SelectionTreeBuildElementList(aSelectionTree.ElementConfigurationList, aLevels, sbFormat, ref count, aMaxItems);
      else if (aSelectionTree.SetConfiguration != null)
        res = SelectionTreeBuildElementSet(aSelectionTree.SetConfiguration, null, aLevels, sbFormat, ref count, aMaxItems);
      // Once the count has reached the limit, ", ..." is appended to the format.
      if (count >= aMaxItems)
      {
        sbFormat.Append(", ");
        sbFormat.Append("...");
      }
      aFormat = sbFormat.ToString();
      return res;
    }

    /// <summary>
    /// Stops calling into further elements once the shared count reaches the limit. Non-empty items
    /// are joined with "," and no space.
    /// </summary>
    private string SelectionTreeBuildElementList(SelectionTreeElementConfigurationList aElementConfigurationList, Dictionary<string, string> aLevels, StringBuilder aStringBuilder, ref int aCount, int aMaxCount)
    {
      StringBuilder res = new StringBuilder();
      foreach (SelectionTreeElementConfiguration element in aElementConfigurationList)
        if (aCount < aMaxCount)
        {
          string item = SelectionTreeBuildElement(element, aLevels, aStringBuilder, ref aCount, aMaxCount);
          if (item != string.Empty)
          {
            if (res.Length > 0)
              res.Append(",");
            res.Append(item);
          }
        }
      return res.ToString();
    }

    /// <summary>
    /// Walks a level chain. A selected level under a parent member adds that parent member to the
    /// result once per selected level, plus a ParentsChildren caption that carries the level
    /// caption and the next placeholder index. A selected level with no parent adds only an
    /// AllChildren caption; it adds nothing to the result and does not advance the count.
    /// </summary>
    private static string SelectionTreeBuildElementSet(SelectionTreeSetConfiguration aSetConfiguration, string aParentSet, Dictionary<string, string> aLevels, StringBuilder aStringBuilder, ref int aCount, int aMaxCount)
    {
      StringBuilder res = new StringBuilder();
      SelectionTreeSetConfiguration currentSelectionTreeSet = aSetConfiguration;
      // The shared count is checked on every level, so the walk stops mid-chain once the limit is
      // reached.
      while (currentSelectionTreeSet != null && aCount < aMaxCount)
      {
        if (currentSelectionTreeSet.Selected)
        {
          if (aStringBuilder.Length > 0)
            aStringBuilder.Append(", ");
          if (!string.IsNullOrEmpty(aParentSet))
          {

            if (res.Length > 0)
              res.Append(",");
            res.Append(aParentSet);

            // The level caption comes from aLevels when it has the level ID as a key, otherwise
            // the raw level ID is used. aCount++ passes the current index and then advances it.
            aStringBuilder.Append(ResourceUtils.StringFormat(
              typeof(SetInfo).Assembly,
              "SetInfo_CaptionsFormat_ParentsChildren",
              new object[] { aLevels != null && aLevels.ContainsKey(currentSelectionTreeSet.LevelId) ? aLevels[currentSelectionTreeSet.LevelId] : currentSelectionTreeSet.LevelId, aCount++ }));
          }
          else
            aStringBuilder.Append(ResourceUtils.StringFormat(
              typeof(SetInfo).Assembly,
              "SetInfo_CaptionsFormat_AllChildren",
              new object[] { aLevels != null && aLevels.ContainsKey(currentSelectionTreeSet.LevelId) ? aLevels[currentSelectionTreeSet.LevelId] : currentSelectionTreeSet.LevelId }));
        }
        currentSelectionTreeSet = currentSelectionTreeSet.ChildSet;
      }
      return res.ToString();
    }

    /// <summary>
    /// Every item this code adds to a result also advances aCount exactly once, so a placeholder
    /// index equals the item's position in the final list. Example: a selected [A] followed by a
    /// selected [B] yields "[A],[B]" and the format "{0}, {1}".
    /// </summary>
    private string SelectionTreeBuildElement(SelectionTreeElementConfiguration aSelectionTreeElement, Dictionary<string, string> aLevels, StringBuilder aStringBuilder, ref int aCount, int aMaxCount)
    {
      StringBuilder res = new StringBuilder();
      if (aSelectionTreeElement.Selected)
      {
        res.Append(aSelectionTreeElement.MemberID);
        if (aStringBuilder.Length > 0)
          aStringBuilder.Append(", ");
        aStringBuilder.Append("{");
        aStringBuilder.Append(aCount++);
        aStringBuilder.Append("}");
      }

      // When the member itself used up the last slot, its children are not visited.
      if (aCount < aMaxCount)
        if (aSelectionTreeElement.ChildSet != null)
        {
          string item = SelectionTreeBuildElementSet(
            aSelectionTreeElement.ChildSet,
            !aSelectionTreeElement.LevelID.EndsWith("[(All)]") ? aSelectionTreeElement.MemberID : null,
            aLevels,
            aStringBuilder,
            ref aCount,
            aMaxCount);
          if (item != string.Empty)
          {
            if (res.Length > 0)
              res.Append(",");
            res.Append(item);
          }
        }
        else if (aSelectionTreeElement.ChildrenElements != null)
        {
          string item = SelectionTreeBuildElementList(aSelectionTreeElement.ChildrenElements, aLevels, aStringBuilder, ref aCount, aMaxCount);
          if (item != string.Empty)
          {
            if (res.Length > 0)
              res.Append(",");
            res.Append(item);
          }
        }

      return res.ToString();
    }

    /// <summary>
    /// Слайс-выборка.
    /// </summary>
    /// <param name="aMaxItems">Максимальное число элементов в срезе.</param>
    public string SliceSetGet(ref int aMaxItems)
    {
      // Collects, in tree order, the highest elements that have a selection in themselves or in
      // their own level chain, one member each. The ref budget is decremented per member, so the
      // caller sees how much is left. A tree described only by a SetConfiguration yields an empty
      // string.
      ArrayList slice = new ArrayList();
      SelectionTreeConfiguration selectionTree = this.FHierarchyConfig.SelectionTree;
      if (selectionTree.ElementConfigurationList != null)
      {
        foreach (SelectionTreeElementConfiguration selectionTreeElement in selectionTree.ElementConfigurationList)
        {
          if (aMaxItems <= 0)
            break;
          AppendSelectedSingle(slice, selectionTreeElement, ref aMaxItems);
        }
      }
      // Returns an empty string rather than "{}" when nothing was collected.
      if (slice.Count == 0)
        return string.Empty;
      else
        return "{" + string.Join(",", (string[])slice.ToArray(typeof(string))) + "}";
    }

    /// <summary>
    /// True when the element or any set in its ChildSet chain is Selected; child elements are not
    /// examined.
    /// </summary>
    private static bool HasSelectedForSlice(SelectionTreeElementConfiguration aSelectionTreeElement)
    {
      if (aSelectionTreeElement.Selected)
        return true;
      if (aSelectionTreeElement.ChildSet != null)
      {
        SelectionTreeSetConfiguration tmpSet = aSelectionTreeElement.ChildSet;
        do
        {
          if (tmpSet.Selected)
            return true;
          tmpSet = tmpSet.ChildSet;
        }
        while (tmpSet != null);
      }
      return false;
    }

    /// <summary>
    /// Добавить в срез набранные элементы, не более заданного числа.
    /// </summary>
    private static void AppendSelectedSingle(ArrayList aSlice, SelectionTreeElementConfiguration aSelectionTreeElement, ref int aMaxItems)
    {
      // An element with a selection anywhere in its chain stands in for all of it: it is added
      // once and its children are not visited.
      if (HasSelectedForSlice(aSelectionTreeElement))
      {
        aSlice.Add(aSelectionTreeElement.MemberID);
        aMaxItems--;
        return;
      }
      // Otherwise the search goes down through the child elements, stopping as soon as the budget
      // reaches zero.
      if (aSelectionTreeElement.ChildrenElements != null)
      {
        foreach (SelectionTreeElementConfiguration element in aSelectionTreeElement.ChildrenElements)
        {
          if (aMaxItems <= 0)
            break;
          AppendSelectedSingle(aSlice, element, ref aMaxItems);
        }
      }
    }


    #region Private Semantic Function

    /// <summary>
    /// Cached result: the list is rebuilt only after Reset sets the field back to null.
    /// </summary>
    private void ChildrenCountsInvalidate()
    {
      if (FChildrenCountsSet != null)
        return;
      ArrayList childrenCounts = new ArrayList();
      SelectionTreeConfiguration selectionTree = this.FHierarchyConfig.SelectionTree;
      if (selectionTree.ElementConfigurationList != null)
        ChildrenCountsInvalidate(childrenCounts, selectionTree.ElementConfigurationList, FLeafLevelID);
      else if (selectionTree.SetConfiguration != null)
        ChildrenCountsInvalidate(childrenCounts, null, selectionTree.SetConfiguration, FLeafLevelID);
      // Several items, or an IsSet hierarchy, give "{Distinct({a,b})}"; a single item gives "{a}";
      // none gives an empty string. Example: items [A] and [B] become "{Distinct({[A],[B]})}".
      FChildrenCountsSet = childrenCounts.Count > 0 ?
        childrenCounts.Count > 1 || this.FHierarchyConfig.IsSet ?
          "{Distinct({" + string.Join(",", (string[])childrenCounts.ToArray(typeof(string))) + "})}" :
          "{" + string.Join(",", (string[])childrenCounts.ToArray(typeof(string))) + "}" :
        string.Empty;
    }

    /// <summary>
    /// Рекурсивный расчет агрегированного множества
    /// </summary>
    /// <param name="aFFromString"></param>
    /// <param name="aList"></param>
    /// <param name="aLeafLevelID"></param>
    private void ChildrenCountsInvalidate(ArrayList aFFromString, SelectionTreeElementConfigurationList aList, string aLeafLevelID)
    {
      // Elements that have child elements only recurse, and their own Selected flag is ignored.
      // Leaf elements add themselves when selected and not on the leaf level, then process their
      // level chain with themselves as parent.
      foreach (SelectionTreeElementConfiguration element in aList)
        if (element.ChildrenElements != null)
          ChildrenCountsInvalidate(aFFromString, element.ChildrenElements, aLeafLevelID);
        else
        {
          if (element.Selected && element.LevelID != aLeafLevelID)
            aFFromString.Add(element.MemberID);
          if (element.ChildSet != null)
            ChildrenCountsInvalidate(aFFromString, element.MemberID, element.ChildSet, aLeafLevelID);
        }
    }

    /// <summary>
    /// Рекурсивный расчет агрегированного множества
    /// </summary>
    /// <param name="aFFromString"></param>
    /// <param name="aFrom"></param>
    /// <param name="aSet"></param>
    /// <param name="aLeafLevelID"></param>
    private void ChildrenCountsInvalidate(ArrayList aFFromString, string aFrom, SelectionTreeSetConfiguration aSet, string aLeafLevelID)
    {
      // A selected level other than the leaf level adds AddCalculatedMembers(Descendants(parent,
      // level)) when there is a parent member. At the top of the tree, with no parent, it adds the
      // level prepared by LevelIDPrepare. The whole chain is visited either way.
      if (aSet.Selected)
        if (aSet.LevelId != aLeafLevelID)
          if (aFrom != null)
            aFFromString.Add("AddCalculatedMembers(Descendants(" + aFrom + ", " + aSet.LevelId + "))");
          else
            aFFromString.Add(LevelIDPrepare(this.FHierarchyConfig.ID, aSet.LevelId, this.ServerVersion));
      if (aSet.ChildSet != null)
        ChildrenCountsInvalidate(aFFromString, aFrom, aSet.ChildSet, aLeafLevelID);
    }


    /// <summary>
    /// Проверить выборку:
    /// 1) выбран текущий и его детейsSelectMDXFilter
    /// 2) выбран только текущий
    /// 3) выбран(-ы) первый/не первый(-е) ребенок(-и)
    /// 4) ничего не выбрано
    /// </summary>
    /// <param name="aMemberOrLevel"></param>
    /// <returns></returns>
    private int CheckSet(out string aMemberOrLevel)
    {
      // Returns NOT_TREE for non-tree selections, SET_SELECTED when any level in the top chain is
      // selected, and otherwise the selected-element count from CheckSelected. A top chain with
      // nothing selected returns 0.
      aMemberOrLevel = null;
      if (FHierarchyConfig.SelectionKind != HierarchySelectionKindEnum.skTree)
        return NOT_TREE;
      SelectionTreeSetConfiguration tmpCfg = FHierarchyConfig.SelectionTree.SetConfiguration;

      if (tmpCfg != null)
      {
        do
        {
          if (tmpCfg.Selected)
            return SET_SELECTED;
          tmpCfg = tmpCfg.ChildSet;
        }
        while (tmpCfg != null);
      }
      else if (this.FHierarchyConfig.SelectionTree.ElementConfigurationList != null)
        return CheckSelected(this.FHierarchyConfig.SelectionTree.ElementConfigurationList, out aMemberOrLevel);

      return 0;
    }

    /// <summary>
    /// Построить выражение МД-выборки dim1.levelid1 _sortorder_1_hierarchy_[Время].[Земной Шар].dim2.levelid2
    /// </summary>
    /// <param name="aSetName">Имя множества в запросе.</param>
    /// <param name="aSortorderSufix">Постфикс-номер уровня в запросе.</param>
    /// <param name="aHierarchyName">Имя иерархии(как оно передается с запросом).</param>
    /// <returns>Контекст меры/свойства в запросе (иерархия запроса с привязкой к каждому уровню).</returns>
    private string ResultNameBuild(string aSetName, int aSortorderSufix, string aHierarchyName)
    {
      // Example: set name "S", suffix 2 and a hierarchy give "S_SORTORDER_2_HIERARCHY_" followed
      // by the stripped hierarchy name.
      StringBuilder destinationString = new StringBuilder();
      destinationString.Append(aSetName);
      destinationString.Append("_SORTORDER_");
      destinationString.Append(aSortorderSufix);
      destinationString.Append("_HIERARCHY_");
      destinationString.Append(NameHierarchyStrippedGet(aHierarchyName));
      return destinationString.ToString();
    }

    /// <summary>
    /// A missing MDX text yields an empty string. In tab mode a tab is inserted before every
    /// newline ("\n" becomes "\t\n").
    /// </summary>
    private static string SelectMDXFilter(SelectionMDXConfiguration selectionMDX, bool aUseTabs)
    {
      string mdxSet = selectionMDX.MDXSet;
      if (mdxSet == null)
        return string.Empty;
      if (aUseTabs)
        return mdxSet.Replace("\n", "\t\n");
      else
        return mdxSet;
    }

    /// <summary>
    /// Построить выборку из дерева.
    /// </summary>
    /// <returns>Текст выборки.</returns>
    private string SetBuildTree(SelectionTreeConfiguration aSelectionTree, bool aParentSetSelected, bool aUseTabs)
    {
      // The first flag sets the starting indent depth (1 when true, -1 meaning no tabs). The
      // second is passed to the element builders, where it chooses between Hierarchize({...}) and
      // plain {...} wrapping.
      if (aSelectionTree.ElementConfigurationList != null)
        return SetBuildTreeElementList(aSelectionTree.ElementConfigurationList, aParentSetSelected ? 1 : -1, aUseTabs);
      else if (aSelectionTree.SetConfiguration != null)
        return SetBuildTreeElementSet(aSelectionTree.SetConfiguration, null, aParentSetSelected ? 1 : -1, aUseTabs);
      return string.Empty;
    }

    /// <summary>
    /// Empty items are skipped, so COMMA_ENTER only ever separates real entries.
    /// </summary>
    private string SetBuildTreeElementList(SelectionTreeElementConfigurationList aElementConfigurationList, int aIncludedSets, bool aUseTabs)
    {
      int tmpCount = 0;
      StringBuilder res = new StringBuilder();
      foreach (SelectionTreeElementConfiguration element in aElementConfigurationList)
      {
        string item = SetBuildTreeElement(element, aIncludedSets, aUseTabs);
        if (item != string.Empty)
        {
          if (tmpCount++ > 0)
            res.Append(COMMA_ENTER);
          res.Append(item);
        }
      }
      return res.ToString();
    }

    /// <summary>
    /// Counts the selected levels first. Two or more are wrapped in a bracketed block at the
    /// current indent, with each entry one tab deeper. A single selected level is emitted bare.
    /// </summary>
    private string SetBuildTreeElementSet(SelectionTreeSetConfiguration aSetConfiguration, string aParentSet, int aIncludedSets, bool aUseTabs)
    {
      StringBuilder res = new StringBuilder();
      // The extra per-entry tab is only applied when indenting is on, i.e. when aIncludedSets is
      // positive.
      string tabSet = aIncludedSets > 0 ? "\t" : string.Empty;
      string tab = aIncludedSets > 0 ? StringUtils.StringRepeat("\t", aIncludedSets) : string.Empty;
      int countSelected = 0;
      SelectionTreeSetConfiguration tmpCfg = aSetConfiguration;
      while (tmpCfg != null)
      {
        if (tmpCfg.Selected)
          countSelected++;
        tmpCfg = tmpCfg.ChildSet;
      }

      if (countSelected > 1)
      {
        res.Append(tab);
        res.Append(aUseTabs ? "Hierarchize({" : "{");
        res.Append("\n");
      }
      int tmpCount = 0;
      tmpCfg = aSetConfiguration;
      while (tmpCfg != null)
      {
        if (tmpCfg.Selected)
        {
          if (tmpCount++ > 0)
            res.Append(COMMA_ENTER);
          res.Append(tab);
          if (countSelected > 1)
            res.Append(tabSet);

          // Under a parent member each level becomes AddCalculatedMembers(Descendants(parent,
          // level, SELF)). At the top of the tree the level goes through LevelIDPrepare.
          if (aParentSet != null)
          {
            res.Append("AddCalculatedMembers(Descendants(");
            res.Append(aParentSet);
            res.Append(", ");
            res.Append(tmpCfg.LevelId);
            res.Append(", SELF))");
          }
          else
            res.Append(LevelIDPrepare(this.FHierarchyConfig.ID, tmpCfg.LevelId, this.ServerVersion));

        }
        tmpCfg = tmpCfg.ChildSet;
      }
      if (countSelected > 1)
      {
        res.Append("\n");

        res.Append(tab);
        res.Append(aUseTabs ? "})" : "}");
      }

      return res.ToString();
    }

    /// <summary>
    /// A selected member is written first. Its level chain or child elements follow, indented one
    /// step deeper only when the member itself was written.
    /// </summary>
    private string SetBuildTreeElement(SelectionTreeElementConfiguration aSelectionTreeElement, int aIncludedSets, bool aUseTabs)
    {
      int tmpCount = 0;
      StringBuilder res = new StringBuilder();
      string tab = aIncludedSets > 0 ? StringUtils.StringRepeat("\t", aIncludedSets) : string.Empty;
      if (aSelectionTreeElement.Selected)
      {
        tmpCount = 1;
        res.Append(tab);
        res.Append(aSelectionTreeElement.MemberID);
      }

      if (aSelectionTreeElement.ChildSet != null)
      {
        // The element's member ID becomes the parent for its level chain, so selected levels
        // become Descendants of this member.
        string item = SetBuildTreeElementSet(aSelectionTreeElement.ChildSet, aSelectionTreeElement.MemberID, aIncludedSets + (aSelectionTreeElement.Selected ? 1 : 0), aUseTabs);
        if (item != string.Empty)
        {
          if (tmpCount++ > 0)
            res.Append(COMMA_ENTER);
          res.Append(item);
        }
      }
      else if (aSelectionTreeElement.ChildrenElements != null)
      {
        string item = SetBuildTreeElementList(aSelectionTreeElement.ChildrenElements, aIncludedSets + (aSelectionTreeElement.Selected ? 1 : 0), aUseTabs);
        if (item != string.Empty)
        {
          if (tmpCount++ > 0)
            res.Append(COMMA_ENTER);
          res.Append(item);
        }
      }

      return res.ToString();
    }
    #endregion Private Semantic Function

    /// <summary>
    /// Cached: the set is built only while FSet is null, i.e. on the first read after construction
    /// or Reset.
    /// </summary>
    private void SetInvalidate()
    {
      if (FSet != null)
        return;
      // Starts from the unfiltered text with tabs off (-1) and the hierarchize flag on.
      FSet = SetNotFilteredGet(-1, true);
      switch (FHierarchyConfig.SelectionKind)
      {
        case HierarchySelectionKindEnum.skTree:
          FSet = FilterBuild(FHierarchyConfig.ID, FSet, FHierarchyConfig.Filter);
          // Calculated sets and empty text are left unwrapped. IsSet hierarchies always get
          // Distinct(Hierarchize(...)). Measures hierarchies, and sets that
          // DistinctHierarchizeNotNeeded accepts, stay as they are. Other sets get only Distinct
          // when IsHierarchizedSet reports them as already hierarchized.
          if (!IsCalculatedSet && !string.IsNullOrEmpty(FSet))
          {
            if (FHierarchyConfig.IsSet)
              FSet = "Distinct(Hierarchize(" + FSet + "))";
            else if (FHierarchyConfig.Kind != HierarchyKindEnum.hkMeasures && !DistinctHierarchizeNotNeeded(FSet))
              FSet = IsHierarchizedSet(FSet) ? "Distinct(" + FSet + ")" : "Distinct(Hierarchize(" + FSet + "))";
          }
          FSet = SortedSetBuild(FHierarchyConfig.ID, FSet, FHierarchyConfig.Sorting);
          break;
        case HierarchySelectionKindEnum.skKeyRange:
          // Stores the unfiltered key-range set, so a later ParentSetKeyRange read does not
          // rebuild it.
          FParentSetKeyRange = FSet;
          FSet = SortedSetBuild(FHierarchyConfig.ID, FilterBuild(FHierarchyConfig.ID, FSet, FHierarchyConfig.Filter), FHierarchyConfig.Sorting);
          break;
      }

      // MDX-kind selections skip both filtering and sorting and only receive this brace wrapping.
      if (FSet != string.Empty && FSet[0] != '{')
        FSet = "{" + FSet + "}";
    }

    /// <summary>
    /// Отсортировать множество по настройкам сортировки.
    /// </summary>
    private string SortedSetBuild(string aHierarchyID, string aSet, SortingClass aSorting)
    {
      // Returns the set unchanged when there is no sorting, when the set is empty, when
      // generate-based sorting is excluded, or when no sort orders are configured.
      if (aSorting == null || string.IsNullOrEmpty(aSet) || (aSorting.IsGenerate && GenerateExclude))
        return aSet;
      if (aSorting.SortOrders.Count == 0)
        return aSet;

      // Leading tabs are stripped so the text sits directly after "Order(".
      while (aSet.StartsWith("\t"))
        aSet = aSet.Substring("\t".Length);
      StringBuilder res = new StringBuilder();
      res.Append("Order(");
      res.Append(aSet);
      res.Append(", ");
      string expression = "null";
      // With ForAllLevels only the first sort order is used, with "null" as its fallback.
      if (aSorting.ForAllLevels)
        expression = SortOrderBuild(aHierarchyID, (SortOrderClass)aSorting.SortOrders[0], 0, "null");
      else
      {
        SortOrderClass firstOrder = (SortOrderClass)aSorting.SortOrders[0];
        // A first rule without a Level becomes the innermost default. The rules after it are
        // nested from last to first, each wrapping the previous expression as its otherwise
        // branch. Example: rules e0 (no level), e1 (level L1) and e2 (level L2) give iif(L1, e1,
        // iif(L2, e2, e0)). When the first rule has a Level, every rule is chained and the
        // innermost fallback is "null".
        if (!string.IsNullOrEmpty(firstOrder.Level))
          firstOrder = null;
        int lowIndex = 0;
        if (firstOrder != null)
        {
          expression = SortOrderBuild(aHierarchyID, firstOrder, 0, "null");
          lowIndex = 1;
        }
        for (int i = aSorting.SortOrders.Count - 1; i >= lowIndex; i--)
          expression = SortOrderBuild(aHierarchyID, (SortOrderClass)aSorting.SortOrders[i], i, expression);
      }
      res.Append(expression);
      res.Append(", ");
      // The direction word is chosen from the configured SortingOrder; BASC and BDESC sort without
      // keeping the hierarchy.
      switch (aSorting.Order)
      {
        case SortingOrder.sooASC:
          res.Append("ASC");
          break;
        case SortingOrder.sooDESC:
          res.Append("DESC");
          break;
        case SortingOrder.sooBASC:
          res.Append("BASC");
          break;
        case SortingOrder.sooBDESC:
          res.Append("BDESC");
          break;
      }
      res.Append(")");
      return res.ToString();
    }

    /// <summary>
    /// Построить выражение сортировки для одного правила.
    /// </summary>
    private string SortOrderBuild(string aHierarchyID, SortOrderClass aSortOrder, int aIndex, string aOtherwise)
    {
      // A rule with a Level becomes iif((H.CurrentMember.Level IS L), expr, otherwise). A property
      // rule with AllowedLevels tests those levels joined by OR. Otherwise the expression is
      // unconditional and aOtherwise is not used.
      StringBuilder res = new StringBuilder();
      bool isConditional = false;
      if (!string.IsNullOrEmpty(aSortOrder.Level))
      {
        isConditional = true;
        res.Append("iif((");
        res.Append(aHierarchyID);
        res.Append(".CurrentMember.Level IS ");
        res.Append(aSortOrder.Level);
        res.Append("), ");
      }
      else if (aSortOrder.Type == SortOrderType.sotProperty && aSortOrder.AllowedLevels != null && aSortOrder.AllowedLevels.Count > 0)
      {
        isConditional = true;
        res.Append("iif(");
        int levelIndex = 0;
        foreach (string level in aSortOrder.AllowedLevels)
        {
          if (levelIndex > 0)
            res.Append(" OR ");
          res.Append("(");
          res.Append(aHierarchyID);
          res.Append(".CurrentMember.Level IS ");
          res.Append(level);
          res.Append(")");
          levelIndex++;
        }
        res.Append(", ");
      }

      switch (aSortOrder.Type)
      {
        case SortOrderType.sotProperty:
          // The property value goes into a WITH member, whose name is the hierarchy ID stripped of
          // brackets with dots turned into underscores. Example: "[Dim].[Lvl]", property "Key" and
          // counter 5 give "[Measures].[Dim_Lvl_Property_Key_5]". The name is passed by ref, and
          // whatever value it holds after the call is what gets appended.
          string propertyExpression = aHierarchyID + ".CurrentMember.Properties(\"" + aSortOrder.Property + "\")";
          string propertyMember = "[Measures].[" +
            aHierarchyID.Replace("]", "").Replace("[", "").Replace(".", "_") +
            "_Property_" + aSortOrder.Property + "_" + SetInfoBase.WithComponentsGlobalCounter++ + "]";
          WithComponentAdd(WithComponentType.wkMember, propertyExpression, false, ref propertyMember);
          // For the as2000 server version the property member is wrapped in CStr(...).
          if (ServerVersion == ASServerVersion.as2000)
            res.Append("CStr(");
          res.Append(propertyMember);
          if (ServerVersion == ASServerVersion.as2000)
            res.Append(")");
          break;
        case SortOrderType.sotMeasure:
          // Builds a tuple "(context members..., measure)".
          res.Append("(");
          HierarchiesConfiguration hierarchies = null;
          if (aSortOrder.ContextIsOverridden())
          {
            // Each hierarchy in an overridden context gets its own SetInfo, initialized with a
            // result name from ResultNameBuild. That SetInfo supplies a member for the tuple.
            hierarchies = new HierarchiesConfiguration(aSortOrder.HierarchiesData.FirstChild);
            foreach (HierarchyConfiguration hierarchy in hierarchies)
            {
              SetInfo setInfo = new SetInfo(hierarchy, ServerVersion);
              setInfo.Initialize(ResultNameBuild(SetName, aIndex, hierarchy.ID), KeyRangeInfos, FirstMeasure);
              string memberName = hierarchy.ID + ".[MembersSortingWithMember_" + SetInfoBase.WithComponentsGlobalCounter++ + "]";
              string member = null;
              switch (hierarchy.SelectionKind)
              {
                case HierarchySelectionKindEnum.skMDX:
                  // MDX selections register their set as a WITH set and aggregate it into a WITH
                  // member. Selections whose set is empty contribute nothing.
                  if (setInfo.Set != string.Empty)
                  {
                    string setName = hierarchy.ID + ".[MembersSortingWithSet_" + SetInfoBase.WithComponentsGlobalCounter++ + "]";
                    WithComponentAdd(WithComponentType.wkSet, setInfo.Set, true, ref setName);
                    WithComponentAdd(WithComponentType.wkMember, MDXBuilderBase.AggregateMemberStupidBuild(setName, hierarchy.ID), false, ref memberName);
                    member = memberName;
                  }
                  break;
                case HierarchySelectionKindEnum.skTree:
                  // Tree selections with more than one aggregated element are registered as a WITH
                  // member. Otherwise the aggregate member text, possibly a single bare member, is
                  // placed in the tuple directly.
                  if (setInfo.AggregateMemberElementsCount > 1)
                  {
                    WithComponentAdd(WithComponentType.wkMember, setInfo.AggregateMember, false, ref memberName);
                    member = memberName;
                  }
                  else
                    member = setInfo.AggregateMember;
                  break;
                case HierarchySelectionKindEnum.skKeyRange:
                  if (setInfo.Set != string.Empty)
                  {
                    WithComponentAdd(WithComponentType.wkMember, MDXBuilderBase.AggregateMemberPlainBuild(setInfo.Set), false, ref memberName);
                    member = memberName;
                  }
                  break;
              }
              // Hierarchies that produced no member are left out of the tuple.
              if (!string.IsNullOrEmpty(member))
              {
                res.Append(member);
                res.Append(", ");
              }
            }
          }
          // When this set generates but its sorting is not generate-based, each generate hierarchy
          // not already in the overridden context adds its DefaultMember to the tuple.
          if (!SortingIsGenerate() && IsGenerate)
          {
            foreach (string hierarchyID in GenerateHierarchyIDs)
            {
              if (hierarchies == null || !hierarchies.Contains(hierarchyID))
              {
                res.Append(hierarchyID);
                res.Append(".DefaultMember");
                res.Append(",");
              }
            }
          }
          // The measure is taken from the rule if set, then FirstMeasure, then
          // [Measures].DefaultMember.
          res.Append(!string.IsNullOrEmpty(aSortOrder.Measure) ? aSortOrder.Measure : !string.IsNullOrEmpty(FirstMeasure) ? FirstMeasure : "[Measures].DefaultMember");
          res.Append(")");
          break;
        // An MDX rule contributes no expression text.
        case SortOrderType.sotMDX:
          break;
      }

      if (isConditional)
      {
        res.Append(", ");
        res.Append(aOtherwise);
        res.Append(")");
      }
      return res.ToString();
    }

    private bool SortingIsGenerate()
    {
      // A missing Sorting counts as not generate-based.
      return FHierarchyConfig.Sorting != null ? FHierarchyConfig.Sorting.IsGenerate : false;
    }

    public string AggregateMember
    {
      get
      {
        // One AggregateMemberAndSetInit call fills both aggregate fields with non-null values, so
        // this property and AggregateSet share a single build.
        if (FAggregateMember == null)
          AggregateMemberAndSetInit();
        return FAggregateMember;
      }
    }

    public string AggregateSet
    {
      get
      {
        if (FAggregateSet == null)
          AggregateMemberAndSetInit();
        return FAggregateSet;
      }
    }

    public int AggregateMemberElementsCount
    {
      get
      {
        // The negative check relies on -1 being the initial and reset value.
        if (FAggregateElementsCount < 0)
          AggregateMemberAndSetInit();
        return FAggregateElementsCount;
      }
    }

    public string ChildrenCountsSet
    {
      get
      {
        if (FChildrenCountsSet == null)
          ChildrenCountsInvalidate();
        return FChildrenCountsSet;
      }
    }

    public HierarchyConfiguration HierarchyConfiguration
    {
      get
      {
        return FHierarchyConfig;
      }
    }

    public override bool IsGenerate
    {
      get
      {
        // IsGenerate is true only when the base allows generation and the configuration requests
        // it.
        return base.GenerateAllowed ? FHierarchyConfig.IsGenerate : false;
      }
    }

    public int MemberCount
    {
      get
      {
        // Fills FMemberCount and FTheOnlyMember in the same call, so this property and
        // TheOnlyMember always agree.
        if (FMemberCount < 0)
          FMemberCount = CheckSet(out FTheOnlyMember);
        return FMemberCount;
      }
    }

    public string ParentSetKeyRange
    {
      get
      {
        // Built without tabs unless SetInvalidate already stored the unfiltered key-range set
        // here.
        if (FParentSetKeyRange == null)
          FParentSetKeyRange = SelectionKeyRangeBuild(FHierarchyConfig.ID, FHierarchyConfig.SelectionKeyRange, false);
        return FParentSetKeyRange;
      }
    }

    public string Set
    {
      get
      {
        if (FSet == null)
          SetInvalidate();
        return FSet;
      }
    }

    public string SliceSet
    {
      get
      {
        if (FSliceSet == null)
        {
          // The slice uses an unlimited budget, so every qualifying top element is included.
          int maxItems = int.MaxValue;
          FSliceSet = this.SliceSetGet(ref maxItems);
        }
        return FSliceSet;
      }
    }

    public string TheOnlyMember
    {
      get
      {
        // Holds the single selected member only when CheckSet found exactly one; otherwise it is
        // null.
        if (FMemberCount < 0)
          FMemberCount = CheckSet(out FTheOnlyMember);
        return FTheOnlyMember;
      }
    }

    public string CaptionsSetGet(Dictionary<string, string> aLevels, out string aFormat, int aMaxItems)
    {

      // Always braces the member list, so an empty selection gives "{}". aFormat placeholders
      // index into this list.
      return "{" + SelectionTreeBuild(FHierarchyConfig.SelectionTree,  aLevels, out aFormat, aMaxItems) + "}";
    }

    public override void Reset()
    {
      // FTheOnlyMember is not cleared here, but it is rewritten on the next read because
      // FMemberCount returns to -1.
      base.Reset();
      FAggregateMember = null;
      FAggregateSet = null;
      FAggregateElementsCount = -1;
      FChildrenCountsSet = null;
      FMemberCount = -1;
      FParentSetKeyRange = null;
      FSet = null;
      FSliceSet = null;
    }

    #region Utils
    protected override string ParentSetGet()
    {
      // A new builder is created on every call, so the builder's own cache lasts only for that
      // call.
      return new ParentSetBuilder(this.FHierarchyConfig).ParentSetGet();
    }

    protected override string SelectionKeyRangeBuild(string aHierarchyID, SelectionKeyRangeConfiguration aKeyRangeConfig, bool aUseTabs)
    {
      string res = base.SelectionKeyRangeBuild(aHierarchyID, aKeyRangeConfig, aUseTabs);
      // When parent-child levels are configured, the base key-range set is aliased as "s" and
      // combined with the extra levels inside Hierarchize({...}).
      if (aKeyRangeConfig.ParentChildLevels != null && aKeyRangeConfig.ParentChildLevels.Count > 0)
      {
        string alias = "s";
        StringBuilder resSet = new StringBuilder();
        resSet.Append("Hierarchize");
        resSet.Append("\n");
        resSet.Append("({");
        resSet.Append("\n");
        resSet.Append("\t");
        resSet.Append(res);
        resSet.Append(" as ");
        resSet.Append(alias);
        foreach (KeyValuePair<string, bool> level in aKeyRangeConfig.ParentChildLevels)
        {
          resSet.Append(COMMA_ENTER);
          resSet.Append("\t");
          // A true value adds the ancestors of each member of s at that level (Generate(s,
          // Ancestors(s.CurrentMember, L))). A false value adds Descendants(s, L).
          if (level.Value)
          {
            resSet.Append("Generate(");
            resSet.Append(alias);
            resSet.Append(", ");
            resSet.Append("Ancestors(");
            resSet.Append(alias);
            resSet.Append(".CurrentMember, ");
            resSet.Append(level.Key);
            resSet.Append("))");
          }
          else
          {
            resSet.Append("Descendants(");
            resSet.Append(alias);
            resSet.Append(", ");
            resSet.Append(level.Key);
            resSet.Append(")");
          }
        }
        resSet.Append("\n");
        resSet.Append("})");
        return resSet.ToString();
      }
      return res;
    }

    protected override string SetNotFilteredGet(int aTabCount, bool aIsHierarchize)
    {
      string res = null;
      // -1 disables tabs. The tab flag also sets the starting indent passed to SetBuildTree.
      bool useTabs = aTabCount > -1;
      switch (FHierarchyConfig.SelectionKind)
      {
        case HierarchySelectionKindEnum.skTree:
          res = SetBuildTree(FHierarchyConfig.SelectionTree, useTabs, aIsHierarchize);
          break;
        case HierarchySelectionKindEnum.skMDX:
          res = SelectMDXFilter(FHierarchyConfig.SelectionMDX, useTabs).Trim();
          break;
        case HierarchySelectionKindEnum.skKeyRange:
          res = SelectionKeyRangeBuild(FHierarchyConfig.ID, FHierarchyConfig.SelectionKeyRange, useTabs);
          break;
      }

      // Text that does not already start with a brace is wrapped. With tabs it goes on separate
      // lines; for example aTabCount 1 gives "\t{\n" + set + "\n\t}".
      if (!string.IsNullOrEmpty(res) && res[0] != '{')
      {
        if (aTabCount != -1)
          res = StringUtils.StringRepeat("\t", aTabCount) + "{\n" + res + "\n" + StringUtils.StringRepeat("\t", aTabCount) + "}";
        else
          res = "{" + res + "}";
      }
      return res;
    }

    protected override void SetNotSortedCalculate()
    {
      // Uses the unfiltered text without the hierarchize flag. Tree and key-range kinds are
      // filtered, while MDX text is kept as written.
      string set = SetNotFilteredGet(-1, false);
      SetNotSorted = set;
      switch (FHierarchyConfig.SelectionKind)
      {
        case HierarchySelectionKindEnum.skTree:
        case HierarchySelectionKindEnum.skKeyRange:
          SetNotSorted = FilterBuild(FHierarchyConfig.ID, set, FHierarchyConfig.Filter);
          break;
      }
      if (SetNotSorted != string.Empty && SetNotSorted[0] != '{')
        SetNotSorted = "{" + SetNotSorted + "}";
    }

    protected override string SetSortedGet()
    {
      // Same as SetNotSortedCalculate, but tree and key-range sets are also passed through
      // SortedSetBuild.
      string res = SetNotFilteredGet(-1, false);
      switch (FHierarchyConfig.SelectionKind)
      {
        case HierarchySelectionKindEnum.skTree:
        case HierarchySelectionKindEnum.skKeyRange:
          res = SortedSetBuild(FHierarchyConfig.ID, FilterBuild(FHierarchyConfig.ID, res, FHierarchyConfig.Filter), FHierarchyConfig.Sorting);
          break;
      }
      if (res != string.Empty && res[0] != '{')
        res = "{" + res + "}";
      return res;
    }

    /// <summary>
    /// Проверить выборку:
    /// 1) выбран текущий и его детейsSelectMDXFilter
    /// 2) выбран только текущий
    /// 3) выбран(-ы) первый/не первый(-е) ребенок(-и)
    /// 4) ничего не выбрано
    /// </summary>
    /// <param name="aMemberOrLevel">Текущий или первый выбранный ребенок</param>
    /// <returns>Проверить кол-во выбранных элементов</returns>
    private int CheckSelected(SelectionTreeElementConfiguration aSelectionTreeElement, out string aMemberOrLevel)
    {
      // Any selected level in the element's own chain returns SET_SELECTED and discards the
      // member. Otherwise the count is the element itself plus its child elements.
      aMemberOrLevel = null;
      int countSelected = 0;
      if (aSelectionTreeElement.Selected)
      {
        countSelected = 1;
        aMemberOrLevel = aSelectionTreeElement.MemberID;
      }

      if (aSelectionTreeElement.ChildSet != null)
      {
        int count = 0;
        SelectionTreeSetConfiguration tmpCfg = aSelectionTreeElement.ChildSet;
        do
        {
          if (tmpCfg.Selected)
            count++;
          tmpCfg = tmpCfg.ChildSet;
        }
        while (tmpCfg != null);

        if (count > 0)
        {
          // Cleared because a level selection does not correspond to one member.
          aMemberOrLevel = null;
          return SET_SELECTED;
        }
      }
      else if (aSelectionTreeElement.ChildrenElements != null)
      {
        string tmpMemberOrLevel;
        int res = CheckSelected(aSelectionTreeElement.ChildrenElements, out tmpMemberOrLevel);
        // Returns early once more than one is found. A count of 2 means "several", not an exact
        // total.
        countSelected += res;
        if (countSelected > 1)
        {
          aMemberOrLevel = null;
          return countSelected;
        }
        // Reaching this with res == 1 means the element itself was not selected, so the single
        // selected child becomes the reported member.
        if (res == 1)
          aMemberOrLevel = tmpMemberOrLevel;
      }
      return countSelected;
    }

    /// <summary>
    /// Проверить кол-во ВЫБРАННЫХ элементов дерева выборки
    /// </summary>
    /// <param name="aElementConfigurationList">Список элементов дерева</param>
    /// <param name="aMemberOrLevel">Текущий или первый выбранный ребенок</param>
    /// <returns></returns>
    private int CheckSelected(SelectionTreeElementConfigurationList aElementConfigurationList, out string aMemberOrLevel)
    {
      // Sums per element and stops as soon as the total exceeds 1. The reported member is kept
      // only from an element that alone contributed exactly one.
      aMemberOrLevel = null;
      int res = 0;
      foreach (SelectionTreeElementConfiguration tmpCfg in aElementConfigurationList)
      {
        string elementMemberOrLevel;
        int set = CheckSelected(tmpCfg, out elementMemberOrLevel);
        res += set;
        if (res > 1)
        {
          aMemberOrLevel = null;
          return res;
        }
        if (set == 1)
          aMemberOrLevel = elementMemberOrLevel;
      }
      return res;
    }

    #endregion Utils

    /// <summary>
    /// Построитель родительского множества выборки по уровням.
    /// </summary>
    private sealed class ParentSetBuilder
    {
      private readonly HierarchyConfiguration FHierarchyConfig;
      /// <summary>
      /// Maps each level ID to a pair: the member expressions of unselected entries on that level,
      /// and a flag telling whether anything on that level is selected.
      /// </summary>
      private readonly Dictionary<string, Pair<List<string>, bool>> FLevels;
      /// <summary>
      /// Null until ParentSetGet first builds it.
      /// </summary>
      private string FParentSet;

      public ParentSetBuilder(HierarchyConfiguration aHierarchyConfig)
      {
        FHierarchyConfig = aHierarchyConfig;
        FLevels = new Dictionary<string, Pair<List<string>, bool>>();
      }

      /// <summary>
      /// A selected entry only sets its level's flag, creating the entry if it is missing, and adds
      /// no member. An unselected element adds its member. An unselected level in a chain adds
      /// Descendants(parent, level), or level.Members when there is no parent.
      /// </summary>
      private void LevelAdd(string aLevelID, string aMember, bool aSelected, bool aIsMember)
      {
        if (aSelected)
        {
          if (FLevels.ContainsKey(aLevelID))
            FLevels[aLevelID].Second = true;
          else
            FLevels.Add(aLevelID, new Pair<List<string>, bool>(new List<string>(), true));
          return;
        }

        List<string> members;
        if (FLevels.ContainsKey(aLevelID))
          members = FLevels[aLevelID].First;
        else
        {
          members = new List<string>();
          FLevels.Add(aLevelID, new Pair<List<string>, bool>(members, false));
        }
        if (aIsMember)
          members.Add(aMember);
        else
          members.Add(aMember != null ? "Descendants(" + aMember + ", " + aLevelID + ")" : aLevelID + ".Members");
      }

      private void ElementListAdd(SelectionTreeElementConfigurationList aElementConfigurationList)
      {
        foreach (SelectionTreeElementConfiguration element in aElementConfigurationList)
          ElementAdd(element);
      }

      private void ElementAdd(SelectionTreeElementConfiguration aSelectionTreeElement)
      {
        // Every element is recorded, then either its child elements or its level chain are
        // visited, never both.
        LevelAdd(aSelectionTreeElement.LevelID, aSelectionTreeElement.MemberID, aSelectionTreeElement.Selected, true);
        if (aSelectionTreeElement.ChildrenElements != null)
          ElementListAdd(aSelectionTreeElement.ChildrenElements);
        else if (aSelectionTreeElement.ChildSet != null)
          SetAdd(aSelectionTreeElement.MemberID, aSelectionTreeElement.ChildSet);
      }

      private void SetAdd(string aMember, SelectionTreeSetConfiguration aSetConfiguration)
      {
        // The same parent member is carried down the whole chain, so each level's Descendants term
        // starts from it.
        LevelAdd(aSetConfiguration.LevelId, aMember, aSetConfiguration.Selected, false);
        if (aSetConfiguration.ChildSet != null)
          SetAdd(aMember, aSetConfiguration.ChildSet);
      }

      private string ParentSetBuild()
      {
        // Only tree selections have a parent set; other kinds give an empty string.
        if (FHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skTree)
          return TreeParentSetBuild();
        return string.Empty;
      }

      private string TreeParentSetBuild()
      {
        SelectionTreeConfiguration selectionTree = FHierarchyConfig.SelectionTree;
        if (selectionTree.ElementConfigurationList != null)
          ElementListAdd(selectionTree.ElementConfigurationList);
        else if (selectionTree.SetConfiguration != null)
          SetAdd(null, selectionTree.SetConfiguration);

        StringBuilder res = new StringBuilder();
        bool hasItems = false;
        res.Append("{");
        bool started = false;
        foreach (KeyValuePair<string, Pair<List<string>, bool>> level in FLevels)
        {
          // Output starts at the first level, in the dictionary's enumeration order, that has a
          // selection or equals TopVisibleLevel. The started flag then keeps every later level
          // included as well.
          if (started || level.Value.Second || FHierarchyConfig.TopVisibleLevel == level.Key)
          {
            foreach (string item in level.Value.First)
            {
              if (hasItems)
                res.Append(", ");
              res.Append(item);
              hasItems = true;
            }
            started = true;
          }
        }
        res.Append("}");
        // Returns an empty string rather than "{}" when no level contributed members.
        if (!hasItems)
          return string.Empty;
        return res.ToString();
      }

      public string ParentSetGet()
      {
        // Built once per builder instance.
        if (FParentSet == null)
          FParentSet = ParentSetBuild();
        return FParentSet;
      }
    }
  }
}
