/*
 * Reads an axis section of XML configuration into objects. AxisConfiguration picks out its
 * Hierarchies, Filters and SortOrders children. AxisFiltersConfiguration reads a join type and
 * builds one AxisFilterConfiguration per Filter child. Each filter reads its method and kind, then
 * either visual-selection attributes with a Hierarchies child, or the trimmed text of an MDX
 * child. Each constructor passes its node to XmlElementConfigurationBase, and each class overrides
 * Load to read that node. Missing attributes fall back to fixed defaults.
 * AxisFilterConfigurationList is a separate, lazily allocated list of filters.
 */
using System;
using System.Xml;
using FrameworkBase.Utils;
using OlapFramework.Business.Filter;
namespace OlapFramework.Olap.MDX.Configuration
{
    public class AxisConfiguration : XmlElementConfigurationBase
    {
        private AxisFiltersConfiguration FFilters;
        private HierarchiesConfiguration FHierarchies;
        private AxisSortOrdersConfiguration FSortOrders;

        public AxisConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        { }

        /// <summary>
        /// Skips comments and whitespace and ignores any child with an unrecognized name. If a
        /// section name appears twice, the later element replaces the earlier one. A section that
        /// is absent leaves its property null.
        /// </summary>
        protected override void Load(XmlNode aXmlNode)
        {
            foreach (XmlNode lChildNode in aXmlNode)
                if (!(lChildNode is XmlComment) && !(lChildNode is XmlWhitespace))
                    if (lChildNode.Name == "Hierarchies")
                        FHierarchies = new HierarchiesConfiguration(lChildNode);
                    else if (lChildNode.Name == "Filters")
                        FFilters = new AxisFiltersConfiguration(lChildNode);
                    else if (lChildNode.Name == "SortOrders")
                        FSortOrders = new AxisSortOrdersConfiguration(lChildNode);
        }

        public AxisFiltersConfiguration Filters { get { return FFilters; } }
        public HierarchiesConfiguration Hierarchies { get { return FHierarchies; } }
        public AxisSortOrdersConfiguration SortOrders { get { return FSortOrders; } }
    }

    public class AxisFilterConfiguration : XmlElementConfigurationBase
    {
        // поля информации о фильтре
        private AxisFilterFunctionEnum FFunction;
        private AxisFilterKindEnum FKind;
        private AxisFilterMethodEnum FMethod;
        private string FMDX;
        private double FParameter1;
        private double FParameter2;
        private HierarchiesConfiguration FHierarchies;
        private string FMeasure;

        public AxisFilterConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        { }

        /// <summary>
        /// Method defaults to afmShow and Kind to afkVisual. Only the fields for the chosen kind
        /// are filled: a visual filter leaves MDX null, an MDX filter leaves the function,
        /// parameters, measure and hierarchies at their defaults, and any other kind fills neither
        /// set.
        /// </summary>
        protected override void Load(XmlNode aXmlNode)
        {
            FMethod = (AxisFilterMethodEnum)
              XmlUtils.AttributeEnumGet(aXmlNode, "Method", typeof(AxisFilterMethodEnum), AxisFilterMethodEnum.afmShow);
            FKind = (AxisFilterKindEnum)
              XmlUtils.AttributeEnumGet(aXmlNode, "Kind", typeof(AxisFilterKindEnum), AxisFilterKindEnum.afkVisual);
            if (FKind == AxisFilterKindEnum.afkVisual)
            {
                // If the attributes are missing, Function becomes affTopSum, both parameters
                // become 0 and Measure becomes null.
                FFunction = (AxisFilterFunctionEnum)
                  XmlUtils.AttributeEnumGet(aXmlNode, "Function", typeof(AxisFilterFunctionEnum), AxisFilterFunctionEnum.affTopSum);
                FParameter1 = XmlUtils.AttributeDoubleGet(aXmlNode, "Parameter1", 0);
                FParameter2 = XmlUtils.AttributeDoubleGet(aXmlNode, "Parameter2", 0);
                FMeasure = XmlUtils.AttributeStringGet(aXmlNode, "Measure", null);

                FHierarchies = new HierarchiesConfiguration(XmlUtils.ChildNodeFind(aXmlNode, "Hierarchies"));
            }
            else if (FKind == AxisFilterKindEnum.afkMDX)
                FMDX = XmlUtils.ChildNodeFind(aXmlNode, "MDX").InnerText.Trim();
        }

