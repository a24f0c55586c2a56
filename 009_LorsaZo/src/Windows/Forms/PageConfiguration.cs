using System.Collections;
using System.Xml;

using OlapFramework.Business.Filter;
using OlapFramework.Olap.MDX.Configuration;

using FrameworkBase.Utils;

namespace LorsaZo.Windows.Forms
{
    /// <summary>
    /// Создатель оси для страницы
    /// </summary>
    public class PageConfiguration : PageConfigurationBase
    {
        #region Constants description

        /// <summary>
        /// Значение тэга Hierarchy, указывающее на то, что это - размерность или 
        /// иерархия иерархий (например, "Иерархия иерархий + Регионы + Филиал")
        /// </summary>
        public const string XML_IS_PARENT = "IsParent";

        /// <summary>
        /// Признак соединения фильтров (см. FiltersJoinType)
        /// </summary>
        public const string XML_JOIN_TYPE = "JoinType";

        /// <summary>
        /// Ключ определения уровня
        /// </summary>
        public const string XML_LEVEL = "Level";

        /// <summary>
        /// Родительские / дочерние элементы иерархии
        /// </summary>
        public const string XML_PARENT_CHILD_LEVELS = "ParentChildLevels";

        /// <summary>
        /// Выводимые свойства
        /// </summary>
        public const string XML_PROPERTY_TO_SHOW = "PropertyToShow";

        /// <summary>
        /// Признак того, скрывать тривиальные столбцы целиком
        /// </summary>
        public const string XML_REPORTPARAMETERS_HIDEEMPTYCOLUMNS = "HideEmptyColumns";

        /// <summary>
        /// Признак того, скрывать тривиальные строки целиком
        /// </summary>
        public const string XML_REPORTPARAMETERS_HIDEEMPTYROWS = "HideEmptyRows";

        /// <summary>
        /// Отображать ли итоги визуально
        /// </summary>
        public const string XML_REPORTPARAMETERS_VISUALTOTALS = "VisualTotals";

        /// <summary>
        /// Видимый верхний уровень
        /// </summary>
        public const string XML_TOP_VISIBLE_LEVEL = "TopVisibleLevel";

        #endregion Constants description

        #region Constructors & Destructor Depot

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="aCubeID">ID куба</param>
        public PageConfiguration (string aCubeID)
            : base (aCubeID)
        {
        }

        #endregion Constructors & Destructor Depot

        

        #region Private Static Methods 

        /// <summary>
        /// Создание/изменение самой оси
        /// </summary>
        /// <param name="aAxis">Проверяемый xml-узел</param>
        /// <param name="aName">Имя оси</param>
        /// <param name="aObjects">Элементы оси</param>
        /// <param name="aFilters">Фильтры</param>
        /// <param name="aJoinType">Тип объединения фильтров</param>
        /// <returns>Содержится ли мера на данной оси</returns>
        private static bool CreateAxis (XmlNode aAxis, string aName, ICollection aObjects, ICollection aFilters, FilterJoinType aJoinType, ICollection aSortOrders)
        {
            // Every item in aObjects must implement IXmlConfiguration, or the foreach cast throws.
            // Adjacent measure controls are gathered and written as a measures hierarchy where
            // their run ends. Other items with a configuration are appended in order, and sets go
            // through SetConfigurationGet.
            XmlNode axis = XmlUtils.ChildNodeAdd (aAxis, aName);
            XmlNode hierarchies = XmlUtils.ChildNodeAdd (axis, XML_HIERARCHIES);
            // Последовательность мер
            ArrayList measuresChain = new ArrayList ();
            // Признак того, что идёт последовательность мер
            bool isMeasureChain = false;
            // Признак того, что присутствуют меры на данной оси
            bool isMeasureExist = false;

            foreach (IXmlConfiguration indexatorControl in aObjects)
            {
                if (indexatorControl is MeasuresDragableControl)
                {
                    measuresChain.Add (indexatorControl);

                    // The axis counts as holding measures even if none of those measures has a
                    // configuration.
                    isMeasureChain = isMeasureExist = true;
                }
                else
                {
                    // Сработал обычный Hierarchy
                    if (isMeasureChain)
                    {
                        isMeasureChain = false;

                        FillHierarchies (hierarchies, measuresChain);
                        measuresChain.Clear ();
                    }

                    // Items without a configuration are skipped. The control's own node is
                    // appended, not a copy, so it must belong to this page's document and is taken
                    // out of any previous parent.
                    if (indexatorControl.XmlConfiguration != null)
                    {
                        hierarchies.AppendChild (indexatorControl is SetDragableControl
                                                     ? SetConfigurationGet (hierarchies, indexatorControl.XmlConfiguration)
                                                     : indexatorControl.XmlConfiguration);
                    }
                }
            }

            // A run of measures at the end of the axis is written here.
            if (isMeasureChain)
            {
                FillHierarchies (hierarchies, measuresChain);
            }

            // Filters and sort orders follow the hierarchies, and both nodes are created even when
            // empty.
            GetFiltersAxis (axis, aFilters, aJoinType);

            GetSortOrders (axis, aSortOrders);

            return isMeasureExist;
        }

