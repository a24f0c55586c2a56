/*
 * Static helpers for the calculated measure, member and set designers, in three groups. The
 * name-conflict checks scan a collection for another item with the same ID, reduce what they find
 * to a code of 0, 1 or 2, and turn that code into a message box and a yes/no answer. The
 * parent-member helpers rebuild a MemberEditElementCollection for a hierarchy and walk down it one
 * ID at a time, fetching each level as needed. They fill the OlapEdit control only once the whole
 * path is found. The MDX helpers return expression strings for parallel-period, growth, rolling
 * and period-to-date calculations from the measure, hierarchy and level names passed in.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using LorsaZo.Olap.Designer;
using LorsaZo.Olap.MemberEdit;

using FormsFramework.Windows.Forms;

using FrameworkBase.Utils;

using OlapFormsFramework.Windows.Forms;

using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
    public static class CalculatedMemberUtils
    {
        /// <summary>
        /// Returns 0 when no other measure uses aID, 1 for a soft clash the user may override, and
        /// 2 for a hard clash. A match with the same UniqueID is the item being edited, so it is
        /// skipped. Any matching measure that is not a DesignerCalculationObject is a hard clash at
        /// once. A matching designer calculation is a hard clash only when aType is not ordered
        /// before its MeasureType in the enum.
        /// </summary>
        private static int MeasureConflictGet(OlapFramework.Olap.Metadata.OlapMeasureCollectionBase aMeasures, string aUniqueID, string aID, OlapFramework.Olap.Metadata.OlapMeasureType aType,
                                                                                  out string aCaption)
        {
  // aCaption stays null when nothing matches, and also when the first match is a non-calculated
  // measure that returns 2 straight away.
  aCaption = null;
                int result = 0;
                foreach (OlapMeasureObjectBase measure in aMeasures.Values)
                    if (measure.ID == aID && measure.UniqueID != aUniqueID)
                    {
                        if (measure is DesignerCalculationObject)
                        {
                            aCaption = measure.Caption;
                            if (aType <= measure.MeasureType)
                                return 2;
                            // The scan goes on after a soft clash, so a later match can still
                            // raise the result to 2. Each later calculated match also overwrites
                            // aCaption, so the caption shown belongs to the last soft clash found.
                            result = 1;
                        }
                        else
                            return 2; 
                    }
                return result;
        }

        /// <summary>
        /// Uses the same 0/1/2 scheme as MeasureConflictGet. Every entry here is a selector
        /// calculated member, so there is no immediate hard-clash branch and only the MemberType
        /// order decides between 1 and 2.
        /// </summary>
        private static int MemberConflictGet(LorsaZo.Olap.Selector.SelectorCalculatedMemberCollection aMembers, string aUniqueID, string aID,
                                                                                   OlapMemberTypeEnum aType, out string aCaption)
        {
  aCaption = null;
                int result = 0;
                foreach (LorsaZo.Olap.Selector.SelectorCalculatedMemberObject member in aMembers.Values)
                    if (member.ID == aID && member.UniqueID != aUniqueID)
                    {
                        aCaption = member.Caption;
                        if (aType <= member.MemberType)
                            return 2; 
                        result = 1;
                    } 
                return result;
        }

        /// <summary>
        /// Uses the same scheme as MeasureConflictGet. A same-ID set that is not a
        /// DesignerCalculatedSetObject is always a hard clash, while a calculated set is ranked by
        /// comparing SetType order.
        /// </summary>
        private static int SetConflictGet(OlapSetCollectionBase aSets, string aUniqueID, string aID, OlapSetType aType, out string aCaption)
        {
  aCaption = null;
                int result = 0;
                foreach (OlapSetObjectBase set in aSets.Values)
                    if (set.ID == aID && set.UniqueID != aUniqueID)
                    {
                        if (set is DesignerCalculatedSetObject)
                        {
                            aCaption = set.Caption;
                            if (aType <= set.SetType)
                                return 2; 
                            result = 1;
                        }
                        else
                            return 2; 
                    }
                return result;
        }

        /// <summary>
        /// Finds the level just below aItem. For a member at LevelNumber 1 it looks for level
        /// number 2. For any item that is not a member, such as the hierarchy itself, it looks for
        /// level number 0. Returns null when no level has that number, for example below the
        /// deepest level.
        /// </summary>
        public static string LevelGet(OlapHierarchyObjectBase aHierarchy, OlapMetadataObjectBase aItem)
        {
  string hierarchyID = aHierarchy.ID;
                DesignerHierarchyObject hierarchy =
                       new DesignerHierarchyObject(hierarchyID, aHierarchy.Caption);
                {
  // The levels are read from a fresh copy rather than from aHierarchy. Connection, cube, database
  // and dimension are copied before Fetch so that the copy resolves against the same cube.
  hierarchy.ConnectionInfo = aHierarchy.ConnectionInfo;
                    hierarchy.Cube = aHierarchy.Cube;
                    hierarchy.Database = aHierarchy.Database;
                    hierarchy.Dimension = aHierarchy.Dimension;
                    hierarchy.Children.ManualFetchModeSet(false);
                    hierarchy.Children.Fetch();
                    OlapMemberObjectBase member = aItem as OlapMemberObjectBase;
                    foreach (OlapLevelObjectBase level in hierarchy.Children.Values)
                        if (level.LevelNumber == (member != null ? member.LevelNumber + 1 : 0))
                            return level.ID;
                    return null;
                }
        }

        /// <summary>
        /// A true result tells the caller the ID is taken and it should stop. Code 1 asks a Yes/No
        /// question whose text includes the clashing caption, and answering Yes returns false so
        /// the caller goes ahead. Code 2 only informs the user and always returns true.
        /// </summary>
        public static bool MeasureExists(IWin32Window aOwner, OlapMeasureCollectionBase aMeasures, string aUniqueID, string aID,
                                         OlapMeasureType aType)
        {
  int conflict = MeasureConflictGet(aMeasures, aUniqueID, aID, aType, out var caption);
                switch (conflict)
                {
                    case 0:
                        return false;
                    case 1:
                        return AdvancedMessageBox.Show(aOwner,
                                                       string.Format(
                                                           ResourceUtils.StringGet("CalculatedMemberUtils_CalculatedMeasure_Message_Disable",
                                                                                   typeof(CalculatedMemberUtils).Assembly), caption), null,
                                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
                    case 2:
                        AdvancedMessageBox.Show(aOwner,
                                                ResourceUtils.StringGet("CalculatedMemberUtils_CalculatedMeasure_Message_NotCreate",
                                                                        typeof(CalculatedMemberUtils).Assembly), null, MessageBoxButtons.OK,
                                                MessageBoxIcon.Asterisk);
                        return true;
                    default:
                        return false;
                }
        }

        /// <summary>
        /// Applies the same dialog and return rules as MeasureExists to calculated members, using
        /// the member-specific resource strings.
        /// </summary>
        public static bool MemberExists(IWin32Window aOwner, LorsaZo.Olap.Selector.SelectorCalculatedMemberCollection aMembers,
                                        string aUniqueID, string aID, OlapMemberTypeEnum aType)
        {
  int conflict = MemberConflictGet(aMembers, aUniqueID, aID, aType, out var caption);
                switch (conflict)
                {
                    case 0:
                        return false;
                    case 1:
                        return AdvancedMessageBox.Show(aOwner,
                                                       string.Format(
                                                           ResourceUtils.StringGet("CalculatedMemberUtils_CalculatedMember_Message_Disable",
                                                                                   typeof(CalculatedMemberUtils).Assembly), caption), null,
                                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
                    case 2:
                        AdvancedMessageBox.Show(aOwner,
                                                ResourceUtils.StringGet("CalculatedMemberUtils_CalculatedMember_Message_NotCreate",
                                                                        typeof(CalculatedMemberUtils).Assembly), null, MessageBoxButtons.OK,
                                                MessageBoxIcon.Asterisk);
                        return true;
                    default:
                        return false;
                }
        }

        /// <summary>
        /// An empty or null ID clears the selection. Otherwise the ancestor list of aParentMemberID
        /// is fetched and followed from the root collection, with each entry looked up among the
        /// children of the previous match. The list must therefore run from the top level down.
        /// </summary>
        public static void ParentMemberSet(string aParentMemberID, OlapMetadataObjectBase aParentHierarchy, OlapEdit aParentMember,
                                           Dictionary<string, int> aMaxLevelNumbers)
        {
  if (!string.IsNullOrEmpty(aParentMemberID))
                {
  // When aParentHierarchy is not a hierarchy, or any ancestor cannot be found, the method returns
  // without touching aParentMember, so its previous selection and data stay in place.
  if (aParentHierarchy is OlapHierarchyObjectBase hierarchy)
                    {
  System.Collections.IList ancestors =
                            MDXExecuter.Instance.AncestorsOfMemberFetch(hierarchy.ConnectionInfo, hierarchy.Database, hierarchy.Cube, hierarchy.ID, aParentMemberID,
                                                                        false);
                        // aMaxLevelNumbers must hold an entry for hierarchy.ID; the dictionary
                        // indexer throws if it is missing.
                        OlapMetadataCollectionBase rootCollection = new MemberEditElementCollection(hierarchy.ConnectionInfo, hierarchy.Database, hierarchy.Cube, hierarchy.Dimension, hierarchy.ID,
                                                                             null, aMaxLevelNumbers[hierarchy.ID]);
                        OlapMetadataCollectionBase collection = rootCollection;
                        if (!collection.IsFetched)
                            collection.Fetch();
                        for (int i = 0; i < ancestors.Count; i++)
                        {
  collection.Find((string)ancestors[i], out object found);
                            if (found is OlapMemberObjectBase member)
                            {
  // DataInit is deferred until the last ancestor is found, so the control is only bound to
  // rootCollection once the whole path resolves. The selected item is that last entry.
  if (i == ancestors.Count - 1)
                                {
  aParentMember.DataInit(rootCollection, OlapEditMode.oemHierarchies, aMaxLevelNumbers[hierarchy.ID]);
                                    aParentMember.SelectedItem = member;
                                    return;
                                }
                                // Descending replaces the search scope with this member's
                                // children, which are fetched on demand.
                                collection = member.Children;
                                if (!collection.IsFetched)
                                    collection.Fetch();
                            }
                            else
                                break;
                        }
                    }
                }
                else
                    aParentMember.SelectedItem = null;
        }

        /// <summary>
        /// Builds a path string by prepending each ID while walking ParentObject upward. For
        /// example, a member "[B]" whose parent is member "[A]" gives "[A][B]". The walk stops at
        /// the first parent that is not a member, and an aItem that is not a member gives an empty
        /// string.
        /// </summary>
        public static string ParentsGet(OlapMetadataObjectBase aItem)
        {
  string parents = string.Empty;
                for (OlapMetadataObjectBase item = aItem; item is OlapMemberObjectBase; item = item.ParentObject)
                {
  string itemID = item.ID;
                    parents = itemID + parents;
                }
                return parents;
        }

        /// <summary>
        /// Reverses ParentsGet: it splits the path string into IDs and walks down from the root
        /// collection, like ParentMemberSet. Unlike ParentMemberSet, an empty string leaves the
        /// current selection as it is.
        /// </summary>
        public static void ParentsSet(string aParents, OlapMetadataObjectBase aParentHierarchy, OlapEdit aParentMember,
                                      Dictionary<string, int> aMaxLevelNumbers)
        {
  if (!string.IsNullOrEmpty(aParents))
                    if (aParentHierarchy is OlapHierarchyObjectBase hierarchy)
                    {
  // Character 2 is inserted as a separator at each "][" boundary, so "[A][B][C]" becomes "[A]",
  // "[B]" and "[C]". RemoveEmptyEntries drops empty pieces.
  string[] parentIDs = aParents.Replace("][", "]" + (char)2 + "[").Split(new char[] { (char)2 }, StringSplitOptions.RemoveEmptyEntries);
                        OlapMetadataCollectionBase rootCollection = new MemberEditElementCollection(hierarchy.ConnectionInfo, hierarchy.Database, hierarchy.Cube, hierarchy.Dimension, hierarchy.ID,
                                                                             null, aMaxLevelNumbers[hierarchy.ID]);
                        OlapMetadataCollectionBase collection = rootCollection;
                        if (!collection.IsFetched)
                            collection.Fetch();
                        for (int
                            i = 0;
                            i < parentIDs.Length;
                            i++)
                        {
  // If an ID is not found at its level the loop breaks, and aParentMember is left unchanged.
  collection.Find(parentIDs[i], out object found);
                            if (found is OlapMemberObjectBase member)
                            {
  if (i == parentIDs.Length - 1)
                                {
  aParentMember.DataInit(rootCollection, OlapEditMode.oemHierarchies, aMaxLevelNumbers[hierarchy.ID]);
                                    aParentMember.SelectedItem = member;
                                    return;
                                }
                                collection = member.Children;
                                if (!collection.IsFetched)
                                    collection.Fetch();
                            }
                            else
                                break;
                        }
                    }
        }

        /// <summary>
        /// Applies the same dialog and return rules as MeasureExists to calculated sets, using the
        /// set-specific resource strings.
        /// </summary>
        public static bool SetExists(IWin32Window aOwner, OlapSetCollectionBase aSets, string aUniqueID, string aID, OlapSetType aType)
        {
  int conflict = SetConflictGet(aSets, aUniqueID, aID, aType, out var caption);
                switch (conflict)
                {
                    case 0:
                        return false;
                    case 1:
                        return AdvancedMessageBox.Show(aOwner,
                                                       string.Format(
                                                           ResourceUtils.StringGet("CalculatedMemberUtils_CalculatedSet_Message_Disable",
                                                                                   typeof(CalculatedMemberUtils).Assembly), caption), null,
                                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
                    case 2:
                        AdvancedMessageBox.Show(aOwner,
                                                ResourceUtils.StringGet("CalculatedMemberUtils_CalculatedSet_Message_NotCreate",
                                                                        typeof(CalculatedMemberUtils).Assembly), null, MessageBoxButtons.OK,
                                                MessageBoxIcon.Asterisk);
                        return true;
                    default:
                        return false;
                }
        }

        /// <summary>
        /// Placeholders are {0} level, {1} periods, {2} hierarchy and {3} measure. With level
        /// "[Date].[Year]", 1 period, hierarchy "[Date].[Calendar]" and measure
        /// "[Measures].[Sales]", pptValue gives "(ParallelPeriod([Date].[Year], 1,
        /// [Date].[Calendar].CurrentMember), [Measures].[Sales])". An unlisted type returns null.
        /// </summary>
        public static string MDXParallelPeriodGet(ParallelPeriodType aParallelPeriodType, string aMeasure, string aHierarchy, string aLevel,
                                                  int aPeriods)
        {
  string expression = null;
                switch (aParallelPeriodType)
                {
                    case ParallelPeriodType.pptValue:
                        expression = string.Format("(ParallelPeriod({0}, {1}, {2}.CurrentMember), {3})", aLevel, aPeriods, aHierarchy, aMeasure);
                        break;
                    case ParallelPeriodType.pptGrowth:
                        // The growth case subtracts the parallel-period tuple from the
                        // current-member tuple.
                        expression = string.Format("({2}.CurrentMember, {3}) - (ParallelPeriod({0}, {1}, {2}.CurrentMember), {3})", aLevel, aPeriods,
                                           aHierarchy, aMeasure);
                        break;
                    case ParallelPeriodType.pptGrowthPercent:
                        // The percentage case divides that same difference by the parallel-period
                        // value, giving a fraction, such as 0.1 for ten percent, rather than a
                        // value multiplied by 100.
                        expression = string.Format(
                            "(({2}.CurrentMember, {3}) - (ParallelPeriod({0}, {1}, {2}.CurrentMember), {3})) " +
                            "/ (ParallelPeriod({0}, {1}, {2}.CurrentMember), {3})", aLevel, aPeriods, aHierarchy, aMeasure);
                        break;
                }
                return expression;
        }

        /// <summary>
        /// Both cases compare the current member with the previous one, reached by Lag(1). The IIF
        /// guard returns NULL when there is no previous member, such as the first period, instead
        /// of subtracting from an empty tuple.
        /// </summary>
        public static string MDXGrowthGet(GrowthType aGrowthType, string aMeasure, string aHierarchy)
        {
  string expression = null;
                switch (aGrowthType)
                {
                    case GrowthType.gtAbsolute:
                        expression = string.Format("({0}.CurrentMember, {1}) - ({0}.CurrentMember.Lag(1), {1})", aHierarchy, aMeasure);
                        break;
                    // The percentage case divides the change by the previous period's value.
                    case GrowthType.gtPercent:
                        expression = string.Format("(({0}.CurrentMember, {1}) - ({0}.CurrentMember.Lag(1), {1})) / ({0}.CurrentMember.Lag(1), {1})",
                                           aHierarchy, aMeasure);
                        break;
                }
                return string.Format("IIF ({0}.CurrentMember.Lag(1) IS NULL, NULL, {1})", aHierarchy, expression);
        }

        /// <summary>
        /// LastPeriods(n, CurrentMember) takes the n periods ending at and including the current
        /// member. With aPeriods 3 the result is the sum or the average over the current period and
        /// the two before it. An unlisted operation returns null.
        /// </summary>
        public static string MDXRollingGet(OperationType aOperationType, string aMeasure, string aHierarchy, int aPeriods)
        {
  string expression = null;
                switch (aOperationType)
                {
                    case OperationType.otTotal:
                        expression = string.Format("Sum(LastPeriods({0}, {1}.CurrentMember), {2})", aPeriods, aHierarchy, aMeasure);
                        break;
                    case OperationType.otAverage:
                        expression = string.Format("Avg(LastPeriods({0}, {1}.CurrentMember), {2})", aPeriods, aHierarchy, aMeasure);
                        break;
                }
                return expression;
        }

        public static string MDXRunningTotalGet(string aMeasure, RunningTotalType aRunningTotalType, OperationType aOperationType)
        {
  return null;
        }

        /// <summary>
        /// PeriodsToDate runs from the first member of the aLevel period that contains the current
        /// member up to the current member, giving year-to-date style totals or averages. An
        /// unlisted operation returns null.
        /// </summary>
        public static string MDXPeriodToDateGet(OperationType aOperationType, string aMeasure, string aHierarchy, string aLevel)
        {
  string expression = null;
                switch (aOperationType)
                {
                    case OperationType.otTotal:
                        expression = string.Format("Sum(PeriodsToDate({0}, {1}.CurrentMember), {2})", aLevel, aHierarchy, aMeasure);
                        break;
                    case OperationType.otAverage:
                        expression = string.Format("Avg(PeriodsToDate({0}, {1}.CurrentMember), {2})", aLevel, aHierarchy, aMeasure);
                        break;
                }
                return expression;
        } 
    }
}
