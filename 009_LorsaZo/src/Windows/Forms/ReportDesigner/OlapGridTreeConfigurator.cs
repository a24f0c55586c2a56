/*
 * Applies grid-tree context-menu actions to the XML configuration of an OLAP member selector and
 * returns the rebuilt configuration. Each action resolves the clicked member to its chain of IDs.
 * It loads the hierarchy's selector tree from the configuration, finds that member's element, and
 * changes its collapsed, selected and level state. It then serializes the hierarchy back through
 * ConfigurationGet. ActionPerform and Expand report failure through an out flag and a null result
 * when the member cannot be resolved. ItemSelect instead hands the member's ancestor items to the
 * base class's ItemSelect.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner
{
    using LorsaZo.Olap.Selector;
    using FrameworkBase.Utils;
    using OlapFramework.Data;
    using OlapFramework.Olap;
    using OlapFramework.Olap.Metadata;
    using OlapFramework.Olap.Metadata.OlapInterfaces;
    using OlapFramework.Olap.MDX;
    using System;
    using System.Collections;
    using System.Xml;

    /// <summary>
    /// Holds only static members; the private constructor below keeps it from being instantiated.
    /// </summary>
    public sealed class OlapGridTreeConfigurator : OlapConfiguratorBase
    {
        private OlapGridTreeConfigurator()
        {
        }

        /// <summary>
        /// Looks for any selected element or set, searching at most aDepth levels deep. With aDepth
        /// 1, only the top level's own IsSelected flags count, because the recursive call gets
        /// depth 0 and returns false at once. Items that are neither an element nor a set are
        /// skipped.
        /// </summary>
        private static bool HasSelectedItems(OlapMetadataCollectionBase aCollection, int aDepth)
        {
            if (aDepth <= 0)
            {
                return false;
            }
            foreach (OlapMetadataObjectBase item in aCollection.Values)
            {
                SelectorElementObject element = item as SelectorElementObject;
                if (element != null)
                {
                    // An element ends its own check here, selected or not, so the set test below
                    // runs only for non-element items.
                    if (!element.IsSelected && !HasSelectedItems(element.Children, aDepth - 1))
                    {
                        continue;
                    }
                    return true;
                }
                SelectorSetObject set = item as SelectorSetObject;
                if ((set != null) && (set.IsSelected || HasSelectedItems(set.Children, aDepth - 1)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes every child of the clicked member visible at the data row's level. A collapsed
        /// element is turned into explicit child elements, and each of those is selected. An
        /// expanded element gets its children refetched, and each child's previous
        /// sub-configuration is put back.
        /// </summary>
        private static XmlNode ShowAllChildren(XmlNode aConfiguration, OlapDataTree aData, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, IList aIDs)
        {
            SelectorHierarchyObject hierarchy = OlapConfiguratorBase.HierarchyObjectGet(aConfiguration, aLevel, aCalculatedMembers);
            SelectorElementObject element;
            if (OlapConfiguratorBase.ItemFind(aIDs, hierarchy.Children, 0, aConfiguration, out element))
            {
                element.LevelNumber = aData.NumberLevel;
                if (element.IsCollapsed)
                {
                    // The foreach below casts every child to SelectorElementObject, so this call
                    // must leave only elements in Children.
                    OlapConfiguratorBase.SetToElements(element, aConfiguration, aData.NumberLevel);
                    foreach (SelectorElementObject child in element.Children.Values)
                    {
                        child.IsSelected = true;
                    }
                }
                else
                {
                    // Stays true only if no child has children of its own; it then decides whether
                    // the refetched children are treated as sets or as elements.
                    bool allCollapsed = true;
                    // Keeps each child's serialized subtree by ID so it can be restored after
                    // Fetch replaces the collection. A duplicate child ID would make Hashtable.Add
                    // throw.
                    Hashtable childNodes = new Hashtable(element.Children.Count);
                    foreach (SelectorElementObject child in element.Children.Values)
                    {
                        if (child.Children.Count > 0)
                        {
                            allCollapsed = false;
                        }
                        XmlNode childNode = XmlUtils.ChildNodeCreate(aConfiguration, "Elem");
                        OlapConfiguratorBase.ConfigurationNodeAdd(child, childNode, false);
                        childNodes.Add(child.ID, childNode);
                    }
                    element.IsCollapsed = allCollapsed;
                    // Refetching discards the current child objects, which is why their XML was
                    // captured first.
                    element.Children.Fetch();
                    if (allCollapsed)
                    {
                        foreach (SelectorSetObject set in element.Children.Values)
                        {
                            set.IsSelected = true;
                        }
                    }
                    else
                    {
                        foreach (SelectorElementObject child in element.Children.Values)
                        {
                            child.IsSelected = true;
                            XmlNode childNode = (XmlNode) childNodes[child.ID];
                            // Restores a child only when it has a saved node, that node has an
                            // inner node, and the inner node has content. The child counts as
                            // collapsed when the first inner entry is named "Set".
                            if ((childNode != null) && childNode.HasChildNodes && childNode.FirstChild.HasChildNodes)
                            {
                                child.IsCollapsed = childNode.FirstChild.FirstChild.Name == "Set";
                                child.Children.Fetch(childNode.FirstChild);
                            }
                        }
                    }
                }
            }
            return OlapConfiguratorBase.ConfigurationGet(hierarchy, aConfiguration);
        }

        /// <summary>
        /// Sets IsCollapsed to false and then to true, so the property always goes through a
        /// false-to-true change whatever value it held before.
        /// </summary>
        private static XmlNode Collapse(XmlNode aConfiguration, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, IList aIDs)
        {
            SelectorHierarchyObject hierarchy = OlapConfiguratorBase.HierarchyObjectGet(aConfiguration, aLevel, aCalculatedMembers);
            SelectorElementObject element;
            if (OlapConfiguratorBase.ItemFind(aIDs, hierarchy.Children, 0, aConfiguration, out element))
            {
                element.IsCollapsed = false;
                element.IsCollapsed = true;
            }
            return OlapConfiguratorBase.ConfigurationGet(hierarchy, aConfiguration);
        }

        /// <summary>
        /// Keeps the clicked member and collapses and deselects every other member in its own
        /// collection. Cousins are hidden first only when nothing is selected within NumberLevel
        /// levels of the hierarchy.
        /// </summary>
        private static XmlNode HideSiblings(XmlNode aConfiguration, OlapDataTree aData, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, IList aIDs)
        {
            SelectorHierarchyObject hierarchy = OlapConfiguratorBase.HierarchyObjectGet(aConfiguration, aLevel, aCalculatedMembers);
            SelectorElementObject element;
            if (OlapConfiguratorBase.ItemFind(aIDs, hierarchy.Children, 0, aConfiguration, out element))
            {
                if (!HasSelectedItems(hierarchy.Children, aData.NumberLevel))
                {
                    OlapConfiguratorBase.CousinsHide(hierarchy.Children, element.ID);
                }
                foreach (SelectorElementObject sibling in element.OwnerCollection.Values)
                {
                    if (sibling.ID != element.ID)
                    {
                        sibling.IsCollapsed = false;
                        sibling.IsCollapsed = true;
                        sibling.IsSelected = false;
                    }
                }
            }
            return OlapConfiguratorBase.ConfigurationGet(hierarchy, aConfiguration);
        }

        /// <summary>
        /// Dispatches an action by exact string match. An empty ID list gives aIsOk false and a
        /// null result. A null or unrecognised action gives aIsOk true but still returns null, so
        /// callers cannot treat null alone as failure.
        /// </summary>
        public static XmlNode ActionPerform(string aAction, XmlNode aConfiguration, OlapDataTree aData, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, out bool aIsOk)
        {
            IList ids = OlapConfiguratorBase.IDsGet(aLevel, aData.Name, aCalculatedMembers.Contains(aData.Name));
            if (ids.Count == 0)
            {
                aIsOk = false;
                return null;
            }
            aIsOk = true;
            string str = aAction;
            if (str != null)
            {
                if (!(str == "ShowAllChildren"))
                {
                    if (str == "Collapse")
                    {
                        return Collapse(aConfiguration, aLevel, aCalculatedMembers, ids);
                    }
                    if (str == "HideSiblings")
                    {
                        return HideSiblings(aConfiguration, aData, aLevel, aCalculatedMembers, ids);
                    }
                }
                else
                {
                    return ShowAllChildren(aConfiguration, aData, aLevel, aCalculatedMembers, ids);
                }
            }
            return null;
        }

        /// <summary>
        /// Expands a member by fetching its ancestors together with child counts. A null list means
        /// the member cannot be expanded. The data node is then flagged and the call still counts
        /// as OK, but with no children. An empty list is a failure.
        /// </summary>
        public static XmlNode Expand(XmlNode aConfiguration, OlapDataTree aData, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, out bool aIsOk, out bool aIsChildren)
        {
            MDXExecuter instance = MDXExecuter.Instance;
            OlapConnectionInfo connectionInfo = aLevel.ConnectionInfo;
            string database = aLevel.Database;
            IList ancestors = instance.AncestorsOfMemberChildrenCountFetch(connectionInfo, database, aLevel.Cube, aLevel.Hierarchy, aData.Name, aCalculatedMembers.Contains(aData.Name));
            if (ancestors == null)
            {
                aIsOk = true;
                aIsChildren = false;
                aData.CanNotExpandCollapseSet();
                return null;
            }
            if (ancestors.Count == 0)
            {
                aIsOk = false;
                aIsChildren = false;
                return null;
            }
            aIsOk = true;
            aIsChildren = true;
            SelectorHierarchyObject hierarchy = OlapConfiguratorBase.HierarchyObjectGet(aConfiguration, aLevel, aCalculatedMembers);
            SelectorElementObject el = null;
            if (OlapConfiguratorBase.ItemFind(ancestors, hierarchy.Children, 0, aConfiguration, out el))
            {
                // Records the row's level, forces a collapsed transition, then refetches the
                // children and selects every one of them as a set.
                el.LevelNumber = aData.NumberLevel;
                el.IsCollapsed = false;
                el.IsCollapsed = true;
                el.Children.Fetch();
                foreach (SelectorSetObject set in el.Children.Values)
                {
                    set.IsSelected = true;
                }
            }
            return OlapConfiguratorBase.ConfigurationGet(hierarchy, aConfiguration);
        }

        /// <summary>
        /// Requires aItem to implement IOlapHierarchy; the cast throws otherwise. The member's
        /// ancestor items and the data node's CanExpand flag go straight to the base ItemSelect.
        /// </summary>
        public static XmlNode ItemSelect(XmlNode aConfiguration, OlapDataTree aData, bool aIsCalculatedMember, OlapMetadataObjectBase aItem)
        {
            IOlapHierarchy hierarchyObject = (IOlapHierarchy) aItem;
            MDXExecuter instance = MDXExecuter.Instance;
            OlapConnectionInfo connectionInfo = aItem.ConnectionInfo;
            IList c = instance.AncestorsOfMemberMemberItemsFetch(connectionInfo, hierarchyObject.Database, hierarchyObject.Cube, hierarchyObject.Hierarchy, aData.Name, aIsCalculatedMember);
            return OlapConfiguratorBase.ItemSelect(aConfiguration, hierarchyObject.Hierarchy, c, aData.CanExpand);
        }
    }
}
