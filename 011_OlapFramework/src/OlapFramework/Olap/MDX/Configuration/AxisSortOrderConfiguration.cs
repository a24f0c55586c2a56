/*
 * Reads axis sort rules from XML. AxisSortOrdersConfiguration walks the children of its node and
 * wraps each SortOrder element in an AxisSortOrderConfiguration. That class reads the Kind and
 * Method attributes, then reads either a Hierarchies child or the trimmed text of an MDX child,
 * depending on Kind. Parsing happens in the Load overrides, and the constructors only pass the
 * node to XmlElementConfigurationBase. AxisSortOrderConfigurationList is a separate typed list
 * that callers fill through Add.
 */
using System.Xml;

using FrameworkBase.Utils;

namespace OlapFramework.Olap.MDX.Configuration
{
    /// <summary>
    /// One sort rule for an axis. Kind decides which payload is filled: Hierarchies only for
    /// asokVisual, MDXTuple only for asokMDX; the other one stays null.
    /// </summary>
    public class AxisSortOrderConfiguration : XmlElementConfigurationBase
    {
        HierarchiesConfiguration _hierarchyConfigurations;
        AxisSortOrderKindEnum _kind;
        string _mdx;
        AxisSortOrderMethodEnum _method;
        
        public AxisSortOrderConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }
        protected override void Load(XmlNode aXmlNode)
        {
            // A missing Kind falls back to asokVisual and a missing Method to asomASC, so a bare
            // SortOrder element is read as a visual ascending sort.
            _kind = (AxisSortOrderKindEnum)XmlUtils.AttributeEnumGet(aXmlNode, "Kind",
                typeof(AxisSortOrderKindEnum), AxisSortOrderKindEnum.asokVisual);
            _method = (AxisSortOrderMethodEnum)XmlUtils.AttributeEnumGet(aXmlNode, "Method",
                typeof(AxisSortOrderMethodEnum), AxisSortOrderMethodEnum.asomASC);

            // Any Kind other than these two leaves both the hierarchy payload and the MDX text
            // null.
            if (_kind == AxisSortOrderKindEnum.asokVisual)
            {
                _hierarchyConfigurations = new HierarchiesConfiguration(XmlUtils.ChildNodeFind(aXmlNode, "Hierarchies"));
            }
            else if (_kind == AxisSortOrderKindEnum.asokMDX)
            {
                // An MDX child is expected here because its InnerText is read directly; trimming
                // drops the indentation around the expression in the XML.
                _mdx = XmlUtils.ChildNodeFind(aXmlNode, "MDX").InnerText.Trim();
            }
        }
        /// <summary>
        /// For example, Kind=asokMDX and Method=asomASC give "Method=asomASC; Kind=asokMDX; MDX="
        /// followed by the trimmed tuple.
        /// </summary>
        public override string ToString()
        {
            // Every kind other than asokVisual prints the MDX part.
            return "Method=" + _method + "; Kind=" + _kind + "; " + (Kind == AxisSortOrderKindEnum.asokVisual ?
                "Hierarchies=" + _hierarchyConfigurations :
                "MDX=" + _mdx
            );
        }      
        
        #region Properties
        public HierarchiesConfiguration Hierarchies
        {
            get { return _hierarchyConfigurations; }
        }
        public AxisSortOrderKindEnum Kind
        {
            get { return _kind; }
        }
        public string MDXTuple
        {
            get { return _mdx; }
        }
        public AxisSortOrderMethodEnum Method
        {
            get { return _method; }
        }        
        #endregion
    }

    /// <summary>
    /// This is a typed wrapper over an untyped ArrayList that is created on first use through
    /// InnerList, so an instance that was never touched holds no ArrayList.
    /// </summary>
    [System.Serializable]
    public class AxisSortOrderConfigurationList : System.Collections.IEnumerable
    {
        private System.Collections.ArrayList _list;

        public AxisSortOrderConfigurationList()
        {
        }

        protected System.Collections.ArrayList InnerList
        {
            get
            {
                if (_list == null)
                    _list = new System.Collections.ArrayList();
                return _list;
            }
        }

        public int Add(AxisSortOrderConfiguration aValue)
        {
            return this.InnerList.Add(aValue);
        }

        public AxisSortOrderConfiguration this[int aIndex]
        {
            // The cast succeeds as long as only Add and this setter fill the list, since both
            // accept only AxisSortOrderConfiguration; a subclass writing InnerList directly could
            // break that.
            get { return ((AxisSortOrderConfiguration)(this.InnerList[aIndex])); }
            set { this.InnerList[aIndex] = value; }
        }

        #region IEnumerable Members

        /// <summary>
        /// This is an explicit implementation, so foreach works but yields object items;
        /// enumerating an empty instance also creates its backing list.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return InnerList.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Holds the SortOrder children of one node in document order; there is no Add, so contents
    /// come only from Load or the indexer setter.
    /// </summary>
    public class AxisSortOrdersConfiguration : XmlElementConfigurationBase, System.Collections.IEnumerable
    {
        readonly System.Collections.ArrayList _configurations = new System.Collections.ArrayList();

        public AxisSortOrdersConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }
        protected override void Load(XmlNode aXmlNode)
        {
            // Comments and whitespace are skipped and elements with other names are ignored, so
            // index 0 is the first SortOrder in the file.
            foreach (XmlNode _node in aXmlNode)
                if (!(_node is System.Xml.XmlComment) && !(_node is System.Xml.XmlWhitespace))
                    if (_node.Name == "SortOrder")
                        _configurations.Add(new AxisSortOrderConfiguration(_node));
        }

        public AxisSortOrderConfiguration this[int aIndex]
        {
            get { return (AxisSortOrderConfiguration)_configurations[aIndex]; }
            set { _configurations[aIndex] = value; }
        }

        #region IEnumerable Members        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _configurations.GetEnumerator();
        }

        #endregion
    }
}
