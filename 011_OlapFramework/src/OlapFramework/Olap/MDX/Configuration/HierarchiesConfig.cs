/*
 * Reads hierarchy settings from XML. HierarchiesConfiguration turns each Hierarchy child into a
 * HierarchyConfiguration. Each HierarchyConfiguration reads its attributes, then its Selection
 * child, and builds one of three selection objects chosen by SelectionKind, plus optional Filter
 * and Sorting objects. The leaf-level helpers build on LevelIDsGet, which works only for tree
 * selection and takes level IDs from the tree's element list or, failing that, its set
 * configuration.
 */
using System.Collections.Generic;
using System.Xml;

using OlapFramework.Business.Filter;

namespace OlapFramework.Olap.MDX.Configuration
{
    public class HierarchiesConfiguration : XmlElementConfigurationBase, System.Collections.IEnumerable
    {        
        public HierarchiesConfiguration(XmlNode aXmlNode):base(aXmlNode)
        {
            
        }

        readonly System.Collections.Generic.List<HierarchyConfiguration> _configurations = new List<HierarchyConfiguration>();
        protected override void Load(XmlNode aXmlNode)
        {
            foreach (XmlNode _hierarchyNode in aXmlNode)
                if (!(_hierarchyNode is System.Xml.XmlComment) && !(_hierarchyNode is System.Xml.XmlWhitespace))
                    if (_hierarchyNode.Name == "Hierarchy")
                        _configurations.Add(new HierarchyConfiguration(_hierarchyNode));
        }

