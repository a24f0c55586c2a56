/*
 * Hides a tree-map member's siblings in an OLAP selector configuration and returns the updated
 * XML. There are two paths. With aHideAll, the member and its ancestors are selected straight from
 * the parent hierarchy. Otherwise the member is found in the selector tree, and the other members
 * of its collection are collapsed and deselected.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner
{
    using LorsaZo.Olap.Selector;
    using LorsaZo.Windows.Forms;
    using OlapFramework.Data;
    using OlapFramework.Olap.Metadata;
    using System;
    using System.Collections;
    using System.Xml;

    public sealed class OlapTreeMapTreeConfigurator : OlapConfiguratorBase
    {
        private OlapTreeMapTreeConfigurator()
        {
        }

        /// <summary>
        /// In both paths an empty lookup sets aIsOk to false and returns null.
        /// </summary>
        public static XmlNode SiblingsHide(XmlNode aConfiguration, OlapLevelObjectBase aLevel, SelectorCalculatedMemberCollection aCalculatedMembers, string aMemberID, bool aHideAll, out bool aIsOk)
        {
            if (aHideAll)
            {
                // Assumes the level's parent object is an OlapHierarchyObjectBase; the cast throws
                // otherwise.
                OlapHierarchyObjectBase parentObject = (OlapHierarchyObjectBase) aLevel.ParentObject;
                IList memberAncestorsMembers = OlapConfiguratorBase.MembersGet(parentObject, aMemberID, aCalculatedMembers.Contains(aMemberID));
                if (memberAncestorsMembers.Count == 0)
                {
                    aIsOk = false;
                    return null;
                }
                aIsOk = true;
                // The last entry of the list is taken as the member itself, so its
                // EstimatedChildrenCount decides whether it can still be expanded. For example, a
                // count of 3 passes true and a count of 0 passes false.
                return OlapConfiguratorBase.ItemSelect(aConfiguration, parentObject.ID, memberAncestorsMembers, ((MemberItem) memberAncestorsMembers[memberAncestorsMembers.Count - 1]).EstimatedChildrenCount > 0);
            }
            IList ids = OlapConfiguratorBase.IDsGet(aLevel, aMemberID, aCalculatedMembers.Contains(aMemberID));
            if (ids.Count == 0)
            {
                aIsOk = false;
                return null;
            }
            aIsOk = true;
            SelectorHierarchyObject memberAncestors = OlapConfiguratorBase.HierarchyObjectGet(aConfiguration, aLevel, aCalculatedMembers);
            SelectorElementObject memberAncestor = null;
            // Unlike the grid version, this path never hides cousins and never checks for existing
            // selections first. If the member is not found, the configuration is rebuilt
            // unchanged.
            if (OlapConfiguratorBase.ItemFind(ids, memberAncestors.Children, 0, aConfiguration, out memberAncestor))
            {
                foreach (SelectorElementObject sibling in memberAncestor.OwnerCollection.Values)
                {
                    if (sibling.ID != memberAncestor.ID)
                    {
                        sibling.IsCollapsed = false;
                        sibling.IsCollapsed = true;
                        sibling.IsSelected = false;
                    }
                }
            }
            return OlapConfiguratorBase.ConfigurationGet(memberAncestors, aConfiguration);
        }
    }
}