        /// <summary>
        /// Заполнение/изменение иерархий
        /// </summary>
        /// <param name="aHierarchies">Проверяемый XmlNode</param>
        /// <param name="aNodes">Объекты</param>
        private static void FillHierarchies (XmlNode aHierarchies, ICollection aNodes)
        {
            // With no measures, no hierarchy node is added.
            if (aNodes.Count == 0)
            {
                return;
            }

            XmlNode hierarchy = XmlUtils.ChildNodeAdd (aHierarchies, XML_HIERARCHY);
            // Measures share one hierarchy of kind Measure whose Set selection holds each
            // measure's own configuration node.
            XmlUtils.AttributeValueSet (hierarchy, XML_ID, MEASURES_HIERARCHY_ID);
            // Для измерения мер:
            XmlUtils.AttributeValueSet (hierarchy, XML_KIND, HierarchyKindEnum.hkMeasures);
            XmlUtils.AttributeValueSet (hierarchy, XML_SELECTION_KIND, HierarchySelectionKindEnum.skTree);

            XmlNode selection = XmlUtils.ChildNodeCreate (hierarchy, XML_SELECTION);
            hierarchy.AppendChild (selection);

            foreach (IXmlConfiguration indexatorControl in aNodes)
            {
                if (indexatorControl.XmlConfiguration != null)
                {
                    selection.AppendChild (indexatorControl.XmlConfiguration);
                }
            }
        }

        /// <summary>
        /// Создание/изменение фильтров
        /// </summary>
        /// <param name="aAxis">Проверяемый XmlNode</param>
        /// <param name="aFilters">Фильтры</param>
        /// <param name="aJoinType">Тип объединения фильтров</param>
        private static void GetFiltersAxis (XmlNode aAxis, ICollection aFilters, FilterJoinType aJoinType)
        {
            XmlNode filters = XmlUtils.ChildNodeAdd (aAxis, XML_FILTERS);

            // Or is left implicit: JoinType is written only for other join types.
            if (aJoinType != FilterJoinType.fjtOr)
            {
                XmlUtils.AttributeValueSet (filters, XML_JOIN_TYPE, aJoinType);
            }

            // Only active filters are written, and each item must be a
            // SortingFilterDragableControl.
            foreach (SortingFilterDragableControl filter in aFilters)
            {
                if (filter.IsActive)
                {
                    filters.AppendChild (filter.XmlConfiguration);
                }
            }
        }

        /// <summary>
        /// Создание/изменение сортировок
        /// </summary>
        /// <param name="aAxis">Проверяемый XmlNode</param>
        /// <param name="aSortOrders">Сортировки</param>
        private static void GetSortOrders (XmlNode aAxis, ICollection aSortOrders)
        {
            XmlNode sortOrders = XmlUtils.ChildNodeAdd (aAxis, XML_SORTORDERS);

            // Only active sort orders are written, and each item must be a
            // SortingFilterDragableControl.
            foreach (SortingFilterDragableControl sortOrder in aSortOrders)
            {
                if (sortOrder.IsActive)
                {
                    sortOrders.AppendChild (sortOrder.XmlConfiguration);
                }
            }
        }

