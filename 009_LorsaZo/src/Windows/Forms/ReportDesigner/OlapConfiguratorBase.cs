/*
 * Builds and rewrites XML selection configurations for an OLAP hierarchy: a Hierarchy node with
 * ID, Kind and SelectionKind, whose Selection child nests Element nodes for members and Set nodes
 * for whole levels. Advanced drill down and up, level selection and level listing edit this XML
 * directly. Item hide and sibling show load it into a SelectorHierarchyObject tree with
 * HierarchyObjectGet, change selection flags there and write it back with ConfigurationGet. Member
 * paths come from MDXExecuter ancestor queries and become chains of unselected Elements ending in
 * a selected Element or Set. A missing Selected attribute means selected, so writers emit it only
 * when false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;
using LorsaZo.Olap.Selector;

namespace LorsaZo.Windows.Forms.ReportDesigner
    {
    /// <summary>
    /// OLAP configurator base.
    /// </summary>
    public class OlapConfiguratorBase
        {
        //
        #region Constructor
        //
        #region OlapConfiguratorBase()

        /// <summary>
        /// Initializes a new instance of the <see cref="OlapConfiguratorBase"/> class.
        /// </summary>
        protected OlapConfiguratorBase()
            {
            }

        #endregion
        //
        #endregion
        //
        #region Methods
        //
        #region ConfigurationElementsAdd(OlapMetadataCollectionBase aCollection, XmlNode aParent, bool aOfflineMode)

        /// <summary>
        /// Configuration elements add.
        /// </summary>
        /// <param name="aCollection">A collection.</param>
        /// <param name="aParent">A parent.</param>
        /// <param name="aOfflineMode">if set to <c>true</c> [a offline mode].</param>
        protected static void ConfigurationElementsAdd(OlapMetadataCollectionBase aCollection, XmlNode aParent, bool aOfflineMode)
            {
            // Only a collection that has already been fetched is walked, so writing the
            // configuration never loads metadata; an unfetched child collection contributes
            // nothing.
            if (aCollection.IsFetched)
                {
                // Entries are cast to SelectorElementObject, so this method is for members.
                // ConfigurationGet and ConfigurationNodeAdd choose it only when the owner is not
                // collapsed.
                foreach (SelectorElementObject element in aCollection.Values)
                    {
                    // Each member decides for itself whether it is written and appended to
                    // aParent, so unselected members without selected descendants leave no trace.
                    ConfigurationNodeAdd(element, aParent, aOfflineMode);
                    }
                }
            }

        #endregion

        #region ConfigurationGet(SelectorHierarchyObject aHierarchy, XmlNode aNode)

        /// <summary>
        /// Configurations the get.
        /// </summary>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <param name="aNode">A node.</param>
        /// <returns></returns>
        protected static XmlNode ConfigurationGet(SelectorHierarchyObject aHierarchy, XmlNode aNode)
            {
            XmlNode result;
            // result and hierarchy are the same new node. It is filled from the selector tree,
            // while aNode still supplies the old Selection, Filter and Sorting.
            XmlNode hierarchy = result = XmlUtils.ChildNodeCreate(aNode, "Hierarchy");
            XmlUtils.AttributeValueSet(hierarchy, "ID", aHierarchy.ID);
            // The rebuilt configuration is always a metadata tree selection, whatever kind aNode
            // had before.
            XmlUtils.AttributeValueSet(hierarchy, "Kind", HierarchyKindEnum.hkMetadata);
            XmlUtils.AttributeValueSet(hierarchy, "SelectionKind", HierarchySelectionKindEnum.skTree);
            if (aHierarchy.IsParentChild)
                {
                XmlUtils.AttributeValueSet(hierarchy, "IsParentChild", true);
                }
            XmlNode selection = XmlUtils.ChildNodeAdd(hierarchy, "Selection");
            // Offline mode is read from the old Selection rather than passed in. It defaults to
            // false when aNode has no Selection, and it decides whether Set captions are written
            // below.
            bool aOfflineMode = false;
            XmlNode selectionConfigurationNode = XmlUtils.ChildNodeFind(aNode, "Selection");
            if (selectionConfigurationNode != null)
                {
                // Display options are copied only when non-empty, so an empty value in the old
                // configuration is dropped instead of being written as an empty attribute.
                string topVisibleLevel = XmlUtils.AttributeStringGet(selectionConfigurationNode, "TopVisibleLevel", string.Empty);
                string propertyToShow = XmlUtils.AttributeStringGet(selectionConfigurationNode, "PropertyToShow", string.Empty);
                aOfflineMode = XmlUtils.AttributeBoolGet(selectionConfigurationNode, "OfflineMode", false);
                if (!string.IsNullOrEmpty(topVisibleLevel))
                    {
                    XmlUtils.AttributeValueSet(selection, "TopVisibleLevel", topVisibleLevel);
                    }
                if (!string.IsNullOrEmpty(propertyToShow))
                    {
                    XmlUtils.AttributeValueSet(selection, "PropertyToShow", propertyToShow);
                    }
                if (aOfflineMode)
                    {
                    XmlUtils.AttributeValueSet(selection, "OfflineMode", true);
                    }
                }
            // A collapsed hierarchy holds level sets at its top instead of members, so its
            // children are written as Set nodes; otherwise they are written as Element nodes.
            if (aHierarchy.IsCollapsed)
                {
                ConfigurationSetsAdd(aHierarchy.Children, selection, aOfflineMode);
                }
            else
                {
                ConfigurationElementsAdd(aHierarchy.Children, selection, aOfflineMode);
                }
            // AppendChild moves a node that is already in a tree, so a non-empty Filter and
            // Sorting are taken out of aNode and placed under the new Hierarchy; empty ones stay
            // where they are.
            XmlNode configurationFilter = XmlUtils.ChildNodeFind(aNode, "Filter");
            if ((configurationFilter != null) && (configurationFilter.HasChildNodes))
                {
                hierarchy.AppendChild(configurationFilter);
                }
            XmlNode sorting = XmlUtils.ChildNodeFind(aNode, "Sorting");
            if ((sorting != null) && sorting.HasChildNodes)
                {
                hierarchy.AppendChild(sorting);
                }
            // A configuration with nothing selected and no non-empty Filter is reported as null;
            // Sorting alone does not keep it. Example: every member deselected but a Filter with
            // conditions still returns the Hierarchy.
            if (!selection.HasChildNodes)
                {
                if ((configurationFilter == null) || (!configurationFilter.HasChildNodes))
                    {
                    return null;
                    }
                }
            return result;
            }

        #endregion

        #region ConfigurationNodeAdd(SelectorElementObject aElement, XmlNode aParent, bool aOfflineMode)

        /// <summary>
        /// Configurations the node add.
        /// </summary>
        /// <param name="aElement">A element.</param>
        /// <param name="aParent">A parent.</param>
        /// <param name="aOfflineMode">if set to <c>true</c> [a offline mode].</param>
        protected static void ConfigurationNodeAdd(SelectorElementObject aElement, XmlNode aParent, bool aOfflineMode)
            {
            // A member's children are written only when they were loaded and the member is not
            // calculated, so children of calculated members are never serialized.
            bool flag = aElement.IsChildrenFetched && (!aElement.IsCalculatedMember);
            // Members that are neither selected nor expanded with loaded children are skipped
            // without creating a node.
            if (aElement.IsSelected || flag)
                {
                // HasChildNodes follows the estimated child count, not the loaded children, so a
                // member whose children were never fetched is still marked expandable.
                XmlNode node = ElementConfigurationCreate(aParent, aElement.Level, aElement.ID, aElement.Caption, aElement.MemberType, (aElement.EstimatedChildrenCount > 0), aElement.IsSelected);
                if (flag)
                    {
                    // A collapsed member's children are level sets, so they are written as Set
                    // nodes inside its Element.
                    if (aElement.IsCollapsed)
                        {
                        ConfigurationSetsAdd(aElement.Children, node, aOfflineMode);
                        }
                    else
                        {
                        ConfigurationElementsAdd(aElement.Children, node, aOfflineMode);
                        }
                    }
                // After recursion an unselected member is kept only as a path to selected
                // descendants. Example: an unselected member whose one loaded child is selected is
                // appended with Selected="false" and the child inside; with no selected child it
                // is dropped.
                if (aElement.IsSelected || node.HasChildNodes)
                    {
                    aParent.AppendChild(node);
                    }
                }
            }

        #endregion

        #region ConfigurationNodeAdd(SelectorSetObject aSet, XmlNode aParent, bool aOfflineMode)

        /// <summary>
        /// Configurations the node add.
        /// </summary>
        /// <param name="aSet">A set.</param>
        /// <param name="aParent">A parent.</param>
        /// <param name="aOfflineMode">if set to <c>true</c> [a offline mode].</param>
        protected static void ConfigurationNodeAdd(SelectorSetObject aSet, XmlNode aParent, bool aOfflineMode)
            {
            string levelID = aSet.ID;
            // Unlike a member, a set always gets a node. Its Caption is written only in offline
            // mode.
            XmlNode node = SetConfigurationCreate(aParent, levelID, aSet.Caption, (aSet.EstimatedChildrenCount > 0), aSet.IsSelected, aOfflineMode);
            // Children of a set are themselves sets, so recursion continues through
            // ConfigurationSetsAdd.
            if (aSet.IsChildrenFetched)
                {
                ConfigurationSetsAdd(aSet.Children, node, aOfflineMode);
                }
            // The same pruning rule as for members: the Set is appended only when it is selected
            // or something was written below it.
            if (aSet.IsSelected || node.HasChildNodes)
                {
                aParent.AppendChild(node);
                }
            }

        #endregion

        #region ConfigurationSetsAdd(OlapMetadataCollectionBase aCollection, XmlNode aParent, bool aOfflineMode)

        /// <summary>
        /// Configuration sets add.
        /// </summary>
        /// <param name="aCollection">A collection.</param>
        /// <param name="aParent">A parent.</param>
        /// <param name="aOfflineMode">if set to <c>true</c> [a offline mode].</param>
        protected static void ConfigurationSetsAdd(OlapMetadataCollectionBase aCollection, XmlNode aParent, bool aOfflineMode)
            {
            // Only fetched collections are written. Entries are cast to SelectorSetObject, so this
            // method is for children of collapsed owners and of other sets.
            if (aCollection.IsFetched)
                {
                foreach (SelectorSetObject set in aCollection.Values)
                    {
                    ConfigurationNodeAdd(set, aParent, aOfflineMode);
                    }
                }
            }

        #endregion

        #region CousinsHide(OlapMetadataCollectionBase aCollection, String aID)

        /// <summary>
        /// Cousinses the hide.
        /// </summary>
        /// <param name="aCollection">A collection.</param>
        /// <param name="aID">A id.</param>
        protected static void CousinsHide(OlapMetadataCollectionBase aCollection, String aID)
            {
            // Deselects every item whose ID differs from aID and everything below it, at any
            // depth. The item with the matching ID keeps its selection and its subtree is not
            // visited.
            foreach (OlapMetadataObjectBase item in aCollection.Values)
                {
                if (item.ID != aID)
                    {
                    // Items are either members or sets; an item of another type keeps its
                    // selection but its children are still walked.
                    SelectorElementObject element = item as SelectorElementObject;
                    SelectorSetObject set = item as SelectorSetObject;
                    if (element != null)
                        {
                        element.IsSelected = false;
                        }
                    else
                        {
                        if (set != null)
                            {
                            set.IsSelected = false;
                            }
                        }
                    // Recursion happens only below non-matching items, so the matching item's
                    // descendants are left as they are.
                    CousinsHide(item.Children, aID);
                    }
                }
            }

        #endregion

        #region HierarchyObjectGet(XmlNode aConfiguration, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers)

        /// <summary>
        /// Hierarchies the object get.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevel">A level.</param>
        /// <param name="aCalculatedMembers">A calculated members.</param>
        /// <returns></returns>
        protected static SelectorHierarchyObject HierarchyObjectGet(XmlNode aConfiguration, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers)
            {
            // The level's parent object is taken as its hierarchy, which supplies the database,
            // hierarchy type and level list for the new selector root.
            OlapHierarchyObjectBase aHierarchy = (OlapHierarchyObjectBase)aLevel.ParentObject;
            SelectorHierarchyObject result = new SelectorHierarchyObject(aLevel.ConnectionInfo, aHierarchy.Database, aLevel.Cube, aLevel.Dimension, aLevel.Hierarchy, String.Empty,
                                                                         aHierarchy.HierarchyType, aHierarchy.LevelsGet(), aCalculatedMembers);
            // The first child of aConfiguration is treated as the Selection node. When it has
            // content, the name of its first child sets the mode of the whole top: a leading Set
            // means level sets, anything else means members, and the children are loaded from that
            // XML.
            if (aConfiguration.FirstChild.HasChildNodes)
                {
                result.IsCollapsed = aConfiguration.FirstChild.FirstChild.Name == "Set";
                result.Children.Fetch(aConfiguration.FirstChild);
                }
            // A set-based top is turned into explicit members here, so callers such as ItemFind
            // can match individual members at level 0.
            if (result.IsCollapsed)
                {
                // The current set tree is written into a scratch Sets node, and its first Set
                // serves as a template: its Selected value and its nested content are copied onto
                // every top-level member.
                XmlNode element = XmlUtils.ChildNodeCreate(aConfiguration, "Sets");
                ConfigurationSetsAdd(result.Children, element, false);
                // A template without a Selected attribute counts as selected.
                bool isSelected = XmlUtils.AttributeBoolGet(element.FirstChild, "Selected", true);
                result.IsCollapsed = false;
                // With IsCollapsed cleared, Fetch without XML loads the real top-level members.
                result.Children.Fetch();
                foreach (SelectorElementObject e in result.Children.Values)
                    {
                    // If the template Set has nested content, each member gets the same
                    // substructure; the name of the template's first child decides whether the
                    // member is collapsed. Example: Selection/Set L0/Set L1 gives every L0 member
                    // a collapsed child list holding a Set for L1.
                    if (element.FirstChild.HasChildNodes)
                        {
                        e.IsCollapsed = element.FirstChild.FirstChild.Name == "Set";
                        e.Children.Fetch(element.FirstChild);
                        }
                    // Every top-level member takes the template's selection state.
                    e.IsSelected = isSelected;
                    }
                }
            return result;
            }

        #endregion

        #region ItemFind(IList aIDs, OlapMetadataCollectionBase aCollection, int aIndex, XmlNode aConfiguration, out SelectorElementObject aElement)

        /// <summary>
        /// Items the find.
        /// </summary>
        /// <param name="aIDs">A ids.</param>
        /// <param name="aCollection">A collection.</param>
        /// <param name="aIndex">Index of a.</param>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aElement">A element.</param>
        /// <returns></returns>
        protected static bool ItemFind(IList aIDs, OlapMetadataCollectionBase aCollection, int aIndex, XmlNode aConfiguration, out SelectorElementObject aElement)
            {
            // The same search without loading unfetched collections on the way.
            return (ItemFind(aIDs, aCollection, aIndex, aConfiguration, out aElement, false));
            }

        /// <summary>
        /// Items the find.
        /// </summary>
        /// <param name="aIDs">A ids.</param>
        /// <param name="aCollection">A collection.</param>
        /// <param name="aIndex">Index of a.</param>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aElement">A element.</param>
        /// <param name="aAutoFetch">if set to <c>true</c> [a auto fetch].</param>
        /// <returns></returns>
        protected static bool ItemFind(IList aIDs, OlapMetadataCollectionBase aCollection, int aIndex, XmlNode aConfiguration, out SelectorElementObject aElement, bool aAutoFetch)
            {
            // aIDs is a path of member IDs from the top level down, and aIndex is the position
            // whose ID is looked for in aCollection.
            String id = (String)aIDs[aIndex];
            // With auto fetch an unloaded collection is fetched before the search; without it the
            // collection is searched as it stands.
            if (aAutoFetch)
                {
                if (!aCollection.IsFetched)
                    {
                    aCollection.Fetch();
                    }
                }
            foreach (SelectorElementObject e in aCollection.Values)
                {
                if (e.ID == id)
                    {
                    // Reaching the last ID of the path returns the member found at this depth.
                    if (aIndex + 1 == aIDs.Count)
                        {
                        aElement = e;
                        return (true);
                        }
                    // A collapsed member holds level sets, not members, so it is expanded into
                    // real child members with SetToElements before the next ID can be matched;
                    // aIndex is passed on as the level number given to those children.
                    if (e.IsCollapsed)
                        {
                        SetToElements(e, aConfiguration, aIndex);
                        }
                    // Once a member matches, the deeper search result is returned as is and the
                    // remaining siblings are not tried.
                    return (ItemFind(aIDs, e.Children, aIndex + 1, aConfiguration, out aElement, aAutoFetch));
                    }
                }
            // No member at this depth matched the ID, so the whole search fails with a null
            // element.
            aElement = null;
            return (false);
            }

        #endregion

        #region ItemSelect(XmlNode aConfiguration, String aHierarchy, IList aMembers, bool aHasChildren)

        /// <summary>
        /// Items the select.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <param name="aMembers">A members.</param>
        /// <param name="aHasChildren">if set to <c>true</c> [a has children].</param>
        /// <returns></returns>
        protected static XmlNode ItemSelect(XmlNode aConfiguration, String aHierarchy, IList aMembers, bool aHasChildren)
            {
            // Builds a new Hierarchy node in offline mode whose only selection is the last member
            // of aMembers, reached through its ancestors.
            XmlNode hierarchy = XmlUtils.ChildNodeCreate(aConfiguration, "Hierarchy");
            XmlUtils.AttributeValueSet(hierarchy, "ID", aHierarchy);
            XmlUtils.AttributeValueSet(hierarchy, "Kind", HierarchyKindEnum.hkMetadata);
            XmlUtils.AttributeValueSet(hierarchy, "SelectionKind", HierarchySelectionKindEnum.skTree);
            XmlNode element = XmlUtils.ChildNodeAdd(hierarchy, "Selection");
            XmlUtils.AttributeValueSet(element, "OfflineMode", true);
            // i counts positions so the last member can be recognised.
            Int32 i = 0;
            foreach (MemberItem mi in aMembers)
                {
                // Every member but the last is an unselected ancestor marked as having children;
                // only the last is selected, and its HasChildNodes comes from aHasChildren.
                // Example: members A, B, C give Selection/Element A (Selected=false)/Element B
                // (Selected=false)/Element C.
                bool isLast = i == (aMembers.Count - 1);
                // element is reassigned to the node just added, so each member nests inside the
                // previous one. A type equal to Formula is kept; every other type is written as
                // Regular.
                element = ElementConfigurationAdd(element, mi.LevelName, mi.UniqueName, mi.Caption, mi.Type == (Int32)OlapMemberTypeEnum.Formula ? OlapMemberTypeEnum.Formula : OlapMemberTypeEnum.Regular, (isLast ? aHasChildren : true), isLast);
                i++;
                }
            return hierarchy;
            }

        #endregion

        #region SetSelect(XmlNode aConfiguration, String aHierarchy, IList aMembers, String aLevelID, String aLevelCaption, bool aHasChildren)

        /// <summary>
        /// Sets the select.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <param name="aMembers">A members.</param>
        /// <param name="aLevelID">A level ID.</param>
        /// <param name="aLevelCaption">A level caption.</param>
        /// <param name="aHasChildren">if set to <c>true</c> [a has children].</param>
        /// <param name="aOfflineMode">if set to <c>true</c> [a offline mode].</param>
        /// <returns></returns>
        protected static XmlNode SetSelect(XmlNode aConfiguration, String aHierarchy, IList aMembers, String aLevelID, String aLevelCaption, bool aHasChildren, bool aOfflineMode)
            {
            // Builds a new Hierarchy node whose only selection is a whole level placed below a
            // chain of unselected ancestor members.
            XmlNode hierarchy = XmlUtils.ChildNodeCreate(aConfiguration, "Hierarchy");
            XmlUtils.AttributeValueSet(hierarchy, "ID", aHierarchy);
            XmlUtils.AttributeValueSet(hierarchy, "Kind", HierarchyKindEnum.hkMetadata);
            XmlUtils.AttributeValueSet(hierarchy, "SelectionKind", HierarchySelectionKindEnum.skTree);
            XmlNode element = XmlUtils.ChildNodeAdd(hierarchy, "Selection");
            // OfflineMode is written only when true, and the same flag decides whether the Set
            // caption is stored.
            if (aOfflineMode)
                {
                XmlUtils.AttributeValueSet(element, "OfflineMode", true);
                }
            foreach (MemberItem mi in aMembers)
                {
                // Each member becomes an unselected Element marked as having children, nested
                // inside the previous one.
                element = ElementConfigurationAdd(element, mi.LevelName, mi.UniqueName, mi.Caption, mi.Type == (Int32)OlapMemberTypeEnum.Formula ? OlapMemberTypeEnum.Formula : OlapMemberTypeEnum.Regular, true, false);
                }
            // The selected Set for aLevelID goes inside the last member, or directly into
            // Selection when aMembers is empty.
            SetConfigurationAdd(element, aLevelID, aLevelCaption, aHasChildren, true, aOfflineMode);
            return hierarchy;
            }

        #endregion

        #region SetToElements(SelectorElementObject aElement, XmlNode aConfiguration, int aLevelNumber)

        /// <summary>
        /// Sets to elements.
        /// </summary>
        /// <param name="aElement">A element.</param>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevelNumber">A level number.</param>
        protected static void SetToElements(SelectorElementObject aElement, XmlNode aConfiguration, int aLevelNumber)
            {
            // Turns a collapsed member, whose children are level sets, into one whose children are
            // real members, carrying over the set-based selection.
            XmlNode element = XmlUtils.ChildNodeCreate(aConfiguration, "Sets");
            // Only loaded sets are written into the scratch Sets node.
            if (aElement.IsChildrenFetched)
                {
                ConfigurationSetsAdd(aElement.Children, element, false);
                }
            // The first Set is the template; its Selected value, defaulting to true, is given to
            // every child member.
            bool isSelected = XmlUtils.AttributeBoolGet(element.FirstChild, "Selected", true);
            aElement.IsCollapsed = false;
            // With IsCollapsed cleared, Fetch loads the member's real children.
            aElement.Children.Fetch();
            foreach (SelectorElementObject e in aElement.Children.Values)
                {
                // When the template has nested content, each child copies it: the name of the
                // template's first child decides whether the child is collapsed, and the child
                // gets aLevelNumber before its children are loaded from the template.
                if (element.FirstChild.HasChildNodes)
                    {
                    e.IsCollapsed = element.FirstChild.FirstChild.Name == "Set";
                    e.LevelNumber = aLevelNumber;
                    e.Children.Fetch(element.FirstChild);
                    }
                e.IsSelected = isSelected;
                }
            }

        #endregion
        #endregion
        //
        #region Static methods
        //
        #region AdvancedDrillDownSetConfigRecursively(XmlNode aParent, IList<OlapLevelObjectBase> aLevels, Int32 aLevelIndex, bool aOfflineMode, out bool aFound)

        /// <summary>
        /// Advanceds the drill down set config recursively.
        /// </summary>
        /// <param name="aParent">The parent node.</param>
        /// <param name="aLevels">The levels.</param>
        /// <param name="aLevelIndex">The index of the level to add.</param>
        /// <param name="aOfflineMode">if set to <c>true</c> [a offline mode].</param>
        /// <param name="aFound">if set to <c>true</c> a set was added below the parent.</param>
        private static void AdvancedDrillDownSetConfigRecursively(XmlNode aParent, IList<OlapLevelObjectBase> aLevels, Int32 aLevelIndex, bool aOfflineMode, out bool aFound)
            {
            // aFound tells the caller whether anything was drilled at or below aParent; it stays
            // false when aLevelIndex is past the last level.
            aFound = false;
            // aLevelIndex is the level whose set replaces a selection at this depth. Past the last
            // level nothing changes here, and the unselected caller then removes aParent.
            if (aLevelIndex < aLevels.Count)
                {
                OlapLevelObjectBase level = aLevels[aLevelIndex];
                // Children are visited from last to first so RemoveChild does not shift nodes
                // still to be visited. Nodes other than Set and Element are left alone.
                for (Int32 i = aParent.ChildNodes.Count - 1; i >= 0; i--)
                    {
                    XmlNode node = aParent.ChildNodes[i];
                    switch (node.Name)
                        {
                        case ("Set"):
                        case ("Element"):
                            {
                            // A selected node is drilled; its content is replaced by a selected
                            // Set of the next level.
                            if (XmlUtils.AttributeBoolGet(node, "Selected", true))
                                {
                                // A selected Element whose member type is not regular (see
                                // IsEntity) is removed instead of drilled.
                                if ((node.Name == "Element") && IsEntity(node))
                                    {
                                    aParent.RemoveChild(node);
                                    }
                                else
                                    {
                                    // Clearing InnerXml drops the old subtree but keeps the node's
                                    // attributes, and the node becomes an unselected parent of the
                                    // new Set. Example: levels L0, L1, L2 and index 1 turn a
                                    // selected Element A into Element A (Selected=false) holding
                                    // Set L1 with HasChildNodes, since 2 < 3.
                                    node.InnerXml = string.Empty;
                                    XmlUtils.AttributeValueSet(node, "Selected", false);
                                    SetConfigurationAdd(node, level.ID, level.Caption, (aLevelIndex + 1 < aLevels.Count), true, aOfflineMode);
                                    aFound = true;
                                    }
                                }
                            else
                                {
                                bool childFound;
                                // An unselected node is only a path, so its children are drilled
                                // against the next level.
                                AdvancedDrillDownSetConfigRecursively(node, aLevels, aLevelIndex + 1, aOfflineMode, out childFound);
                                if (childFound)
                                    {
                                    aFound = true;
                                    }
                                else
                                    {
                                    // An unselected path with nothing drilled below it is removed,
                                    // so only paths leading to new sets remain.
                                    aParent.RemoveChild(node);
                                    }
                                }
                            break;
                            }
                        }
                    }
                }
            }

        #endregion

        #region IsEntity(XmlNode aNode)

        /// <summary>
        /// Determines whether the specified node is an entity.
        /// </summary>
        /// <param name="aNode">The node.</param>
        /// <returns>
        /// <c>true</c> if the specified node is an entity; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsEntity(XmlNode aNode)
            {
            // A missing MemberType attribute is read as Regular.
            OlapMemberTypeEnum memberType = ((OlapMemberTypeEnum)XmlUtils.AttributeEnumGet(aNode, "MemberType", typeof(OlapMemberTypeEnum), OlapMemberTypeEnum.Regular));
            switch (memberType)
                {
                // Formula, Name, Property and Unary count as entities; every other member type
                // returns false.
                case (OlapMemberTypeEnum.Formula):
                case (OlapMemberTypeEnum.Name):
                case (OlapMemberTypeEnum.Property):
                case (OlapMemberTypeEnum.Unary):
                    {
                    return true;
                    }
                }
            return false;
            }

        #endregion

        #region AdvancedDrillDownSetConfigLevels(XmlNodeList aNodes, Dictionary<String, String> aResult, Dictionary<String, String> aAllLevels, List<int> aUsedDepths, int aDepth)

        /// <summary>
        /// Advanceds the drill down set config levels.
        /// </summary>
        /// <param name="aNodes">The parent nodes.</param>
        /// <param name="aResult">The found levels.</param>
        /// <param name="aAllLevels">All levels of the hierarchy.</param>
        /// <param name="aUsedDepths">The depths that already have a level.</param>
        /// <param name="aDepth">The current depth.</param>
        /// <returns><c>true</c> if all levels were found, <c>false</c> otherwise.</returns>
        private static bool AdvancedDrillDownSetConfigLevels(XmlNodeList aNodes, Dictionary<String, String> aResult, Dictionary<String, String> aAllLevels, List<int> aUsedDepths, int aDepth)
            {
            // At most one level ID is recorded per nesting depth, taken from a selected Set or
            // Element there. aUsedDepths is shared across the whole walk, so a depth claimed in
            // one branch is skipped in every other branch.
            bool depthUsed = aUsedDepths.Contains(aDepth);
            // Nodes are visited in document order, so at each depth the first selected node with a
            // new level ID wins.
            foreach (XmlNode node in aNodes)
                {
                switch (node.Name)
                    {
                    case ("Set"):
                    case ("Element"):
                        {
                        if (!depthUsed)
                            {
                            if (XmlUtils.AttributeBoolGet(node, "Selected", true))
                                {
                                string levelID = XmlUtils.AttributeStringGet(node, "LevelID", null);
                                // A node without LevelID, or with a level already recorded, does
                                // not claim the depth. aAllLevels[levelID] throws
                                // KeyNotFoundException for a level ID not in the hierarchy.
                                if (!string.IsNullOrEmpty(levelID) && !aResult.ContainsKey(levelID))
                                    {
                                    aResult.Add(levelID, aAllLevels[levelID]);
                                    aUsedDepths.Add(aDepth);
                                    depthUsed = true;
                                    // Once every level of the hierarchy has been found the walk
                                    // stops, and true is passed up through every recursive call.
                                    if (aResult.Count == aAllLevels.Count)
                                        {
                                        return (true);
                                        }
                                    }
                                }
                            }

                        // Children are searched one depth deeper whether or not this depth is
                        // claimed. Example: Element A (Selected=false) holding Set L1 records
                        // nothing at depth 0 and L1 at depth 1.
                        if (node.HasChildNodes)
                            {
                            if (AdvancedDrillDownSetConfigLevels(node.ChildNodes, aResult, aAllLevels, aUsedDepths, aDepth + 1))
                                {
                                return (true);
                                }
                            }
                        break;
                        }
                    }
                }
            return (false);
            }

        #endregion

        #region LevelSelectRecursive(XmlNode aNode, string aLevelID)

        /// <summary>
        /// Keeps only the selected nodes of the given level below the node.
        /// </summary>
        /// <param name="aNode">The configuration node.</param>
        /// <param name="aLevelID">The level ID.</param>
        /// <returns><c>true</c> if a node of the level remains, <c>false</c> otherwise.</returns>
        private static bool LevelSelectRecursive(XmlNode aNode, string aLevelID)
            {
            bool result = false;
            // Children are walked backwards so removals do not shift unvisited nodes. Nodes other
            // than Set and Element are kept untouched.
            for (Int32 i = aNode.ChildNodes.Count - 1; i >= 0; i--)
                {
                XmlNode child = aNode.ChildNodes[i];

                switch (child.Name)
                    {
                    case ("Set"):
                    case ("Element"):
                        {
                        bool keep = false;
                        string levelID = XmlUtils.AttributeStringGet(child, "LevelID", null);
                        // A selected node of the wanted level is kept but emptied; an unselected
                        // node of that level is removed.
                        if (levelID == aLevelID)
                            {
                            if (XmlUtils.AttributeBoolGet(child, "Selected", true))
                                {
                                child.InnerXml = string.Empty;
                                keep = true;
                                result = true;
                                }
                            }
                        else if (child.HasChildNodes)
                            {
                            // A node of another level that has children becomes an unselected path
                            // and is kept only if some node of the wanted level survives below it.
                            XmlUtils.AttributeValueSet(child, "Selected", false);
                            keep = LevelSelectRecursive(child, aLevelID);
                            result |= keep;
                            }
                        // Every Set or Element not kept is removed, including leaves of other
                        // levels. Example: Element A (L0, selected) holding Element B (L1), with
                        // level L1, keeps A as an unselected path and B emptied.
                        if (!keep)
                            {
                            aNode.RemoveChild(child);
                            }
                        break;
                        }
                    }
                }
            return (result);
            }

        #endregion

        #region CalculatedTypeGet(int aType)

        /// <summary>
        /// Calculateds the type get.
        /// </summary>
        /// <param name="aType">The member type.</param>
        /// <returns></returns>
        private static OlapMemberTypeEnum CalculatedTypeGet(Int32 aType)
            {
            // Every member type except Formula maps to Regular.
            switch (aType)
                {
                case ((int) OlapMemberTypeEnum.Formula):
                    {
                    return (OlapMemberTypeEnum.Formula);
                    }
                }
            return (OlapMemberTypeEnum.Regular);
            }

        #endregion

        #region AdvancedDrillUpItemsRemove(XmlNode aNode)

        /// <summary>
        /// Advanceds the drill up items remove.
        /// </summary>
        /// <param name="aNode">A node.</param>
        private static void AdvancedDrillUpItemsRemove(XmlNode aNode)
            {
            // Leaf nodes are left as they are.
            if (aNode.HasChildNodes)
                {
                // If any child is selected, the node's Selected attribute is removed, which makes
                // the node count as selected.
                foreach (XmlNode child in aNode.ChildNodes)
                    {
                    if (XmlUtils.AttributeBoolGet(child, "Selected", true))
                        {
                        aNode.Attributes.RemoveNamedItem("Selected");
                        break;
                        }
                    }
                // A selected node is collapsed to a leaf; an unselected one passes the drill up to
                // its children. Example: Element A (Selected=false) holding Set L1 without a
                // Selected attribute becomes an empty, selected Element A.
                if (XmlUtils.AttributeBoolGet(aNode, "Selected", true))
                    {
                    aNode.InnerXml = string.Empty;
                    }
                else
                    {
                    foreach (XmlNode child in aNode.ChildNodes)
                        {
                        AdvancedDrillUpItemsRemove(child);
                        }
                    }
                }
            }
        #endregion
        //
        #region AdvancedDrillDown(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy)

        /// <summary>
        /// Advanceds the drill down.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <returns></returns>
        public static XmlNode AdvancedDrillDown(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy)
            {
            // A null configuration, another selection kind or a missing Selection leaves the
            // configuration unchanged; a missing SelectionKind counts as tree.
            if (aConfiguration != null)
                {
                if ((HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet(aConfiguration, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree) == HierarchySelectionKindEnum.skTree)
                    {
                    XmlNode selection = XmlUtils.ChildNodeFind(aConfiguration, "Selection");
                    if (selection != null)
                        {
                        // Offline mode decides whether captions are written on the new Set nodes.
                        bool aOfflineMode = XmlUtils.AttributeBoolGet(selection, "OfflineMode", false);
                        bool found;
                        // Top-level nodes of Selection are at level 0, so drilling starts at level
                        // index 1. The configuration is changed in place and the same node is
                        // returned.
                        AdvancedDrillDownSetConfigRecursively(selection, aHierarchy.LevelsGet(), 1, aOfflineMode, out found);
                        }
                    }
                }
            return (aConfiguration);
            }

        #endregion

        #region AdvancedDrillUp(XmlNode aConfiguration)

        /// <summary>
        /// Advanceds the drill up.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <returns></returns>
        public static XmlNode AdvancedDrillUp(XmlNode aConfiguration)
            {
            if (aConfiguration == null)
                {
                return (null);
                }
            // The work is done on a deep copy, so aConfiguration is never changed.
            XmlNode result = (XmlNode)aConfiguration.CloneNode(true);
            // The first child is treated as Selection, and each of its top-level nodes is drilled
            // up on its own.
            if (aConfiguration.HasChildNodes && result.FirstChild.HasChildNodes)
                {
                foreach (XmlNode element in result.FirstChild.ChildNodes)
                    {
                    AdvancedDrillUpItemsRemove(element);
                    }
                }
            return (result);
            }

        #endregion

        #region ConfigurationGet(SetDragableControl aControl, String aPageConfigXML, String aFirstMeasure, bool aSubSelect, bool aIsTable, SetActionType aActionType, object aState)

        /// <summary>
        /// Configurations the get.
        /// </summary>
        /// <param name="aControl">A control.</param>
        /// <param name="aPageConfigXML">The a page config XML.</param>
        /// <param name="aFirstMeasure">The a first measure.</param>
        /// <param name="aSubSelect">The a sub select.</param>
        /// <param name="aIsTable">The a is table.</param>
        /// <param name="aActionType">Type of the a action.</param>
        /// <param name="aState">The a state.</param>
        /// <returns></returns>
        public static XmlNode ConfigurationGet(SetDragableControl aControl, String aPageConfigXML, String aFirstMeasure, bool aSubSelect, bool aIsTable, SetActionType aActionType, object aState)
            {
            // Only the listed actions change the MDX set type; expand, advanced drill down,
            // advanced drill up and any other action query with stNone.
            SetMDXType setMDXType = SetMDXType.stNone;
            switch (aActionType)
                {
                case (SetActionType.satCollapse):
                    {
                    setMDXType = SetMDXType.stCollapse;
                    break;
                    }
                case (SetActionType.satHideItem):
                    {
                    setMDXType = SetMDXType.stHideItem;
                    break;
                    }
                case (SetActionType.satHideSiblings):
                    {
                    setMDXType = SetMDXType.stHideSiblings;
                    break;
                    }
                case (SetActionType.satShowSiblings):
                    {
                    setMDXType = SetMDXType.stShowSiblings;
                    break;
                    }
                case (SetActionType.satShowAllChildren):
                    {
                    setMDXType = SetMDXType.stShowAllChildren;
                    break;
                    }
                }
            // The control's item is taken as a set. The executer returns its members, each paired
            // with a flag that is used below as the Selected value.
            OlapSetObjectBase set = (OlapSetObjectBase)aControl.Item;
            MDXExecuter instance = MDXExecuter.Instance;
            OlapLevelObjectBase level = aControl.Level;
            List<Pair<MemberItem, bool>> setElementsGet = instance.SetElementsGet(set, level, aPageConfigXML, aFirstMeasure, aSubSelect, setMDXType, aState, aIsTable);
            OlapHierarchyObjectBase aHierarchy = set.HierarchyObject;
            XmlNode result = XmlUtils.ChildNodeCreate(aControl.XmlConfiguration, "Hierarchy");
            XmlUtils.AttributeValueSet(result, "ID", aHierarchy.ID);
            XmlUtils.AttributeValueSet(result, "Kind", HierarchyKindEnum.hkMetadata);
            XmlUtils.AttributeValueSet(result, "SelectionKind", HierarchySelectionKindEnum.skTree);
            if (aHierarchy.IsParentChild)
                {
                XmlUtils.AttributeValueSet(result, "IsParentChild", true);
                }
            XmlNode element = XmlUtils.ChildNodeAdd(result, "Selection");
            // elements maps a level number to the last Element written at that level. Key -1 holds
            // Selection, so level 0 members attach directly to it.
            Hashtable elements = new Hashtable();
            elements.Add(-1, element);
            // Each member is nested under the last node written one level above, so the member
            // list must put every member after its parent. HasChildNodes is set when the estimated
            // child count is positive or the member is unselected, because an unselected member is
            // a path to deeper nodes.
            switch (aActionType)
                {
                case (SetActionType.satExpand):
                    {
                    // For an expand, aState holds the unique name of the member being expanded.
                    String expandedMemberID = (string)aState;
                    foreach (Pair<MemberItem, bool> pair in setElementsGet)
                        {
                        MemberItem first = pair.First;
                        XmlNode elementParent = ElementConfigurationAdd((XmlNode)elements[first.LevelNumber - 1], first.LevelName, first.UniqueName, first.Caption, CalculatedTypeGet(first.Type), first.EstimatedChildrenCount > 0 || (!pair.Second), pair.Second);
                        // The expanded member gets a selected Set of the next level below it, or
                        // nothing when no next level exists. Example: with four levels and the
                        // member on level 1, a Set of level 2 is added with HasChildNodes, since 2
                        // < 3.
                        if (first.UniqueName == expandedMemberID)
                            {
                            OlapLevelObjectBase nLevel = aHierarchy.LevelGet(first.LevelNumber + 1);
                            if (nLevel != null)
                                {
                                SetConfigurationAdd(elementParent, nLevel.ID, nLevel.Caption, (nLevel.LevelNumber < (aHierarchy.Children.Count - 1)), true, false);
                                }
                            }
                        // Later members of this level nest under the newest node, so the map entry
                        // is replaced.
                        elements[first.LevelNumber] = elementParent;
                        }
                    break;
                    }
                case (SetActionType.satAdvancedDrillDown):
                    {
                    foreach (Pair<MemberItem, bool> pair2 in setElementsGet)
                        {
                        MemberItem item2 = pair2.First;
                        elements[item2.LevelNumber] = ElementConfigurationAdd((XmlNode)elements[item2.LevelNumber - 1], item2.LevelName, item2.UniqueName, item2.Caption, CalculatedTypeGet(item2.Type), item2.EstimatedChildrenCount > 0 || (!pair2.Second), pair2.Second);
                        }
                    // The built tree is then drilled down in place by one level.
                    result = AdvancedDrillDown(result, aHierarchy);
                    break;
                    }
                case (SetActionType.satAdvancedDrillUp):
                    {
                    foreach (Pair<MemberItem, bool> pair3 in setElementsGet)
                        {
                        MemberItem item3 = pair3.First;
                        elements[item3.LevelNumber] = ElementConfigurationAdd((XmlNode)elements[item3.LevelNumber - 1], item3.LevelName, item3.UniqueName, item3.Caption, CalculatedTypeGet(item3.Type), item3.EstimatedChildrenCount > 0 || (!pair3.Second), pair3.Second);
                        }
                    // AdvancedDrillUp returns a copy, so result is replaced and the Filter and
                    // Sorting below are moved onto that copy.
                    result = AdvancedDrillUp(result);
                    break;
                    }
                default:
                    {
                    foreach (Pair<MemberItem, bool> pair4 in setElementsGet)
                        {
                        MemberItem item4 = pair4.First;
                        elements[item4.LevelNumber] = ElementConfigurationAdd((XmlNode)elements[item4.LevelNumber - 1], item4.LevelName, item4.UniqueName, item4.Caption, CalculatedTypeGet(item4.Type), item4.EstimatedChildrenCount > 0 || (!pair4.Second), pair4.Second);
                        }
                    break;
                    }
                }
            // A non-empty Filter and Sorting are moved out of the control's configuration into the
            // result.
            XmlNode filtering = XmlUtils.ChildNodeFind(aControl.XmlConfiguration, "Filter");
            if ((filtering != null) && filtering.HasChildNodes)
                {
                result.AppendChild(filtering);
                }
            XmlNode sorting = XmlUtils.ChildNodeFind(aControl.XmlConfiguration, "Sorting");
            if ((sorting != null) && sorting.HasChildNodes)
                {
                result.AppendChild(sorting);
                }
            // With no members written and no non-empty Filter, null is returned.
            if (!element.HasChildNodes)
                {
                if ((filtering == null) || (!filtering.HasChildNodes))
                    {
                    return null;
                    }
                }
            return (result);
            }

        #endregion

        #region ElementConfigurationAdd(XmlNode aConfiguration, String aLevelID, String aMemberID, String aCaption, OlapMemberTypeEnum aType, bool aHasChildren, bool aSelected)

        /// <summary>
        /// Elements the configuration add.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevelID">A level ID.</param>
        /// <param name="aMemberID">A member ID.</param>
        /// <param name="aCaption">A caption.</param>
        /// <param name="aType">Type of a.</param>
        /// <param name="aHasChildren">if set to <c>true</c> [a has children].</param>
        /// <param name="aSelected">if set to <c>true</c> [a selected].</param>
        /// <returns></returns>
        public static XmlNode ElementConfigurationAdd(XmlNode aConfiguration, String aLevelID, String aMemberID, String aCaption, OlapMemberTypeEnum aType, bool aHasChildren, bool aSelected)
            {
            // The node is created, appended to aConfiguration and returned so callers can nest
            // further nodes inside it.
            XmlNode node = ElementConfigurationCreate(aConfiguration, aLevelID, aMemberID, aCaption, aType, aHasChildren, aSelected);
            aConfiguration.AppendChild(node);
            return (node);
            }

        #endregion

        #region ElementConfigurationCreate(XmlNode aConfiguration, String aLevelID, String aMemberID, String aCaption, OlapMemberTypeEnum aType, bool aHasChildren, bool aSelected)

        /// <summary>
        /// Elements the configuration create.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevelID">A level ID.</param>
        /// <param name="aMemberID">A member ID.</param>
        /// <param name="aCaption">A caption.</param>
        /// <param name="aType">Type of a.</param>
        /// <param name="aHasChildren">if set to <c>true</c> [a has children].</param>
        /// <param name="aSelected">if set to <c>true</c> [a selected].</param>
        /// <returns></returns>
        public static XmlNode ElementConfigurationCreate(XmlNode aConfiguration, String aLevelID, String aMemberID, String aCaption, OlapMemberTypeEnum aType, bool aHasChildren, bool aSelected)
            {
            // Optional attributes are written only when they differ from the defaults readers use:
            // MemberType when not Regular, HasChildNodes only when true, Selected only when false.
            XmlNode result = XmlUtils.ChildNodeCreate(aConfiguration, "Element");
            XmlUtils.AttributeValueSet(result, "LevelID", aLevelID);
            XmlUtils.AttributeValueSet(result, "MemberID", aMemberID);
            XmlUtils.AttributeValueSet(result, "Caption", aCaption);
            if (aType != OlapMemberTypeEnum.Regular)
                {
                XmlUtils.AttributeValueSet(result, "MemberType", aType);
                }
            if (aHasChildren)
                {
                XmlUtils.AttributeValueSet(result, "HasChildNodes", true);
                }
            if (!aSelected)
                {
                XmlUtils.AttributeValueSet(result, "Selected", false);
                }
            return (result);
            }

        #endregion

        #region IDsGet(OlapLevelObjectBase aLevel, String aMemberID, bool aIsCalculatedMember)

        /// <summary>
        /// IDs the get.
        /// </summary>
        /// <param name="aLevel">A level.</param>
        /// <param name="aMemberID">A member ID.</param>
        /// <param name="aIsCalculatedMember">if set to <c>true</c> [a is calculated member].</param>
        /// <returns></returns>
        public static IList IDsGet(OlapLevelObjectBase aLevel, String aMemberID, bool aIsCalculatedMember)
            {
            // Asks MDXExecuter for the member's ancestor IDs in the level's cube and hierarchy.
            // ItemFind reads the list from index 0 downward, and callers treat its last entry as
            // the member itself.
            MDXExecuter m = MDXExecuter.Instance;
                return (m.AncestorsOfMemberFetch(aLevel.ConnectionInfo, aLevel.Database, aLevel.Cube, aLevel.Hierarchy, aMemberID, aIsCalculatedMember));
            }

        #endregion

        #region ItemDrillDown(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy, String aMemberID, bool aIsCalculatedMember, out bool aIsOk)

        /// <summary>
        /// Items the drill down.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <param name="aMemberID">A member ID.</param>
        /// <param name="aIsCalculatedMember">if set to <c>true</c> [a is calculated member].</param>
        /// <param name="aIsOk">if set to <c>true</c> [a is ok].</param>
        /// <returns></returns>
        public static XmlNode ItemDrillDown(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy, String aMemberID, bool aIsCalculatedMember, out bool aIsOk)
            {
            // The list ends with the member itself; an empty list means the member could not be
            // resolved.
            IList iDs = MembersGet(aHierarchy, aMemberID, aIsCalculatedMember);
            if (iDs.Count == 0)
                {
                aIsOk = false;
                return (null);
                }
            aIsOk = true;
            // The drill target is the level directly below the member.
            Int32 parentLevelNumber = ((MemberItem)iDs[iDs.Count - 1]).LevelNumber + 1;
            OlapLevelObjectBase level = aHierarchy.LevelGet(parentLevelNumber);
            // A member on the last level cannot be drilled down, which is reported through aIsOk
            // with a null result.
            if (level == null)
                {
                aIsOk = false;
                return (null);
                }
            // The path including the member becomes unselected Elements holding a selected Set of
            // the next level, with HasChildNodes when another level follows. Example: a member on
            // level 1 of four levels gives a Set of level 2 with HasChildNodes, since 3 < 4.
            return (SetSelect(aConfiguration, aHierarchy.ID, iDs, level.ID, level.Caption, (parentLevelNumber + 1 < aHierarchy.Children.Count), false));
            }

        #endregion

        #region ItemDrillUp(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy, String aMemberID, bool aIsCalculatedMember, out bool aIsOk)

        /// <summary>
        /// Items the drill up.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <param name="aMemberID">A member ID.</param>
        /// <param name="aIsCalculatedMember">if set to <c>true</c> [a is calculated member].</param>
        /// <param name="aIsOk">if set to <c>true</c> [a is ok].</param>
        /// <returns></returns>
        public static XmlNode ItemDrillUp(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy, String aMemberID, bool aIsCalculatedMember, out bool aIsOk)
            {
            IList iDs = MembersGet(aHierarchy, aMemberID, aIsCalculatedMember);
            if (iDs.Count == 0)
                {
                aIsOk = false;
                return (null);
                }
            aIsOk = true;
            // A top-level member has no parent to drill up to, so the configuration is returned
            // unchanged.
            if (iDs.Count == 1)
                {
                return (aConfiguration);
                }
            // The target is the level of the member's parent. Dropping the member and its parent
            // leaves the grandparent path, which then holds a Set of the parent's level. Example:
            // path A, B, C gives Element A (Selected=false) holding a Set of B's level; path A, B
            // gives that Set directly in Selection.
            Int32 parentLevelNumber = ((MemberItem)iDs[iDs.Count - 1]).LevelNumber - 1;
            iDs.RemoveAt(iDs.Count - 1);
            iDs.RemoveAt(iDs.Count - 1);
            OlapLevelObjectBase level = aHierarchy.LevelGet(parentLevelNumber);
            // HasChildNodes is always set, since the member's own level lies below the target
            // level.
            return (SetSelect(aConfiguration, aHierarchy.ID, iDs, level.ID, level.Caption, true, false));
            }

        #endregion

        #region ItemHide(XmlNode aConfiguration, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, String aMemberID, bool aHasChildren, out bool aIsOk)

        /// <summary>
        /// Items the hide.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevel">A level.</param>
        /// <param name="aCalculatedMembers">A calculated members.</param>
        /// <param name="aMemberID">A member ID.</param>
        /// <param name="aHasChildren">if set to <c>true</c> [a has children].</param>
        /// <param name="aIsOk">if set to <c>true</c> [a is ok].</param>
        /// <returns></returns>
        public static XmlNode ItemHide(XmlNode aConfiguration, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, String aMemberID, bool aHasChildren, out bool aIsOk)
            {
            // The member is treated as calculated when its ID is in aCalculatedMembers, and that
            // flag is passed to the ancestor query.
            IList iDs = IDsGet(aLevel, aMemberID, aCalculatedMembers.Contains(aMemberID));
            if (iDs.Count == 0)
                {
                aIsOk = false;
                return (null);
                }
            aIsOk = true;
            // The configuration is loaded into a selector tree, with a set-based top turned into
            // members so the path can be matched.
            SelectorHierarchyObject hierarchyObject = HierarchyObjectGet(aConfiguration, aLevel, aCalculatedMembers);
            SelectorElementObject element;
            // The search does not fetch unloaded collections; when the path is not found, the tree
            // is written back unchanged.
            if (ItemFind(iDs, hierarchyObject.Children, 0, aConfiguration, out element))
                {
                // A member with children is switched to its collapsed form, assigning false first
                // so the final true is always a change of value; a member without children is
                // deselected.
                if (aHasChildren)
                    {
                    element.IsCollapsed = false;
                    element.IsCollapsed = true;
                    }
                else
                    {
                    element.IsSelected = false;
                    }
                }
            // The result is serialized from the tree and is null when nothing remains selected and
            // no non-empty Filter exists.
            return (ConfigurationGet(hierarchyObject, aConfiguration));
            }

        #endregion

        #region ItemSelect(XmlNode aConfiguration, String aHierarchy, List<MemberItem> aMembers)

        /// <summary>
        /// Items the select.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <param name="aMembers">A members.</param>
        /// <returns></returns>
        public static XmlNode ItemSelect(XmlNode aConfiguration, String aHierarchy, List<MemberItem> aMembers)
            {
            // The last member is the one selected, and its estimated child count decides
            // HasChildNodes; an empty aMembers makes the index throw.
            return (ItemSelect(aConfiguration, aHierarchy, aMembers, (aMembers[aMembers.Count - 1].EstimatedChildrenCount > 0)));
            }

        #endregion

        #region LevelsGet(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy)

        /// <summary>
        /// Levels the get.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <returns></returns>
        public static Dictionary<String, String> LevelsGet(XmlNode aConfiguration, OlapHierarchyObjectBase aHierarchy)
            {
            // allLevels maps every level ID of the hierarchy to its caption and is used to look up
            // captions of found levels.
            Dictionary<String, String> allLevels = new Dictionary<String, String>();
            foreach (OlapLevelObjectBase level in aHierarchy.Children.Values)
                {
                allLevels.Add(level.ID, level.Caption);
                }

            Dictionary<String, String> result = new Dictionary<String, String>();
            // A missing SelectionKind is treated as a tree selection.
            HierarchySelectionKindEnum soKind = (HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet(aConfiguration, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree);
            switch (soKind)
                {
                case (HierarchySelectionKindEnum.skTree):
                    {
                    XmlNode selection = XmlUtils.ChildNodeFind(aConfiguration, "Selection");
                    if ((selection != null) && (selection.HasChildNodes))
                        {
                        // For a tree, levels are collected from the nested selection, at most one
                        // per nesting depth.
                        AdvancedDrillDownSetConfigLevels(selection.ChildNodes, result, allLevels, new List<int>(), 0);
                        }
                    break;
                    }
                case (HierarchySelectionKindEnum.skTop):
                    {
                    XmlNode selection = XmlUtils.ChildNodeFind(aConfiguration, "Selection");
                    if (selection != null)
                        {
                        // For a top selection, the Selection node names a single level in its
                        // LevelID attribute; an unknown level ID throws KeyNotFoundException.
                        String levelID = XmlUtils.AttributeStringGet(selection, "LevelID", null);
                        if (!string.IsNullOrEmpty(levelID))
                            {
                            result.Add(levelID, allLevels[levelID]);
                            }
                        }
                    break;
                    }
                // A selection of all members lists no levels, so the result stays empty.
                case (HierarchySelectionKindEnum.skAll):
                    {
                    break;
                    }
                }

            return (result);
            }

        #endregion

        #region LevelSelect(XmlNode aConfiguration, String aLevelID)

        /// <summary>
        /// Levels the select.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevelID">A level ID.</param>
        public static void LevelSelect(XmlNode aConfiguration, String aLevelID)
            {
            // aConfiguration is changed in place, keeping only selected nodes of aLevelID and
            // their unselected paths; a missing or empty Selection is left alone.
            XmlNode selection = XmlUtils.ChildNodeFind(aConfiguration, "Selection");
            if (selection != null)
                {
                if (selection.HasChildNodes)
                    {
                    LevelSelectRecursive(selection, aLevelID);
                    }
                }
            }

        #endregion

        #region MeasureConfigurationCreate(XmlNode aConfiguration, String aMeasureID)

        /// <summary>
        /// Measures the configuration create.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aMeasureID">A measure ID.</param>
        /// <returns></returns>
        public static XmlNode MeasureConfigurationCreate(XmlNode aConfiguration, String aMeasureID)
            {
            // A member-kind Hierarchy for the measures, holding one Element for aMeasureID; with
            // no Selected attribute the measure counts as selected.
            XmlNode result = XmlUtils.ChildNodeCreate(aConfiguration, "Hierarchy");
            XmlUtils.AttributeValueSet(result, "ID", "[Measures]");
            XmlUtils.AttributeValueSet(result, "Kind", HierarchyKindEnum.hkMember);
            XmlUtils.AttributeValueSet(result, "SelectionKind", HierarchySelectionKindEnum.skTree);
            XmlNode selection = XmlUtils.ChildNodeAdd(result, "Selection");
            XmlNode element = XmlUtils.ChildNodeAdd(selection, "Element");
            XmlUtils.AttributeValueSet(element, "LevelID", "[Measures].[MeasuresLevel]");
            XmlUtils.AttributeValueSet(element, "MemberID", aMeasureID);
            return (result);
            }

        #endregion

        #region MembersGet(OlapHierarchyObjectBase aHierarchy, String aMemberID, bool aIsCalculatedMember)

        /// <summary>
        /// Members the get.
        /// </summary>
        /// <param name="aHierarchy">A hierarchy.</param>
        /// <param name="aMemberID">A member ID.</param>
        /// <param name="aIsCalculatedMember">if set to <c>true</c> [a is calculated member].</param>
        /// <returns></returns>
        public static IList MembersGet(OlapHierarchyObjectBase aHierarchy, String aMemberID, bool aIsCalculatedMember)
            {
            MDXExecuter m = MDXExecuter.Instance;
            // Unlike IDsGet, this returns MemberItem objects with level numbers and captions,
            // which the drill methods need to pick levels and build Elements.
            return (m.AncestorsOfMemberMemberItemsFetch(aHierarchy.ConnectionInfo, aHierarchy.Database, aHierarchy.Cube, aHierarchy.ID, aMemberID, aIsCalculatedMember));
            }

        #endregion

        #region SetConfigurationAdd(XmlNode aConfiguration, String aLevelID, String aCaption, bool aHasChildren, bool aSelected, bool aOfflineMode)

        /// <summary>
        /// Sets the configuration add.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevelID">A level ID.</param>
        /// <param name="aCaption">A caption.</param>
        /// <param name="aHasChildren">if set to <c>true</c> [a has children].</param>
        /// <param name="aSelected">if set to <c>true</c> [a selected].</param>
        /// <param name="aOfflineMode">if set to <c>true</c> [a offline mode].</param>
        /// <returns></returns>
        public static XmlNode SetConfigurationAdd(XmlNode aConfiguration, String aLevelID, String aCaption, bool aHasChildren, bool aSelected, bool aOfflineMode)
            {
            // The node is created, appended to aConfiguration and returned so callers can nest
            // further nodes inside it.
            XmlNode node = SetConfigurationCreate(aConfiguration, aLevelID, aCaption, aHasChildren, aSelected, aOfflineMode);
            aConfiguration.AppendChild(node);
            return (node);
            }

        #endregion

        #region SetConfigurationCreate(XmlNode aConfiguration, String aLevelID, String aCaption, bool aHasChildren, bool aSelected, bool aOfflineMode)

        /// <summary>
        /// Sets the configuration create.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevelID">A level ID.</param>
        /// <param name="aCaption">A caption.</param>
        /// <param name="aHasChildren">if set to <c>true</c> [a has children].</param>
        /// <param name="aSelected">if set to <c>true</c> [a selected].</param>
        /// <param name="aOfflineMode">if set to <c>true</c> [a offline mode].</param>
        /// <returns></returns>
        public static XmlNode SetConfigurationCreate(XmlNode aConfiguration, String aLevelID, String aCaption, bool aHasChildren, bool aSelected, bool aOfflineMode)
            {
            // The Caption is stored only in offline mode; HasChildNodes and Selected are written
            // only when they differ from their defaults.
            XmlNode result = XmlUtils.ChildNodeCreate(aConfiguration, "Set");
            XmlUtils.AttributeValueSet(result, "LevelID", aLevelID);
            if (aOfflineMode)
                {
                XmlUtils.AttributeValueSet(result, "Caption", aCaption);
                }
            if (aHasChildren)
                {
                XmlUtils.AttributeValueSet(result, "HasChildNodes", true);
                }
            if (!aSelected)
                {
                XmlUtils.AttributeValueSet(result, "Selected", false);
                }
            return (result);
            }

        #endregion

        #region SiblingsShow(XmlNode aConfiguration, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, String aMemberID, int aMemberLevelNumber, out bool aIsOk)

        /// <summary>
        /// Siblingses the show.
        /// </summary>
        /// <param name="aConfiguration">A configuration.</param>
        /// <param name="aLevel">A level.</param>
        /// <param name="aCalculatedMembers">A calculated members.</param>
        /// <param name="aMemberID">A member ID.</param>
        /// <param name="aMemberLevelNumber">A member level number.</param>
        /// <param name="aIsOk">if set to <c>true</c> [a is ok].</param>
        /// <returns></returns>
        public static XmlNode SiblingsShow(XmlNode aConfiguration, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, String aMemberID, int aMemberLevelNumber, out bool aIsOk)
            {
            IList iDs = IDsGet(aLevel, aMemberID, aCalculatedMembers.Contains(aMemberID));
            if (iDs.Count == 0)
                {
                aIsOk = false;
                return (null);
                }
            aIsOk = true;
            // Dropping the member itself leaves the path to its parent.
            iDs.RemoveAt(iDs.Count - 1);
            // The configuration is loaded into a selector tree so the parent's children can be
            // reselected.
            SelectorHierarchyObject hierarchyObject = HierarchyObjectGet(aConfiguration, aLevel, aCalculatedMembers);
            // A top-level member has no parent, so the siblings are shown by collapsing the whole
            // hierarchy to its level sets and selecting the first one.
            if (iDs.Count < 1)
                {
                hierarchyObject.IsCollapsed = true;
                // Fetch loads the level sets of the collapsed hierarchy; an empty result throws,
                // since there is no set to select.
                hierarchyObject.Children.Fetch();
                if (hierarchyObject.Children.Count == 0)
                    {
                    throw new ExceptionFramework("SiblingsShow : hierarchyObject.Children.Count == 0");
                    }
                ((SelectorSetObject)((IList)hierarchyObject.Children)[0]).IsSelected = true;
                return (ConfigurationGet(hierarchyObject, aConfiguration));
                }
            SelectorElementObject element;
            // Auto fetch loads unloaded collections along the path so the parent can be reached
            // even when the configuration never expanded it.
            if (ItemFind(iDs, hierarchyObject.Children, 0, aConfiguration, out element, true))
                {
                // The parent is placed one level above the member's level number.
                element.LevelNumber = aMemberLevelNumber - 1;
                // The parent is switched to its collapsed form, assigning false first so the final
                // true is always a change of value, and its children are fetched as level sets.
                element.IsCollapsed = false;
                element.IsCollapsed = true;
                element.Children.Fetch();
                // Every set under the parent is selected, so all its children, including the
                // member, are shown.
                foreach (SelectorSetObject e in element.Children.Values)
                    {
                    e.IsSelected = true;
                    }
                }
            // When the parent is not found, the tree is written back unchanged.
            return (ConfigurationGet(hierarchyObject, aConfiguration));
            }
        #endregion
        #endregion
        }
    }
