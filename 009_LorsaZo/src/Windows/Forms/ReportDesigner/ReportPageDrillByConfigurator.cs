/*
 * Builds the drill-by hierarchy configuration for a report page: an XML "Hierarchy" node with a
 * "Selection" subtree that leads from the top level of a hierarchy down to the drill-by level. The
 * public entry points take one of three routes. They copy an existing selection, or query members
 * through MDXExecuter and nest them by parent unique name, or nest the member list returned for a
 * single member. Where no concrete members are known for the levels down to the drill-by level,
 * whole-level set nodes are chained in their place, and the nodes at the drill-by level are the
 * ones flagged as selected.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner
{
    using LorsaZo.Exceptions;
    using FrameworkBase.Utils;
    using OlapFramework;
    using OlapFramework.Data;
    using OlapFramework.Olap;
    using OlapFramework.Olap.Metadata;
    using OlapFramework.Olap.MDX;
    using OlapFramework.Olap.MDX.Configuration;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;

    public static class ReportPageDrillByConfigurator
    {
        /// <summary>
        /// Fetches the members already cut to the drill-by level and builds the member tree from
        /// level 0 with no parent; the addLevel result is not used here.
        /// </summary>
        private static void LevelsCreate(OlapLevelObjectBase aDrillByLevel, XmlNode aSelection, List<string> aLevels, string aPageConfigXML, string aFirstMeasure, Dictionary<string, CalculationMDX> aCalculations, bool aIsTable)
        {
            IList<MemberItem> members = GetMembersForDrillBy(aDrillByLevel, aPageConfigXML, aFirstMeasure, aCalculations, aIsTable);
            bool addLevel = false;
            LevelsCreate(aSelection, members, aLevels, aDrillByLevel.LevelNumber, 0, null, ref addLevel);
        }

        private static XmlNode ElementCreate(XmlNode aElement, MemberItem aMemberInfo, bool hasChildren, bool allMemberSelected)
        {
            return OlapConfiguratorBase.ElementConfigurationAdd(aElement, aMemberInfo.LevelName, aMemberInfo.UniqueName, aMemberInfo.Caption, (aMemberInfo.Type == (int)OlapMemberTypeEnum.Formula) ? OlapMemberTypeEnum.Formula : OlapMemberTypeEnum.Regular, hasChildren, allMemberSelected);
        }

        /// <summary>
        /// Appends a "Hierarchy" child marked as a member hierarchy with tree selection, flags
        /// parent-child hierarchies, and hands back its empty "Selection" child through aSelection
        /// so callers can hang elements under it.
        /// </summary>
        private static XmlNode HierarchyCreate(XmlNode aConfiguration, OlapHierarchyObjectBase aMdxHierarchy, out XmlNode aSelection)
        {
            XmlNode configurationHierarchy = XmlUtils.ChildNodeCreate(aConfiguration, "Hierarchy");
            XmlUtils.AttributeValueSet(configurationHierarchy, "ID", aMdxHierarchy.ID);
            XmlUtils.AttributeValueSet(configurationHierarchy, "Kind", HierarchyKindEnum.hkMember);
            XmlUtils.AttributeValueSet(configurationHierarchy, "SelectionKind", HierarchySelectionKindEnum.skTree);
            if (aMdxHierarchy.IsParentChild)
            {
                XmlUtils.AttributeValueSet(configurationHierarchy, "IsParentChild", true);
            }
            aSelection = XmlUtils.ChildNodeAdd(configurationHierarchy, "Selection");
            return configurationHierarchy;
        }

        private static IList<MemberItem> GetMembersForDrillBy(OlapLevelObjectBase aDrillByLevel, string aPageConfigXML, string aFirstMeasure, Dictionary<string, CalculationMDX> aCalculations, bool aIsTable)
        {
            MDXExecuter mdxExecuter = MDXExecuter.Instance;
            OlapConnectionInfo olapConnectionInfo = aDrillByLevel.ConnectionInfo;

            string catalog = aDrillByLevel.Database;
            IList<MemberItem> members = mdxExecuter.MembersForDrillByGet(olapConnectionInfo, catalog, aPageConfigXML, aFirstMeasure, aCalculations, aDrillByLevel.Hierarchy, aIsTable);
            // Walks backwards so that removing a member does not shift the items still to be
            // checked; members deeper than the drill-by level are dropped, so with drill level 1 a
            // level-2 member is removed.
            for (int i = members.Count - 1; i >= 0; i--)
            {
                MemberItem m = members[i];
                if (m.LevelNumber > aDrillByLevel.LevelNumber)
                {
                    members.Remove(m);
                }
            }
            return members;
        }

        /// <summary>
        /// Chooses how to fill the selection. A "Set" configuration, a tree selection that has a
        /// "Filter" child, or a grid selection all rebuild members from the query. A tree selection
        /// without a filter is copied from its existing "Selection" child, and any other selection
        /// kind leaves the selection empty.
        /// </summary>
        public static XmlNode ContextPrepare(OlapLevelObjectBase aDrillByLevel, XmlNode aConfiguration, string aPageConfigXML, string aFirstMeasure, Dictionary<string, CalculationMDX> aCalculations, bool aIsTable)
        {
            OlapHierarchyObjectBase mdxHierarchy = (OlapHierarchyObjectBase) aDrillByLevel.ParentObject;
            XmlNode selection;
            XmlNode hierarchy = HierarchyCreate(aConfiguration, mdxHierarchy, out selection);
            List<string> levels = new List<string>();
            // Level IDs are collected in the order of the hierarchy's children and are later
            // indexed by level number, so position i is read as level i.
            foreach (OlapLevelObjectBase level in mdxHierarchy.Children.Values)
            {
                levels.Add(level.ID);
            }
            if (aConfiguration.Name == "Set")
            {
                LevelsCreate(aDrillByLevel, selection, levels, aPageConfigXML, aFirstMeasure, aCalculations, aIsTable);
                return hierarchy;
            }
            // A missing SelectionKind attribute counts as a tree selection.
            HierarchySelectionKindEnum selectionKind = (HierarchySelectionKindEnum) XmlUtils.AttributeEnumGet(aConfiguration, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree);
            if (selectionKind == HierarchySelectionKindEnum.skTree)
            {
                if (XmlUtils.ChildNodeFind(aConfiguration, "Filter") != null)
                {
                    LevelsCreate(aDrillByLevel, selection, levels, aPageConfigXML, aFirstMeasure, aCalculations, aIsTable);
                    return hierarchy;
                }
                XmlNode structure = XmlUtils.ChildNodeFind(aConfiguration, "Selection");
                SelectionCreate(selection, structure, levels, aDrillByLevel.LevelNumber, 0);
                return hierarchy;
            }
            if (selectionKind == HierarchySelectionKindEnum.skGrid)
            {
                LevelsCreate(aDrillByLevel, selection, levels, aPageConfigXML, aFirstMeasure, aCalculations, aIsTable);
            }
            return hierarchy;
        }

        /// <summary>
        /// Nests the members returned for aMemberID, each element inside the previous one, because
        /// hierarchySelection is replaced by the element just created. Throws ExceptionDrillBy when
        /// no members come back.
        /// </summary>
        public static XmlNode ControlConfigurationCreate(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy, string aMemberID, bool aIsCalculatedMember, bool aHasChildren)
        {
            IList members = OlapConfiguratorBase.MembersGet(aHierarchy, aMemberID, aIsCalculatedMember);
            if (members.Count == 0)
            {
                throw new ExceptionDrillBy();
            }
            XmlNode hierarchySelection;
            XmlNode hierarchy = HierarchyCreate(aConfiguration, aHierarchy, out hierarchySelection);
            for (int i = 0; i < members.Count; i++)
            {
                // Every element but the last is marked as having children; only the last takes
                // aHasChildren and is marked selected. For three members the chain is 0 > 1 > 2
                // with only 2 selected.
                bool addLevel = (i != members.Count - 1) ? true : aHasChildren;
                bool allMemberSelected = i == members.Count - 1;
                hierarchySelection = ElementCreate((XmlNode) hierarchySelection, (MemberItem) members[i], addLevel, allMemberSelected);
            }
            return hierarchy;
        }

        /// <summary>
        /// Works like ControlConfigurationCreate, but cuts or extends the member chain so that it
        /// ends at the drill-by level, by comparing the drill-by level number with the member's
        /// level number.
        /// </summary>
        public static XmlNode DrillByControlConfigurationCreate(OlapLevelObjectBase aDrillByLevel, XmlNode aXmlConfiguration, OlapLevelObjectBase aMemberLevel, string aMemberID, bool aIsCalculatedMember, bool aHasChildren)
        {
            OlapHierarchyObjectBase mdxHierarchy = (OlapHierarchyObjectBase) aDrillByLevel.ParentObject;
            IList members = OlapConfiguratorBase.MembersGet(mdxHierarchy, aMemberID, aIsCalculatedMember);
            if (members.Count == 0)
            {
                throw new ExceptionDrillBy();
            }
            XmlNode hierarchySelection;
            XmlNode hierarchy = HierarchyCreate(aXmlConfiguration, mdxHierarchy, out hierarchySelection);
            if (aDrillByLevel.LevelNumber < aMemberLevel.LevelNumber)
            {
                // Drill-by level above the member: only members[0] through members[drill level]
                // are nested, so members[i] is taken as the member at level i. With drill level 1
                // and member level 3, members 0 and 1 are added and 1 is selected.
                for (int i = 0; i <= aDrillByLevel.LevelNumber; i++)
                {
                    hierarchySelection = ElementCreate(hierarchySelection, (MemberItem) members[i], true, i == aDrillByLevel.LevelNumber);
                }
                return hierarchy;
            }
            if (aDrillByLevel.LevelNumber == aMemberLevel.LevelNumber)
            {
                // Same level: the whole chain is nested as in ControlConfigurationCreate.
                for (int i = 0; i <= (members.Count - 1); i++)
                {
                    bool addLevel = (i != (members.Count - 1)) ? true : aHasChildren;
                    hierarchySelection = ElementCreate(hierarchySelection, (MemberItem) members[i], addLevel, i == (members.Count - 1));
                }
                return hierarchy;
            }
            if (aDrillByLevel.LevelNumber <= aMemberLevel.LevelNumber)
            {
                return hierarchy;
            }
            // Drill-by level below the member: the full chain is nested with nothing selected,
            // then level sets fill the remaining levels. With two members and drill level 3, sets
            // for levels 2 and 3 follow, and level 3 is selected.
            List<OlapLevelObjectBase> levels = mdxHierarchy.LevelsGet();
            for (int i = 0; i < members.Count; i++)
            {
                hierarchySelection = ElementCreate(hierarchySelection, (MemberItem) members[i], true, false);
            }
            for (int i = members.Count; i <= aDrillByLevel.LevelNumber; i++)
            {
                hierarchySelection = OlapConfiguratorBase.SetConfigurationAdd(hierarchySelection, levels[i].ID, levels[i].Caption, i < (levels.Count - 1), i == aDrillByLevel.LevelNumber, false);
            }
            return hierarchy;
        }

        /// <summary>
        /// Recursively builds the member tree under aSelection, consuming aMembers as it goes. At
        /// level 0 it takes every level-0 member; deeper, it takes members at aLevelNumber whose
        /// ParentUniqueName equals aParentUniqueName. aAddLevel tells the caller whether any member
        /// was placed.
        /// </summary>
        private static void LevelsCreate(XmlNode aSelection, IList<MemberItem> aMembers, IList<string> aLevels, int aDrillByLevelNumber, int aLevelNumber, string aParentUniqueName, ref bool aAddLevel)
        {
            for (int index = aMembers.Count - 1; index >= 0; index--)
            {
                MemberItem item = aMembers[index];
                if (((aLevelNumber == 0) && (item.LevelNumber == 0)) || ((item.LevelNumber == aLevelNumber) && (item.ParentUniqueName == aParentUniqueName)))
                {
                    aAddLevel = true;
                    // Removing the placed member keeps it from being matched again and shrinks
                    // later scans.
                    aMembers.Remove(item);
                    XmlNode element = ElementCreate(aSelection, item, aLevelNumber < (aLevels.Count - 1), aLevelNumber == aDrillByLevelNumber);
                    if (aLevelNumber < aDrillByLevelNumber)
                    {
                        bool childAdded = false;
                        LevelsCreate(element, aMembers, aLevels, aDrillByLevelNumber, aLevelNumber + 1, item.UniqueName, ref childAdded);
                        if (childAdded)
                        {
                            // The recursive call removed items, so positions below index may have
                            // moved; setting index to Count makes the loop, after its decrement,
                            // restart from the last remaining member.
                            index = aMembers.Count;
                        }
                        else
                        {
                            // A member with no queried children still gets whole-level sets down
                            // to the drill-by level.
                            LevelsCreateDefault(element, aLevels, aLevelNumber + 1, aDrillByLevelNumber);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chains one set node per level from aLevelNumber through the drill-by level, each inside
        /// the previous one, using the level ID as its caption; only the last is selected. When
        /// aLevelNumber is past the drill-by level nothing is added.
        /// </summary>
        private static void LevelsCreateDefault(XmlNode aStructure, IList<string> aLevels, int aLevelNumber, int aDrillByLevelNumber)
        {
            XmlNode node = aStructure;
            for (int i = aLevelNumber; i <= aDrillByLevelNumber; i++)
            {
                node = OlapConfiguratorBase.SetConfigurationAdd(node, aLevels[i], aLevels[i], i < (aLevels.Count - 1), i == aDrillByLevelNumber, false);
            }
        }

        /// <summary>
        /// Copies an existing selection tree level by level. Each "Element" is re-added with its
        /// level, member, caption and type. Below the drill-by level, a member whose Selected
        /// attribute is true or missing gets default level sets, and an unselected one is copied
        /// further from its own children. Any non-Element child turns into level sets from the
        /// current level.
        /// </summary>
        private static void SelectionCreate(XmlNode aSelection, XmlNode structure, IList<string> aLevels, int aDrillByLevelNumber, int aLevelNumber)
        {
            foreach (XmlNode level in structure.ChildNodes)
            {
                if (level.Name == "Element")
                {
                    string levelID = XmlUtils.AttributeStringGet(level, "LevelID", null);
                    string memberID = XmlUtils.AttributeStringGet(level, "MemberID", null);
                    string memberCaption = XmlUtils.AttributeStringGet(level, "Caption", string.Empty);
                    OlapMemberTypeEnum dataType = (OlapMemberTypeEnum) XmlUtils.AttributeEnumGet(level, "MemberType", typeof(OlapMemberTypeEnum), OlapMemberTypeEnum.Regular);
                    XmlNode element = OlapConfiguratorBase.ElementConfigurationAdd(aSelection, levelID, memberID, memberCaption, dataType, aLevelNumber < (aLevels.Count - 1), aLevelNumber == aDrillByLevelNumber);
                    if (aLevelNumber < aDrillByLevelNumber)
                    {
                        if (XmlUtils.AttributeBoolGet(level, "Selected", true))
                        {
                            LevelsCreateDefault(element, aLevels, aLevelNumber + 1, aDrillByLevelNumber);
                        }
                        else
                        {
                            SelectionCreate(element, level, aLevels, aDrillByLevelNumber, aLevelNumber + 1);
                        }
                    }
                }
                else
                {
                    LevelsCreateDefault(aSelection, aLevels, aLevelNumber, aDrillByLevelNumber);
                }
            }
        }
    }
}