        /// <summary>
        /// This is a linear scan using ordinal string equality; a null aID matches hierarchies
        /// whose ID attribute was absent, because ID then defaults to null.
        /// </summary>
        public bool Contains(string aID)
        {
            foreach (HierarchyConfiguration _hierarchyConfiguration in _configurations)
                if (_hierarchyConfiguration.ID == aID)
                    return true;
            return false;
        }
        public HierarchyConfiguration this[int aIndex]
        {
            get { return  _configurations[aIndex]; }
            set { _configurations[aIndex] = value; }
        }
        public int Count
        {
            get { return _configurations.Count; }
        }
       

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // List<T>.Enumerator is a struct, so this cast boxes it, and foreach over the
            // interface yields each HierarchyConfiguration as object.
            return (System.Collections.IEnumerator)_configurations.GetEnumerator();
        }
    }

    public class HierarchyConfiguration : XmlElementConfigurationBase
    {
        private FilterClass _filter;
        private string _id;
        private bool _isParentChild;
        private bool _isSet;
        private HierarchyKindEnum _kind;
        private string _propertyToShow;
        private HierarchySelectionKindEnum _selectionKind;
        private SelectionMDXConfiguration _selectionMDX;
        private SelectionTreeConfiguration _selectionTree;
        private SelectionKeyRangeConfiguration _selectionKeyRange;
        private OlapFramework.Business.Sorting.SortingClass _sorting;
        private string _topVisibleLevel;                

        public HierarchyConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }
        protected override void Load(XmlNode aXmlNode)
        {
            // An absent ID gives null; the other attributes default to a regular kind, tree
            // selection and false flags.
            _id = FrameworkBase.Utils.XmlUtils.AttributeStringGet(aXmlNode, "ID", null);
            _kind = (HierarchyKindEnum)FrameworkBase.Utils.XmlUtils.AttributeEnumGet(aXmlNode, "Kind", typeof(HierarchyKindEnum), HierarchyKindEnum.hkRegular);
            _selectionKind = (HierarchySelectionKindEnum)FrameworkBase.Utils.XmlUtils.AttributeEnumGet(aXmlNode, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree);
            _isParentChild = FrameworkBase.Utils.XmlUtils.AttributeBoolGet(aXmlNode, "IsParentChild", false);
            _isSet = FrameworkBase.Utils.XmlUtils.AttributeBoolGet(aXmlNode, "IsSet", false);

            // The Selection child is read for every selection kind; TopVisibleLevel defaults to
            // null but PropertyToShow defaults to an empty string.
            System.Xml.XmlNode _Node = FrameworkBase.Utils.XmlUtils.ChildNodeFind(aXmlNode, "Selection");
            _topVisibleLevel = FrameworkBase.Utils.XmlUtils.AttributeStringGet(_Node, "TopVisibleLevel", null);
            _propertyToShow = FrameworkBase.Utils.XmlUtils.AttributeStringGet(_Node, "PropertyToShow", string.Empty);
            // Only the selection object matching SelectionKind is built; the other two stay null,
            // and a kind outside these three cases leaves all of them null.
            switch (_selectionKind)
            {
                case HierarchySelectionKindEnum.skTree:
                    _selectionTree = new SelectionTreeConfiguration(_Node);
                    break;
                case HierarchySelectionKindEnum.skMDX:
                    _selectionMDX = new SelectionMDXConfiguration(_Node);
                    break;
                case HierarchySelectionKindEnum.skKeyRange:
                    _selectionKeyRange = new SelectionKeyRangeConfiguration(_Node);
                    break;
            }

            // Filter and Sorting are optional: when their child element is absent the field stays
            // null, and IsGenerate treats that as false.
            System.Xml.XmlNode _filterNode = FrameworkBase.Utils.XmlUtils.ChildNodeFind(aXmlNode, "Filter");
            if (_filterNode != null)
            {
                _filter = new FilterClass();
                _filter.Load(_filterNode);
            }
            System.Xml.XmlNode _sortingNode = FrameworkBase.Utils.XmlUtils.ChildNodeFind(aXmlNode, "Sorting");
            if (_sortingNode != null)
            {
                _sorting = new OlapFramework.Business.Sorting.SortingClass();
                _sorting.Load(_sortingNode);
            }


        }
        /// <summary>
        /// With key-range selection the leaf is the range's LevelID; otherwise it is the last of
        /// LevelIDsGet, so levels Year, Quarter, Month give Month. For skMDX, LevelIDsGet throws,
        /// and an empty level list gives index -1, which List rejects.
        /// </summary>
        public string LeafLevelIDGet()
        {
            if (_selectionKind == HierarchySelectionKindEnum.skKeyRange)
                return _selectionKeyRange.LevelID;

            List<string> _list = LevelIDsGet();
            return _list[_list.Count - 1];
        }
        /// <summary>
        /// This is the zero-based number of the deepest level, so three levels give 2; key-range
        /// selection returns -1, and an empty level list also yields -1.
        /// </summary>
        public int LeafLevelNumberGet()
        {
            if (_selectionKind == HierarchySelectionKindEnum.skKeyRange)
                return -1;
            
            List<string> _list = LevelIDsGet();
            return _list.Count-1;
        }
        /// <summary>
        /// Throws ExceptionFramework with BadMethodCalling for any kind but skTree. The tree's
        /// element list takes precedence over its set configuration, and with neither a new empty
        /// list is returned.
        /// </summary>
        public List<string> LevelIDsGet()
        {
            if (_selectionKind != HierarchySelectionKindEnum.skTree)
                throw new FrameworkBase.Exceptions.ExceptionFramework("This method may be used only for SelectionKind.skTree", FrameworkBase.Exceptions.ExceptionKind.BadMethodCalling);
            
            List<string> _list;
            
            if (_selectionTree.ElementConfigurationList != null)
                _list = _selectionTree.ElementConfigurationList.LevelIDsGet();
            else if (SelectionTree.SetConfiguration != null)
                _list = SelectionTree.SetConfiguration.LevelIDsGet();
            else
                _list = new List<string>();
            
            return _list;
        }

        #region Propetries
        public string ID
        {
            get { return _id; }
        }
        /// <summary>
        /// The setter lets a caller replace or clear the filter read from XML, and IsGenerate reads
        /// whatever value is current.
        /// </summary>
        public OlapFramework.Business.Filter.FilterClass Filter
        {
            get { return _filter; }
            set { _filter=value; }
        }
        /// <summary>
        /// True when either the filter or the sorting reports IsGenerate; the filter is checked
        /// first, and a missing object counts as false.
        /// </summary>
        public bool IsGenerate
        {
            get
            {
                if (_filter != null && _filter.IsGenerate)
                    return true;
                return _sorting != null && _sorting.IsGenerate;
            }
        }
        public bool IsParentChild
        {
            get { return _isParentChild; }
        }
        /// <summary>
        /// True only for tree selection backed by a set configuration; the earlier checks return
        /// false instead of dereferencing a null tree for other kinds.
        /// </summary>
        public bool IsSelectionCanonic
        {
            get 
            {
                if (SelectionKind != HierarchySelectionKindEnum.skTree)
                    return false;
                if (SelectionTree == null)
                    return false;
                return SelectionTree.SetConfiguration != null;
            }
        }
        public bool IsSet
        {
            get { return _isSet; }
        }
        public HierarchyKindEnum Kind
        {
            get { return _kind; }
        }
        public string PropertyToShow
        {
            get { return _propertyToShow; }
        }
        public HierarchySelectionKindEnum SelectionKind
        {
            get { return _selectionKind; }
        }
        public SelectionMDXConfiguration SelectionMDX
        {
            get { return _selectionMDX; }
        }
        public SelectionTreeConfiguration SelectionTree
        {
            get { return _selectionTree; }
        }

        public SelectionKeyRangeConfiguration SelectionKeyRange
        {
            get { return _selectionKeyRange; }
        }

        public OlapFramework.Business.Sorting.SortingClass Sorting
        {
            get { return _sorting; }
        }
        public string TopVisibleLevel
        {
            get { return _topVisibleLevel; }
        }                
        #endregion
    }
}