        /// <summary>
        /// Builds a one-line description from enum names, for example "Method=afmShow; Kind=afkMDX;
        /// MDX=..." for an MDX filter. For a visual filter it lists the function, parameters,
        /// measure and the hierarchies' own ToString instead.
        /// </summary>
        public override string ToString()
        {
            return "Method=" + FMethod +
              "; Kind=" + FKind +
              "; " + (Kind == AxisFilterKindEnum.afkVisual ?
              "Function=" + FFunction + "; Parameter1=" + FParameter1 + "; Parameter2=" + FParameter2 + "; Measure=" + FMeasure + "; Hierarchies=" + FHierarchies :
              "MDX=" + FMDX);
        }
        /// <summary>
        /// Фукнция выборки
        /// </summary>
        public AxisFilterFunctionEnum Function { get { return FFunction; } }
        /// <summary>
        /// Перечень иерархий, используемых в выборке
        /// </summary>
        public HierarchiesConfiguration Hierarchies { get { return FHierarchies; } }
        /// <summary>
        /// Способ выборки - визуальный / MDX выражение
        /// </summary>
        public AxisFilterKindEnum Kind { get { return FKind; } }
        /// <summary>
        /// MDX выражение
        /// </summary>
        public string MDX { get { return FMDX; } }
        /// <summary>
        /// Мера, по которой выполняется выборка
        /// </summary>
        public string Measure { get { return FMeasure; } }
        /// <summary>
        /// Метод выборки - включение / фильтрация
        /// </summary>
        public AxisFilterMethodEnum Method { get { return FMethod; } }
        /// <summary>
        /// Первый параметр выборки
        /// </summary>
        public double Parameter1 { get { return FParameter1; } }
        /// <summary>
        /// Второй параметр выборки
        /// </summary>
        public double Parameter2 { get { return FParameter2; } }
    }

    /// <summary>
    /// Allocates its ArrayList on first access through InnerList, so an instance that is never used
    /// holds no list. The indexer getter casts each element back to AxisFilterConfiguration.
    /// </summary>
    [Serializable]
    public class AxisFilterConfigurationList : System.Collections.IEnumerable
    {
        private System.Collections.ArrayList _list;

        protected System.Collections.ArrayList InnerList
        {
            get
            {
                if (_list == null)
                {
                    _list = new System.Collections.ArrayList();
                }
                return _list;
            }
        }

        /// <summary>
        /// Returns the index at which the filter was added, as ArrayList.Add reports it.
        /// </summary>
        public int Add(AxisFilterConfiguration aValue)
        {
            return InnerList.Add(aValue);
        }

        public AxisFilterConfiguration this[int aIndex]
        {
            get
            {
                return (AxisFilterConfiguration)InnerList[aIndex];
            }
            set
            {
                InnerList[aIndex] = value;
            }
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return InnerList.GetEnumerator();
        }

        #endregion
    }
    /// <summary>
    /// Filters are kept in document order and are reachable by index, through Count, or by
    /// enumeration.
    /// </summary>
    public class AxisFiltersConfiguration : XmlElementConfigurationBase, System.Collections.IEnumerable
    {
        #region Fields
        /// <summary>
        /// Initialized at its declaration, which in C# runs before the base constructor, so the
        /// list already exists even if Load is invoked from there.
        /// </summary>
        private readonly System.Collections.Generic.IList<AxisFilterConfiguration> FFilters = new System.Collections.Generic.List<AxisFilterConfiguration>();
        private FilterJoinType FJoinType;
        #endregion Fields

        public AxisFiltersConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        { }

        /// <summary>
        /// JoinType defaults to fjtAfter. Only child elements named Filter become entries, and
        /// every other child is ignored.
        /// </summary>
        protected override void Load(XmlNode aXmlNode)
        {
            FJoinType = (FilterJoinType)
              XmlUtils.AttributeEnumGet(aXmlNode, "JoinType", typeof(FilterJoinType), FilterJoinType.fjtAfter);
            foreach (XmlNode lChildNode in aXmlNode)
                if (!(lChildNode is XmlComment) && !(lChildNode is XmlWhitespace) && lChildNode.Name == "Filter")
                    FFilters.Add(new AxisFilterConfiguration(lChildNode));
        }
        /// <summary>
        /// The setter replaces an entry in place. An index outside 0 to Count minus one throws
        /// ArgumentOutOfRangeException from the underlying List.
        /// </summary>
        public AxisFilterConfiguration this[int aIndex] { get { return FFilters[aIndex]; } set { FFilters[aIndex] = value; } }
        public int Count { get { return FFilters.Count; } }
        public FilterJoinType JoinType { get { return FJoinType; } }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return FFilters.GetEnumerator();
        }

        #endregion
    }
}
