/*
 * Builds the item tree that DynamicSetsTree displays from OLAP set and dimension metadata. When
 * aIsDynamicSets is true the constructor first adds one folder of placeholder sets plus a
 * Hierarchies subfolder holding each dimension's hierarchies. Then addSets places each named set
 * under folders built from its DisplayFolder path, reusing folders that childByNameGet finds. Sets
 * exposes the top-level list itself, so the dynamic folder, when present, comes before the named
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor
{
    public class DynamicSets
    {
        /// <summary>
        /// Assembly in which ResourceUtils looks up the localized captions.
        /// </summary>
        private readonly Assembly _assembly = typeof(DynamicSets).Assembly;
        private readonly List<DynamicSet> _children = new List<DynamicSet>();

        public DynamicSets(OlapSetCollectionBase aSets, OlapDimensionCollectionBase aDimensions, bool aIsDynamicSets)
        {
            if (aIsDynamicSets)
            {
                // Added before addSets so this folder is the first top-level item.
                addDynamicSets(aDimensions);
            }
            addSets(aSets);
        }

        private void addDynamicSets(OlapDimensionCollectionBase x)
        {
            var aCaption = ResourceUtils.StringGet("DynamicSets_DynamicSetsFolder_Caption", _assembly);
            var aDynamicSetsFolder = new DynamicSet(DynamicSetType.dstFolder, "DynamicSetsFolder", aCaption, aCaption, 52);
            var aSets = aDynamicSetsFolder.Children;
            // Each placeholder's value comes from asValue, e.g. "Rows" becomes "<<SET.Rows>>".
            aSets.Add(new DynamicSet(DynamicSetType.dstSet, "Rows", StringGet("DynamicSets_Rows_Caption"), asValue("Rows")));
            aSets.Add(new DynamicSet(DynamicSetType.dstSet, "Columns", StringGet("DynamicSets_Columns_Caption"), asValue("Columns")));
            aSets.Add(new DynamicSet(DynamicSetType.dstSet, "Context", StringGet("DynamicSets_Context_Caption"), asValue("Context")));
            aSets.Add(new DynamicSet(DynamicSetType.dstSet, "FirstOnRows", StringGet("DynamicSets_FirstOnRows_Caption"), asValue("FirstOnRows")));
            aSets.Add(new DynamicSet(DynamicSetType.dstSet, "FirstOnRows", StringGet("DynamicSets_FirstOnColumns_Caption"), asValue("FirstOnColumns")));
            aSets.Add(new DynamicSet(DynamicSetType.dstSet, "LastOnRows", StringGet("DynamicSets_LastOnRows_Caption"), asValue("LastOnRows")));
            aSets.Add(new DynamicSet(DynamicSetType.dstSet, "LastOnColumns", StringGet("DynamicSets_LastOnColumns_Caption"), asValue("LastOnColumns")));
            var aHierarchiesFolder = new DynamicSet(DynamicSetType.dstFolder, "Hierarchies", StringGet("DynamicSets_Hierarchies_Caption"), StringGet("DynamicSets_Hierarchies_Caption"), 2);
            // One folder per dimension, named by the dimension ID, with one set per hierarchy
            // whose value is asValue of the hierarchy ID; the whole Hierarchies folder becomes the
            // last child of the dynamic sets folder.
            foreach (OlapDimensionObjectBase aDimension in x.Values)
            {
                var aDimensionFolder = new DynamicSet(DynamicSetType.dstFolder, aDimension.ID, aDimension.Caption, aDimension.Caption, aDimension.ImageIndex);
                foreach (OlapHierarchyObjectBase aHierarchy in aDimension.Children.Values)
                {
                    aDimensionFolder.Children.Add(new DynamicSet(DynamicSetType.dstSet, aHierarchy.ID, aHierarchy.Caption, asValue(aHierarchy.ID), aHierarchy.ImageIndex));
                }
                aHierarchiesFolder.Children.Add(aDimensionFolder);
            }
            aSets.Add(aHierarchiesFolder);
            _children.Add(aDynamicSetsFolder);
        }

        private string StringGet(string x)
        {
            return ResourceUtils.StringGet(x, _assembly);
        }

        /// <summary>
        /// Depth-first with the parent checked before its children: returns the first item in x's
        /// subtree whose Name equals y, or null when none matches.
        /// </summary>
        private static DynamicSet childByNameGet(DynamicSet x, string y)
        {
            if (x.Name == y)
            {
                return x;
            }
            if (x.HasChildren)
            {
                foreach (DynamicSet aChild in x.Children)
                {
                    DynamicSet aResult = childByNameGet(aChild, y);
                    if (aResult != null)
                    {
                        return aResult;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the top-level items in list order, so the dynamic sets folder, if present, is
        /// searched first.
        /// </summary>
        private DynamicSet childByNameGet(string x)
        {
            foreach (DynamicSet aChild in _children)
            {
                DynamicSet aResult = childByNameGet(aChild, x);
                if (aResult != null)
                {
                    return aResult;
                }
            }
            return null;
        }

        private void addSets(OlapSetCollectionBase x)
        {
            foreach (OlapSetObjectBase aSet in x.Values)
            {
                // Sets with a null or empty DisplayFolder go straight into the top-level list.
                IList<DynamicSet> aContainer = _children;
                if (!string.IsNullOrEmpty(aSet.DisplayFolder))
                {
                    string aPath = string.Empty;
                    // Each segment extends a cumulative path, e.g. DisplayFolder "A\B" is looked
                    // up as "A" and then "A\B". Folders are named by that full path, so a later
                    // set with the same path finds and reuses them instead of adding duplicates.
                    foreach (string aFolder in aSet.DisplayFolder.Split('\\'))
                    {
                        if (aPath.Length > 0)
                        {
                            aPath += @"\";
                        }
                        aPath += aFolder;
                        DynamicSet aChild = childByNameGet(aPath);
                        if (aChild != null)
                        {
                            aContainer = aChild.Children;
                        }
                        else
                        {
                            // A new folder gets the full path as ID and the last segment as
                            // caption, except a top-level path of CalculatedSets, which takes a
                            // localized caption.
                            var aSetFolder = new OlapTreeFolderObjectBase(aPath, aPath == "CalculatedSets" ? 
                                ResourceUtils.StringGet("OlapTree_CalculatedSetsFolder_Caption", _assembly) : aFolder, false);
                            var aFolderItem = new DynamicSet(DynamicSetType.dstFolder, aSetFolder.ID, aSetFolder.Caption, aSetFolder.Caption, aSetFolder.ImageIndex);
                            aContainer.Add(aFolderItem);
                            aContainer = aFolderItem.Children;
                        }
                    }
                }
                // Named sets keep their plain ID as value, not wrapped by asValue.
                aContainer.Add(new DynamicSet(DynamicSetType.dstSet, aSet.ID, aSet.Caption, aSet.ID, aSet.ImageIndex));
            }
        }

        private static string asValue(string x)
        {
            return string.Format("<<SET.{0}>>", x);
        }

        public List<DynamicSet> Sets
        {
            get
            {
                return _children;
            }
        }
    }

}