        /// <summary>
        /// Если нет ни одной меры, нужно добавлять секцию Dimensions (для FlexCell лишь)
        /// </summary>
        /// <param name="aParentNode">Родительский узел</param>
        /// <param name="aDimensions">Коллекция измерений</param>
        /// <param name="aMeasures">Коллекция мер</param>
        /// <param name="aIsAnyMeasuresPresent">Добавлять ли секцию навсякий случай</param>
        private static void GetMandatorySectionsAxis (XmlNode aParentNode, ICollection aDimensions, ICollection aMeasures,
                                                      bool aIsAnyMeasuresPresent)
        {
            XmlNode mdxConfiguration = PageConfigurationBase.SliceSet (aParentNode, aDimensions);

            // The slice section is always built. Measures are added to it only when neither axis
            // holds any, so they still reach the query.
            if (!aIsAnyMeasuresPresent)
            {
                FillHierarchies (mdxConfiguration, aMeasures);
            }
        }

        #endregion region

        #region Public Methods

        /// <summary>
        /// Передача данных графических интерфейсов
        /// </summary>
        /// <param name="aRows">Строки</param>
        /// <param name="aColumns">Столбцы</param>
        /// <param name="aDimensions">Размерности</param>
        /// <param name="aMeasures">Меры</param>
        /// <param name="aHideEmptyColumns">Скрывать тривиальные столбцы целиком?</param>
        /// <param name="aHideEmptyRows">Скрывать тривиальные строки целиком?</param>
        /// <param name="aVisualTotals">Отображать ли итоги визуально</param>
        /// <param name="aHighlightMeasures">Измерения на выделение</param>
        /// <param name="aRowFilters">Горизонтальные фильтры</param>
        /// <param name="aRowFiltersJoinType">Тип объединения горизонтальных фильтров</param>
        /// <param name="aColumnFilters">Вертикальные фильтры</param>
        /// <param name="aColumnFiltersJoinType">Тип объединения вертикальных фильтров</param>
        /// <param name="aRowSortOrders">Горизонтальные сортировки</param>
        /// <param name="aColumnSortOrders">Вертикальные сторировки</param>
        public void ConfigurationGet (
            ICollection aRows, ICollection aColumns, ICollection aDimensions
            , ICollection aMeasures, bool aHideEmptyColumns, bool aHideEmptyRows, bool aVisualTotals
            , ICollection aHighlightMeasures, ICollection aRowFilters, FilterJoinType aRowFiltersJoinType
            , ICollection aColumnFilters, FilterJoinType aColumnFiltersJoinType, ICollection aRowSortOrders
            , ICollection aColumnSortOrders)
        {
            XmlNode node = XmlDocument.DocumentElement;

            // RemoveAll drops attributes as well as children, so each call rebuilds the page from
            // scratch.
            node.RemoveAll ();

            XmlUtils.AttributeValueSet (node, XML_PAGE_VERSION, "1.0");

            XmlNode parameters = XmlUtils.ChildNodeAdd (node, XML_REPORTPARAMETERS);

            XmlUtils.AttributeValueSet (parameters, XML_REPORTPARAMETERS_CUBE, CubeID);
            XmlUtils.AttributeValueSet (parameters, XML_REPORTPARAMETERS_HIDEEMPTYCOLUMNS, aHideEmptyColumns);
            // The two hide-empty flags are always written, but VisualTotals only when true.
            XmlUtils.AttributeValueSet (parameters, XML_REPORTPARAMETERS_HIDEEMPTYROWS, aHideEmptyRows);

            if (aVisualTotals)
            {
                XmlUtils.AttributeValueSet (parameters, XML_REPORTPARAMETERS_VISUALTOTALS, true);
            }

            bool isMeasureExist = CreateAxis (node, XML_COLUMNS, aColumns, aColumnFilters, aColumnFiltersJoinType, aColumnSortOrders);
            // The |= operator always evaluates its right side, so the rows axis is built even when
            // columns already hold measures. With || the rows would be skipped. Columns precede
            // rows in the document.
            isMeasureExist |= CreateAxis (node, XML_ROWS, aRows, aRowFilters, aRowFiltersJoinType, aRowSortOrders);

            GetMandatorySectionsAxis (node, aDimensions, aMeasures, isMeasureExist);

            // The highlight node is added even when there are no highlighted measures. Each item
            // must be a string ID, or the foreach cast throws.
            XmlNode nodeHighLight = XmlUtils.ChildNodeAdd (node, XML_HIGHLIGHT);

            foreach (string highLightMeasureId in aHighlightMeasures)
            {
                XmlNode measureNode = XmlUtils.ChildNodeAdd (nodeHighLight, XML_MEASURE);
                XmlUtils.AttributeValueSet (measureNode, XML_ID, highLightMeasureId);
            }
        }

        #endregion Public Methods
    }
}
