using System.Collections.Generic;
using System.Xml;
using OlapFramework.Olap.MDX.Configuration;
using FrameworkBase.Exceptions;
using OlapFramework.Business.Filter;
using FrameworkBase.Utils;


namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    /// <summary>
    /// This is a configuration of one hierarchy
    /// </summary>
    public class TreeMapHierarchyConfiguration : TreeMapXmlElementConfigurationBase
    {
        /// <summary>
        /// This is an ID (name) of the dimension which this hierarchy belongs to
        /// </summary>
        string fDimension;
        /// <summary>
        /// This is a filter configured for the hierarchy
        /// </summary>
        FilterClass fFilter;

        /// <summary>
        /// This is an ID (name) of the hierarchy
        /// </summary>
        string fID;
        /// <summary>
        /// This is true then a set must be generated from the hierarchy
        /// </summary>
        bool fIsSet;
        /// <summary>
        /// This is a type (kind) of the hierarchy
        /// </summary>
        HierarchyKindEnum fKind;
        /// <summary>
        /// This is a kind of hierarchy selection
        /// </summary>
        HierarchySelectionKindEnum fSelectionKind;

        /// <summary>
        /// This is MDX statement for the hierarchy selection
        /// </summary>
        TreeMapSelectionMDXConfiguration fSelectionMDX;
        /// <summary>
        /// This is a tree selection configuration for the hierarchy
        /// </summary>
        TreeMapSelectionTreeConfiguration fSelectionTree;
        /// <summary>
        /// This is a key range selection configuration for the hierarchy
        /// </summary>
        SelectionKeyRangeConfiguration fSelectionKeyRange;

        /// <param name="aXmlNode">Node from report page configuration</param>
        public TreeMapHierarchyConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }

        protected override void Load(XmlNode aXmlNode)
        {

            // Missing attributes fall back to null dimension and ID, a regular kind, a tree
            // selection and not a set.
            fDimension = XmlUtils.AttributeStringGet(aXmlNode, "DimensionID", null);
            fID = XmlUtils.AttributeStringGet(aXmlNode, "ID", null);
            fKind = (HierarchyKindEnum)XmlUtils.AttributeEnumGet(aXmlNode, "Kind", typeof(HierarchyKindEnum), HierarchyKindEnum.hkRegular);
            fSelectionKind = (HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet(aXmlNode, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree);
            // IsSet and IsGenerate are independent: IsSet comes from this attribute and IsGenerate
            // from the Filter child.
            fIsSet = XmlUtils.AttributeBoolGet(aXmlNode, "IsSet", false);

            // Selection is looked up once and handed to whichever selection configuration the kind
            // picks.
            XmlNode selNode = XmlUtils.ChildNodeFind(aXmlNode, "Selection");
            // Only the configuration matching SelectionKind is created, and the other two
            // selection fields stay null. A kind not listed here leaves all three null.
            switch (fSelectionKind)
            {
                case HierarchySelectionKindEnum.skTree:
                    fSelectionTree = new TreeMapSelectionTreeConfiguration(selNode);
                    break;
                case HierarchySelectionKindEnum.skMDX:
                    fSelectionMDX = new TreeMapSelectionMDXConfiguration(selNode);
                    break;
                case HierarchySelectionKindEnum.skKeyRange:
                    fSelectionKeyRange = new SelectionKeyRangeConfiguration(selNode);
                    break;
            }
            //Load filter config
            XmlNode filterNode = XmlUtils.ChildNodeFind(aXmlNode, "Filter");
            // Without a Filter child, Filter stays null, which makes IsGenerate false and lets
            // IsFullLevelSet be true.
            if (filterNode != null)
            {
                fFilter = new FilterClass();
                fFilter.Load(filterNode);
            }
        }

        /// <summary>
        /// This returns a name of the leaf level of the hierarchy
        /// </summary>
        public string LeafLevelIDGet()
        {
            // Key-range selections name their level directly. Every other kind goes through
            // LevelIDsGet, which throws unless the selection is a tree, and an empty level list
            // makes the last-index lookup throw.
            if (fSelectionKind == HierarchySelectionKindEnum.skKeyRange)
                return fSelectionKeyRange.LevelID;
            else
            {
                List<string> lvl_ids = LevelIDsGet();
                // The last level ID is taken as the leaf.
                return lvl_ids[lvl_ids.Count - 1];
            }
        }

        /// <summary>
        /// This returns a list of all level IDs
        /// </summary>
        public List<string> LevelIDsGet()
        {
            if (fSelectionKind != HierarchySelectionKindEnum.skTree)
                throw new ExceptionFramework("This method may be used only for SelectionKind.skTree", ExceptionKind.BadMethodCalling);
            // An element list takes precedence over a set configuration. With neither, an empty
            // list is returned rather than null.
            if (fSelectionTree.ElementConfigurationList != null)
                return fSelectionTree.ElementConfigurationList.LevelIDsGet();
            else
            {
                List<string> lvlIDs;
                if (fSelectionTree.SetConfiguration != null)
                    lvlIDs = fSelectionTree.SetConfiguration.LevelIDsGet();
                else
                    lvlIDs = new List<string>();
                return lvlIDs;
            }
        }


        /// <summary>
        /// This is an ID (name) of the dimension which this hierarchy belongs to
        /// </summary>
        public string Dimension { get { return fDimension; } }
        /// <summary>
        /// This is a filter configured for the hierarchy
        /// </summary>
        public FilterClass Filter { get { return fFilter; } set { fFilter = value; } }
        /// <summary>
        /// This is an ID (name) of the hierarchy
        /// </summary>
        public string ID { get { return fID; } }
        public bool IsFullLevelSet 
        { 
            get
            {
                // True only for a tree selection built from a set configuration and with no
                // filter. Because Filter has a setter, the result can change after loading.
                if (fSelectionKind == HierarchySelectionKindEnum.skTree && fSelectionTree.SetConfiguration != null)
                    return fFilter == null;
                return false;
            }
        }
        /// <summary>
        /// This is true then a filter is configured for the hierarchy and it generates the hierarchy
        /// </summary>
        public bool IsGenerate { get { return fFilter == null ? false : fFilter.IsGenerate; } }
        /// <summary>
        /// This is true then a set must be generated from the hierarchy
        /// </summary>
        public bool IsSet { get { return fIsSet; } }
        /// <summary>
        /// This is a type (kind) of the hierarchy
        /// </summary>
        public HierarchyKindEnum Kind { get { return fKind; } }
        /// <summary>
        /// This is a kind of hierarchy selection
        /// </summary>
        public HierarchySelectionKindEnum SelectionKind { get { return fSelectionKind; } }

        /// <summary>
        /// This is MDX statement for the hierarchy selection
        /// </summary>
        public TreeMapSelectionMDXConfiguration SelectionMDX { get { return fSelectionMDX; } }
        /// <summary>
        /// This is a tree selection configuration for the hierarchy
        /// </summary>
        public TreeMapSelectionTreeConfiguration SelectionTree { get { return fSelectionTree; } }
        /// <summary>
        /// This is a key range selection configuration for the hierarchy
        /// </summary>
        public SelectionKeyRangeConfiguration SelectionKeyRange { get { return fSelectionKeyRange; } }
    }
}
