using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;

using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework.Olap.LocalCubes.InitStructs;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Business.Filter;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;

namespace LorsaZo.Business.Settings
{
    /// <summary>
    /// Класс для хранения настроек одной страницы отчета.
    /// </summary>
    [Serializable]
    public class ReportPageSettings : ReportPageSettingsBase
    {
        /// <summary>
        /// Тэг XML, который содержит список выбранных параметров.
        /// </summary>
        private const string XML_PARAMETERS = "Parameters";
        /// <summary>
        /// Тэг XML, который содержит описание фильтра.
        /// </summary>
        private const string XML_FILTER = "Filter";
        /// <summary>
        /// Тэг XML в котором сохраняются фильтры.
        /// </summary>
        private const string XML_FILTERS = "Filters";
        /// <summary>
        /// Тэг XML, который содержит описание выбранных участников.
        /// </summary>
        private const string XML_SELECTION = "Selection";
        /// <summary>
        /// Тэг XML, который содержит описание сортировки.
        /// </summary>
        private const string XML_SORT_ORDER = "SortOrder";
        /// <summary>
        /// Тэг XML в которм храниться список сортировок.
        /// </summary>
        private const string XML_SORT_ORDERS = "SortOrders";
        /// <summary>
        /// Имя атрибута скрывающего пустые строки.
        /// </summary>
        private const string XML_ATTRIBUTE_EMPTY_ROWS_HIDE = "EmptyRowsHide";
        /// <summary>
        /// Имя атрибута скрывающего пустые колонки.
        /// </summary>
        private const string XML_ATTRIBUTE_EMPTY_COLUMNS_HIDE = "EmptyColumnsHide";
        /// <summary>
        /// Имя атрибута определяющего начение объединения фильтров.
        /// </summary>
        private const string XML_ATTRIBUTE_JOIN_TYPE = "JoinType";
        /// <summary>
        /// Имя атрибута, содержащего выводимое свойство.
        /// </summary>
        private const string XML_ATTRIBUTE_PROPERTY_TO_SHOW = "PropertyToShow";
        /// <summary>
        /// Имя атрибута, определяющего нужно ли использовать визуальные итоги.
        /// </summary>
        private const string XML_ATTRIBUTE_VISUAL_TOTALS = "VisualTotals";
        /// <summary>
        /// Значение по умолчанию для объединения фильтров.
        /// </summary>
        private const FilterJoinType DEFAULT_FILTER_JOIN_TYPE = FilterJoinType.fjtOr;
        /// <summary>
        /// Имя атрибута, содержащего описание для кэширования высоты.
        /// </summary>
        public const string XML_ATTRIBUTE_CELL_HEIGHT = "CellHeight";
        /// <summary>
        /// Имя атрибута, содержащего описание для кэширования ширины.
        /// </summary>
        public const string XML_ATTRIBUTE_CELL_WIDTH = "CellWidth";
        /// <summary>
        /// Имя атрибута, который указывает отображать ли столбцы итогов.
        /// </summary>
        public const string XML_ATTRIBUTE_TOTAL_COLUMNS = "TotalColumn";
        /// <summary>
        /// Имя атрибута, который указывает отображать ли строки итогов.
        /// </summary>
        public const string XML_ATTRIBUTE_TOTAL_ROWS = "TotalRow";
        /// <summary>
        /// Имя тэга который содержит описание колонок.
        /// </summary>
        public const string XML_COLUMNS = "Columns";
        /// <summary>
        /// Имя тэга, содержащего описание правил форматирования ячеек в области данных.
        /// </summary>
        public const string XML_DATA = "Data";
        /// <summary>
        /// Имя тэга, содержащего описание правила восцвечивания.
        /// </summary>
        public const string XML_HIGHLIGHT_RULE = "HighlightRule";
        /// <summary>
        /// Имя тэга, содержащего описание правил восцвечивания.
        /// </summary>
        public const string XML_HIGHLIGHT_RULES = "HighlightRules";
        /// <summary>
        /// Имя тэга, содержащего описание правил форматирования ячеек.
        /// </summary>
        public const string XML_FORMAT_RULES = "FormatRules";
        /// <summary>
        /// Имя тэга, содержащего описание строк.
        /// </summary>
        public const string XML_ROWS = "Rows";
        /// <summary>
        /// Имя тэга, содержащего описание графика.
        /// </summary>
        public const string XML_CHART = "Chart";
        /// <summary>
        /// Имя атрибута указывающего режим показа отчета.
        /// </summary>
        public const string XML_ATTRIBUTE_MODE = "Mode";
        /// <summary>
        /// Имя атрибута указывающего режим расположения отчета.
        /// </summary>
        public const string XML_ATTRIBUTE_LAYOUT = "Layout";
        /// <summary>
        /// Имя атрибута указывающего размер панели отчета.
        /// </summary>
        public const string XML_ATTRIBUTE_PANEL_SIZE = "PanelSize";

        /// <summary>
        /// Колонки.
        /// </summary>
        private List<ItemSettings> _Columns;
        /// <summary>
        /// Фильтры для столбцов.
        /// </summary>
        private List<FilterSettings> _ColumnFilters;
        /// <summary>
        /// Используемая операция для объединения фильтров столбцов.
        /// </summary>
        private FilterJoinType _ColumnFiltersJoinType;
        /// <summary>
        /// Правила форматирования для колонок.
        /// </summary>
        private FormatRulesClass _ColumnFormatRules;
        /// <summary>
        /// Порядок сортировки для колонок.
        /// </summary>
        private List<SortOrderSettings> _ColumnSorting;
        /// <summary>
        /// Правила форматирования для области данных.
        /// </summary>
        private FormatRulesClass _DataFormatRules;
        /// <summary>
        /// Высота ячеек в строках. _CellHeight[0] - высота ячеек для строк не являющихся листьями, [1] - для листьев.
        /// </summary>
        private List<ColRowSize> _CellHeight = new List<ColRowSize>();
        /// <summary>
        /// Ширина ячеек в столбцах. _CellWidth[0] - ширина ячеек для столбцов не являющихся листьями, [1] - для листьев.
        /// </summary>
        private List<ColRowSize> _CellWidth = new List<ColRowSize>();
        /// <summary>
        /// Указывает нужно ли скрывать пустые колонки.
        /// </summary>
        private bool _EmptyColumnsHide;
        /// <summary>
        /// Указывает нужно ли скрывать пустые строки.
        /// </summary>
        private bool _EmptyRowsHide;
        /// <summary>
        /// Правила выделения ячеек.
        /// </summary>
        private List<HighlightRuleClass> _HighlightRules;
        /// <summary>
        /// Параметры.
        /// </summary>
        private List<ItemSettings> _Parameters;
        /// <summary>
        /// Строки.
        /// </summary>
        private List<ItemSettings> _Rows;
        /// <summary>
        /// Фильтры для строк.
        /// </summary>
        private List<FilterSettings> _RowFilters;
        /// <summary>
        /// Используемая операция для объединения фильтров строк.
        /// </summary>
        private FilterJoinType _RowFiltersJoinType;
        /// <summary>
        /// Правила форматирования для строк.
        /// </summary>
        private FormatRulesClass _RowFormatRules;
        /// <summary>
        /// Порядок сортировки для строк.
        /// </summary>
        private List<SortOrderSettings> _RowSorting;
        /// <summary>
        /// Отображать ли столбцы итогов.
        /// </summary>
        private bool _TotalColumns;
        /// <summary>
        /// Отображать ли строки итогов.
        /// </summary>
        private bool _TotalRows;
        /// <summary>
        /// Используются ли визуальные итоги.
        /// </summary>
        private bool _VisualTotals;
        /// <summary>
        /// Показываемые свойства.
        /// </summary>
        private Hashtable _VisibleProperties = new Hashtable();
        /// <summary>
        /// Режим визуализации отчета.
        /// </summary>
        private OlapVisualizationMode _Mode = OlapVisualizationMode.ovmPanel;
        /// <summary>
        /// Способ расположения графика с таблицей при визуализации.
        /// </summary>
        private OlapVisualizationLayout _Layout;
        /// <summary>
        /// Ширина панели(в пикселах) по умолчанию.
        /// </summary>
        private int _PanelSize = 256;
        /// <summary>
        /// Свойства графика.
        /// </summary>
        private OlapChartSettings _ChartSettings;


        /// <summary>
        /// Конструктор.
        /// </summary>
        public ReportPageSettings()
        {
        }

        /// <summary>
        /// Загружает параметры графика.
        /// </summary>
        /// <param name="e">Узел с его параметрами.</param>
        private void ChartSettingsLoad(XmlNode e)
        {
            ChartSettings.Load(e);
            // The page's Layout overrides any layout stored inside the chart node, so chart and
            // table always agree on placement after a load.
            ChartSettings.Layout = Layout;
        }

        /// <summary>
        ///   Сохраняет параметры графика.
        /// </summary>
        /// <param name="e">  Узел, в который нужно сохранить параметры.</param>
        /// <returns> Узел с параметрами графика.</returns>
        private XmlNode ChartSettingsSave(XmlNode e)
        {
            ChartSettings.Save(e);
            return e;
        }

        /// <summary>
        /// Загружает узел с фильтрами и типом объединения фильтров.
        /// </summary>
        /// <param name="e">Узел с описанием фильтров.</param>
        /// <param name="aFiltersJoinType">Тип объединения фильтров.</param>
        /// <returns>Список фильтров.</returns>
        private static List<FilterSettings> FilterSettingsLoad(XmlNode e, ref FilterJoinType aFiltersJoinType)
        {
            if ((e != null) && (e.HasChildNodes))
            {
                // The join type is read only when the Filters node has children. A Filters node
                // with a JoinType attribute but no filters loads as OR.
                aFiltersJoinType = (FilterJoinType) XmlUtils.AttributeEnumGet(e, XML_ATTRIBUTE_JOIN_TYPE, typeof (FilterJoinType), DEFAULT_FILTER_JOIN_TYPE);
                List<FilterSettings> result = new List<FilterSettings>();
                foreach (XmlNode node in e.ChildNodes)
                    if (node.Name == XML_FILTER)
                        result.Add(new FilterSettings(node));
                return result;
            }
            else
                aFiltersJoinType = DEFAULT_FILTER_JOIN_TYPE;
            // An empty list is returned instead of null, so callers can enumerate the result
            // without a check.
            return new List<FilterSettings>(0);
        }

        /// <summary>
        /// Сохраняет конфигурацию фильтров.
        /// </summary>
        /// <param name="e">Узел в котором будет происходить сохранение.</param>
        /// <param name="aFilters">Сохраняемые фильтры.</param>
        /// <param name="aFiltersJoinType">Способ объединения фильрлов.</param>
        private static void FilterSettingsSave(XmlNode e, List<FilterSettings> aFilters, FilterJoinType aFiltersJoinType)
        {
            XmlNode filters = XmlUtils.ChildNodeAdd(e, XML_FILTERS);
            // The default join type (OR) is omitted. This relies on FilterSettingsLoad falling
            // back to the same default when the attribute is missing, so the two defaults must
            // stay equal.
            if (aFiltersJoinType != DEFAULT_FILTER_JOIN_TYPE)
                XmlUtils.AttributeValueSet(filters, XML_ATTRIBUTE_JOIN_TYPE, aFiltersJoinType);
            if (aFilters != null)
                foreach (FilterSettings setting in aFilters)
                    filters.AppendChild(setting.Save(XmlUtils.ChildNodeCreate(e, XML_FILTER)));
        }

        /// <summary>
        /// Загружает параметры для сортировки и фильтрации.
        /// </summary>
        /// <param name="e">Параметры для строк или для столбов.</param>
        /// <param name="aItems">Параметры высвечиваемого измерения.</param>
        /// <param name="aFilters">Параметры фильтрации.</param>
        /// <param name="aFiltersJoinType">Способ объединения фильтров.</param>
        /// <param name="aSortOrders">Параметры сортировки.</param>
        private void AxisSettingsLoad(ref List<ItemSettings> aItems, ref List<FilterSettings> aFilters, ref FilterJoinType aFiltersJoinType, ref List<SortOrderSettings> aSortOrders, XmlNode e)
        {
            // When the axis node is missing or empty, items, filters and sort orders become new
            // empty lists rather than null, so later loops over them do not fail.
            if ((e != null) && (e.HasChildNodes))
            {
                // Items are read directly from the axis node, next to the Filters and SortOrders
                // children. AxisSettingsSave writes them in the same place.
                ItemsParametersLoad(ref aItems, e);
                aFilters = FilterSettingsLoad(XmlUtils.ChildNodeFind(e, XML_FILTERS), ref aFiltersJoinType);
                aSortOrders = SortOrderSettingsLoad(XmlUtils.ChildNodeFind(e, XML_SORT_ORDERS));
            }
            else
            {
                aItems = new List<ItemSettings>(0);
                aFilters = new List<FilterSettings>(0);
                aSortOrders = new List<SortOrderSettings>(0);
            }
        }

        /// <summary>
        /// Сохраняет параметры для сортировки и фильтрации.
        /// </summary>
        /// <param name="e">Параметры для строк или для столбов.</param>
        /// <param name="aItems">Параметры высвечиваемого измерения.</param>
        /// <param name="aFilters">Параметры фильтрации.</param>
        /// <param name="aFiltersJoinType">Способ объединения фильтров.</param>
        /// <param name="aSortOrders">Параметры сортировки.</param>
        /// <returns>Узел с настройками осей(строк,колонок) отчета.</returns>
        private XmlNode AxisSettingsSave(List<ItemSettings> aItems, List<FilterSettings> aFilters, FilterJoinType aFiltersJoinType, List<SortOrderSettings> aSortOrders, XmlNode e)
        {
            // Filters and SortOrders nodes are always written, even when empty, and the loader
            // accepts both the empty and the missing form.
            ItemsParametersSave(aItems, e);
            FilterSettingsSave(e, aFilters, aFiltersJoinType);
            SettingsSave(aSortOrders, XmlUtils.ChildNodeAdd(e, XML_SORT_ORDERS), XML_SORT_ORDER);
            return e;
        }

        /// <summary>
        /// Загружает список параметров сортировки
        /// </summary>
        /// <param name="e">Узел с описанием параметров сортировки</param>
        /// <returns>Список параметров сортировки</returns>
        private static List<SortOrderSettings> SortOrderSettingsLoad(XmlNode e)
        {
            // A missing or empty SortOrders node gives an empty list. Children with other names
            // are ignored.
            if ((e == null) || (!e.HasChildNodes))
                return new List<SortOrderSettings>(0);

            List<SortOrderSettings> list = new List<SortOrderSettings>();

            foreach (XmlNode child in e.ChildNodes)
            {
                if (child.Name == XML_SORT_ORDER)
                    list.Add(new SortOrderSettings(child));
            }
            return list;
        }

        /// <summary>
        /// Загружает из конфигурационного файла список свойств для измерения.
        /// </summary>
        /// <param name="e">Узел из которого происходит загрузка.</param>
        private void AxisVisiblePropertiesLoad(XmlNode e)
        {
            if (e == null)
                return;
            XmlNode controls = XmlUtils.ChildNodeFind(e, XML_CONTROLS);
            if (controls != null && controls.HasChildNodes)
            {
                foreach (XmlNode control in controls.ChildNodes)
                {
                    // Only the first child of a Control is examined, and only when it is a
                    // Hierarchy element. Controls whose hierarchy is not the first child
                    // contribute no visible property.
                    if (control.Name == XML_CONTROL && control.HasChildNodes && control.FirstChild.Name == XML_HIERARCHY)
                    {
                        string hierName = XmlUtils.AttributeStringGet(control.FirstChild, XML_ID, string.Empty);
                        XmlNode selection = XmlUtils.ChildNodeFind(control.FirstChild, XML_SELECTION);
                        if (!string.IsNullOrEmpty(hierName) && (selection != null))
                        {
                            string propName = XmlUtils.AttributeStringGet(selection, XML_ATTRIBUTE_PROPERTY_TO_SHOW, string.Empty);
                            if (!string.IsNullOrEmpty(propName))
                                VisibleProperties.Add(hierName, propName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Вычитывает конфигурацию.
        /// </summary>
        /// <param name="aXmlData">Конфигурация в формате Xml.</param>
        public override void Load(string aXmlData)
        {
            // A null string resets every setting to its default. An empty or malformed string is
            // not treated as null; LoadXml throws and the error is rethrown below.
            if (aXmlData != null)
            {
                XmlDocument xmlDocument = new XmlDocument();

                try
                {
                    xmlDocument.LoadXml(aXmlData);
                }
                catch (Exception ex)
                {
                    // The message includes the whole input XML, so the failing document can be
                    // seen in the log.
                    throw new ExceptionFramework("ReportPageSettings.Load(): exception during document.LoadXml(aXmlData); aXmlData = \n" + aXmlData, ex);
                }
                // The base class reads its own part of the document first, then this class reads
                // the page-specific attributes and children.
                Load(xmlDocument);

                // Empty rows and columns are hidden by default. Save always writes both
                // attributes, so the default applies only to XML produced elsewhere.
                _EmptyColumnsHide = XmlUtils.AttributeBoolGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_EMPTY_COLUMNS_HIDE, true);
                _EmptyRowsHide = XmlUtils.AttributeBoolGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_EMPTY_ROWS_HIDE, true);
                // визуальные итоги 
                _VisualTotals = XmlUtils.AttributeBoolGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_VISUAL_TOTALS, false);
                // итоги в таблице
                _TotalColumns = XmlUtils.AttributeBoolGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_TOTAL_COLUMNS, false);
                // Totals default to false, and Save writes these attributes only when they are
                // true, so an absent attribute means off.
                _TotalRows = XmlUtils.AttributeBoolGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_TOTAL_ROWS, false);

                // When the attribute is absent, the list is parsed from the single default
                // collapsed height. Save omits the attribute when the list text equals that same
                // default string, so the default value and the comparison in Save must change
                // together. InvariantCulture keeps the number format independent of the user's
                // locale.
                CellHeight = ListUtils.StringToList(
                    XmlUtils.AttributeStringGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_CELL_HEIGHT, OlapGridProperties.DefaultCollapsedHeight.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    RowSize.Parse,
                    true);
                // Same default and omission rule as CellHeight, but with the collapsed width and
                // ColSize.Parse.
                CellWidth = ListUtils.StringToList(
                    XmlUtils.AttributeStringGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_CELL_WIDTH, OlapGridProperties.DefaultCollapsedWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    ColSize.Parse,
                    true);

                ItemsParametersLoad(ref _Parameters, XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, XML_PARAMETERS));

                #region Загружаем параметры осей(строк и колонок)

                AxisSettingsLoad(ref _Rows, ref _RowFilters, ref _RowFiltersJoinType, ref _RowSorting, XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, XML_ROWS));
                AxisSettingsLoad(ref _Columns, ref _ColumnFilters, ref _ColumnFiltersJoinType, ref _ColumnSorting, XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, XML_COLUMNS));

                #endregion
                #region Загружаем правила восцвечивания ячеек

                {
                    XmlNode rulesNode = XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, XML_HIGHLIGHT_RULES);
                    // The list is always recreated, so a document without HighlightRules yields an
                    // empty list, never null.
                    _HighlightRules = new List<HighlightRuleClass>();
                    if ((rulesNode != null) && (rulesNode.HasChildNodes))
                    {
                        foreach (XmlNode ruleNode in rulesNode.ChildNodes)
                        {
                            if (ruleNode.Name == XML_HIGHLIGHT_RULE)
                                _HighlightRules.Add(new HighlightRuleClass(ruleNode));
                        }
                    }
                }

                #endregion
                #region Загружаем правила форматирования ячеек

                {
                    XmlNode formatRulesNode = XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, XML_FORMAT_RULES);
                    // The three format rule sets are replaced only when a FormatRules node exists.
                    // Each part missing inside it is passed on as null.
                    if (formatRulesNode != null)
                    {
                        _DataFormatRules = new FormatRulesClass(XmlUtils.ChildNodeFind(formatRulesNode, XML_DATA));
                        _RowFormatRules = new FormatRulesClass(XmlUtils.ChildNodeFind(formatRulesNode, XML_ROWS));
                        _ColumnFormatRules = new FormatRulesClass(XmlUtils.ChildNodeFind(formatRulesNode, XML_COLUMNS));
                    }
                }

                #endregion
                // получаем режим визуализации отчета
                _Mode = (OlapVisualizationMode)XmlUtils.AttributeEnumGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_MODE, typeof(OlapVisualizationMode), OlapVisualizationMode.ovmPanel);
                // Layout has to be read before the chart node is loaded, because ChartSettingsLoad
                // copies Layout into the chart settings. Moving this line below the chart block
                // would give the chart the layout left over from a previous load.
                _Layout = (OlapVisualizationLayout)XmlUtils.AttributeEnumGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_LAYOUT, typeof(OlapVisualizationLayout), OlapVisualizationLayout.ovlHorizontal);
                // 256 is the panel width default. Save omits the value when it equals 256, so both
                // places must use the same number.
                _PanelSize = XmlUtils.AttributeIntGet(xmlDocument.DocumentElement, XML_ATTRIBUTE_PANEL_SIZE, 256);
                // читаем параметры графика
                XmlNode chartNode = XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, XML_CHART);
                // A fresh chart settings object is created on every load, so a missing Chart node
                // gives default chart options instead of the previous page's.
                _ChartSettings = new OlapChartSettings();
                if (chartNode != null)
                    ChartSettingsLoad(chartNode);

                // The table is cleared before refilling because Hashtable.Add throws on a
                // duplicate key. Reloading would otherwise fail on every hierarchy that was
                // already present.
                _VisibleProperties.Clear();
                AxisVisiblePropertiesLoad(XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, XML_ROWS));
                AxisVisiblePropertiesLoad(XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, XML_COLUMNS));
            }
            else
            {
                // The base class is reset with a null document, matching the base load done in the
                // non-null branch.
                base.Load((XmlDocument)null);

                _EmptyColumnsHide = true;
                _EmptyRowsHide = true;
                // визуальные итоги 
                _VisualTotals = false;
                // итоги в таблице
                _TotalColumns = false;
                _TotalRows = false;
                _Parameters = new List<ItemSettings>(0);
                _Rows = new List<ItemSettings>(0);
                _Columns = new List<ItemSettings>(0);
                _RowFilters = new List<FilterSettings>(0);
                _ColumnFilters = new List<FilterSettings>(0);
                _RowSorting = new List<SortOrderSettings>(0);
                _ColumnSorting = new List<SortOrderSettings>(0);
                _VisibleProperties.Clear();
                _RowFiltersJoinType = DEFAULT_FILTER_JOIN_TYPE;
                _ColumnFiltersJoinType = DEFAULT_FILTER_JOIN_TYPE;
                _HighlightRules = new List<HighlightRuleClass>(0);
                _DataFormatRules = new FormatRulesClass(null);
                _RowFormatRules = new FormatRulesClass(null);
                _ColumnFormatRules = new FormatRulesClass(null);
                _CellHeight.Clear();
                // Two entries are kept: [0] for non-leaf rows and [1] for leaf rows, as the field
                // comment describes.
                _CellHeight.Add(new RowSize());
                _CellHeight.Add(new RowSize());
                _CellWidth.Clear();
                // Two entries as well: [0] for non-leaf columns, [1] for leaf columns.
                _CellWidth.Add(new ColSize());
                _CellWidth.Add(new ColSize());
                _Mode = OlapVisualizationMode.ovmPanel;
                _Layout = OlapVisualizationLayout.ovlHorizontal;
                _PanelSize = 256;
                _ChartSettings = new OlapChartSettings();
            }
        }

        /// <summary>
        /// Возвращает конфигурацию в Xml формате.
        /// </summary>
        /// <returns>Xml-документ с настройками.</returns>
        public override string Save()
        {
            // place records the last step reached, so the exception below reports where saving
            // failed. For example, place 7 means a highlight rule failed to save, and place 10
            // means the row format rules failed.
            UInt16 place = 0;
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XmlNode node = xmlDocument.CreateElement(XML_PAGE);
                xmlDocument.AppendChild(node);

                XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_EMPTY_COLUMNS_HIDE, EmptyColumnsHide);
                XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_EMPTY_ROWS_HIDE, EmptyRowsHide);

                // Only true is written. The loader treats a missing attribute as false.
                if (VisualTotals == true)
                    XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_VISUAL_TOTALS, VisualTotals);

                if (TotalColumns == true)
                    XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_TOTAL_COLUMNS, TotalColumns);

                if (TotalRows == true)
                    XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_TOTAL_ROWS, TotalRows);

                string cellWidth = ListUtils.ListToString(CellWidth, true);
                string cellHeight = ListUtils.ListToString(CellHeight, true);

                // A list that serializes to exactly the default is left out of the XML and is
                // restored from the default on load. Any other list, including a two-entry one, is
                // written.
                if (cellHeight != OlapGridProperties.DefaultCollapsedHeight.ToString(System.Globalization.CultureInfo.InvariantCulture))
                    XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_CELL_HEIGHT, cellHeight);
                if (cellWidth != OlapGridProperties.DefaultCollapsedWidth.ToString(System.Globalization.CultureInfo.InvariantCulture))
                    XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_CELL_WIDTH, cellWidth);
                
                place = 1;
                node.AppendChild(InitParamsSave(XmlUtils.ChildNodeCreate(node, XML_INIT_PARAMS)));

                place = 2;
                node.AppendChild(ItemsParametersSave(Items, XmlUtils.ChildNodeCreate(node, XML_ITEMS)));

                place = 3;
                node.AppendChild(ItemsParametersSave(Parameters, XmlUtils.ChildNodeCreate(node, XML_PARAMETERS)));

                place = 4;
                node.AppendChild(AxisSettingsSave(Rows, _RowFilters, _RowFiltersJoinType, _RowSorting, XmlUtils.ChildNodeCreate(node, XML_ROWS)));

                place = 5;
                node.AppendChild(AxisSettingsSave(Columns, _ColumnFilters, _ColumnFiltersJoinType, _ColumnSorting, XmlUtils.ChildNodeCreate(node, XML_COLUMNS)));

                place = 6;
                // The HighlightRules node is always written, even with no rules, and the loader
                // accepts it empty.
                XmlNode rules = XmlUtils.ChildNodeAdd(node, XML_HIGHLIGHT_RULES);
                place = 7;
                foreach (HighlightRuleClass rule in HighlightRules)
                {
                    rule.Save(XmlUtils.ChildNodeAdd(rules, XML_HIGHLIGHT_RULE));
                }
                // сохраняем правила форматирования
                place = 8;
                XmlNode format = XmlUtils.ChildNodeAdd(node, XML_FORMAT_RULES); // узел, в котором собраны правила форматирования
                place = 9;
                DataFormatRules.Save(XmlUtils.ChildNodeAdd(format, XML_DATA));       // правила для ячеек данных
                place = 10;
                RowFormatRules.Save(XmlUtils.ChildNodeAdd(format, XML_ROWS));        // правила для строк
                place = 11;
                ColumnFormatRules.Save(XmlUtils.ChildNodeAdd(format, XML_COLUMNS));  // правила для столбцов
                place = 12;

                // Mode, Layout and PanelSize are written only outside Pivot mode. In Pivot mode a
                // non-default Layout or PanelSize is not saved and reloads as Horizontal and 256.
                if (Mode != OlapVisualizationMode.ovmPanel)
                    // если мы в режиме визуализации то необходимо сохранить параметры:
                {
                    place = 13;
                    XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_MODE, Mode); // режим отображения отчета

                    place = 14;
                    if (Layout != OlapVisualizationLayout.ovlHorizontal)
                        XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_LAYOUT, Layout); // расположение отчета

                    place = 15;
                    if (PanelSize != 256)
                        XmlUtils.AttributeValueSet(node, XML_ATTRIBUTE_PANEL_SIZE, PanelSize); // ширина панели скрытия

                    place = 16;
                }

                place = 17;
                // The chart node is written in every mode, including Pivot, so chart options
                // survive switching modes.
                node.AppendChild(ChartSettingsSave(XmlUtils.ChildNodeCreate(node, XML_CHART)));
                place = 18;

                return xmlDocument.OuterXml;
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception. The message only adds the
                // step number.
                throw new ExceptionFramework("ReportPageSettings.Save crash: place " + place, ex);
            }
        }

        /// <summary>
        /// Дополняет информацию о структуре куба.
        /// </summary>
        /// <param name="aCubeStructure">Описание структуры куба.</param>
        public override void StructureAppend(CubeStructure aCubeStructure)
        {
            // This collects every dimension hierarchy and measure the page refers to, so the cube
            // structure covers rows, columns, parameters, filters, sorting, highlighting and
            // formatting.
            base.StructureAppend(aCubeStructure);

            // дополнение данных из элементов страниц отчетов
            List<List<SettingsBase>> linkReportPageSettingsItemsList = new List<List<SettingsBase>>();
            // All axis lists are converted to SettingsBase so one loop can handle them. The type
            // tests below decide how each element is read. Each list must be non-null here, or
            // ConvertAll cannot be called.
            linkReportPageSettingsItemsList.Add(_Rows.ConvertAll<SettingsBase>((ItemSettings e) => { return e; }));
            linkReportPageSettingsItemsList.Add(_Columns.ConvertAll<SettingsBase>((ItemSettings e) => { return e; }));
            linkReportPageSettingsItemsList.Add(_Parameters.ConvertAll<SettingsBase>((ItemSettings e) => { return e; }));
            linkReportPageSettingsItemsList.Add(_RowFilters.ConvertAll<SettingsBase>((FilterSettings e) => { return e; }));
            linkReportPageSettingsItemsList.Add(_RowSorting.ConvertAll<SettingsBase>((SortOrderSettings e) => { return e; }));
            linkReportPageSettingsItemsList.Add(_ColumnSorting.ConvertAll<SettingsBase>((SortOrderSettings e) => { return e; }));
            linkReportPageSettingsItemsList.Add(_ColumnFilters.ConvertAll<SettingsBase>((FilterSettings e) => { return e; }));

            foreach (List<SettingsBase> lisSettings in linkReportPageSettingsItemsList)
            {
                foreach (SettingsBase itemSettings in lisSettings)
                {
                    ItemSettings dimItemSettings = itemSettings as ItemSettings;
                    if (dimItemSettings != null)
                    {
                        StructureFromItemsSettingsAppend(aCubeStructure, dimItemSettings);
                        // continue stops an ItemSettings element from also being tested as a sort
                        // or filter.
                        continue;
                    }
                    // сортировка описывается несколькими измерениями
                    SortOrderSettings sortSettings = itemSettings as SortOrderSettings;
                    if (sortSettings != null)
                    {
                        XmlNode xmlHierachies = XmlUtils.ChildNodeFind(sortSettings.XmlConfiguration, ReportPageSettings.XML_HIERARCHIES);

                        if (xmlHierachies != null)
                            for (int i = 0; i < xmlHierachies.ChildNodes.Count; i++)
                            {   // проходим по сортировке каждого измерения
                                XmlNode node = xmlHierachies.ChildNodes[i];
                                if (node != null)
                                {
                                    string dimName = XmlUtils.AttributeStringGet(node, XML_ID, null);

                                    // Sorting by a measure names the measure, not a hierarchy. The
                                    // measure ID comes from the MemberID attribute of the Element
                                    // under Selection.
                                    if (dimName == "[Measures]")
                                    {
                                        XmlNode xmlSelection = XmlUtils.ChildNodeFind(node, XML_SELECTION);
                                        if (xmlSelection != null)
                                        {
                                            XmlNode xmlUser = XmlUtils.ChildNodeFind(xmlSelection, "Element");
                                            if (xmlUser != null)
                                            {
                                                string measureId = XmlUtils.AttributeStringGet(xmlUser, "MemberID", null);
                                                aCubeStructure.MeasureAdd(measureId);
                                            }
                                        }
                                    }
                                    else
                                        if (dimName != null)
                                        {
                                            aCubeStructure.DimensionHierarchyAppend(dimName);
                                            StructureFromFilterSortingAppend(aCubeStructure, node);
                                        }
                                }

                            }
                        continue;
                    }
                    // фильтр описывается несколькими измерениями
                    FilterSettings filterSettings = itemSettings as FilterSettings;
                    if (filterSettings != null)
                    {
                        XmlNode xmlHierachies = XmlUtils.ChildNodeFind(filterSettings.XmlConfiguration, ReportPageSettings.XML_HIERARCHIES);

                        if (xmlHierachies != null)
                            for (int i = 0; i < xmlHierachies.ChildNodes.Count; i++)
                            {   // проходим по фильтру каждого измерения
                                XmlNode node = xmlHierachies.ChildNodes[i];
                                if (node != null)
                                {
                                    string dimName = XmlUtils.AttributeStringGet(node, XML_ID, null);

                                    // Same handling as for sorting: measure references add a
                                    // measure, and other IDs add the hierarchy together with its
                                    // selected members.
                                    if (dimName == "[Measures]")
                                    {
                                        XmlNode xmlSelection = XmlUtils.ChildNodeFind(node, XML_SELECTION);
                                        if (xmlSelection != null)
                                        {
                                            XmlNode xmlUser = XmlUtils.ChildNodeFind(xmlSelection, "Element");
                                            if (xmlUser != null)
                                            {
                                                string measureId = XmlUtils.AttributeStringGet(xmlUser, "MemberID", null);
                                                aCubeStructure.MeasureAdd(measureId);
                                            }
                                        }
                                    }
                                    else
                                        if (dimName != null)
                                        {
                                            aCubeStructure.DimensionHierarchyAppend(dimName);
                                            StructureFromFilterSortingAppend(aCubeStructure, node);
                                        }
                                }

                            }
                    }
                }
            }
            // дополнение данных из правил восцвечивания ячеек
            foreach (HighlightRuleClass rule in HighlightRules)
                foreach (string measure in rule.Measures)
                    aCubeStructure.MeasureAdd(measure);

            // дополнение данных из правил форматирования ячеек
            FormatRulesClass[] SupportedFormats = new FormatRulesClass[] { RowFormatRules, ColumnFormatRules, DataFormatRules };
            foreach (FormatRulesClass format in SupportedFormats)
            {
                StructureFromFormatRulesAppend(aCubeStructure, format);
            }
        }

        /// <summary>
        /// Высота ячеек в строках.
        /// </summary>
        public List<ColRowSize> CellHeight
        {
            get { return _CellHeight; }
            set
            {
                // An equal list leaves the stored one untouched. If value were the stored list
                // itself, Clear would empty it before the copy, so passing the getter result back
                // relies on this early return.
                if (ListUtils.ListCompare(_CellHeight, value))
                    return;
                // The stored list instance is kept and refilled, so a reference obtained earlier
                // from the getter sees the new sizes.
                _CellHeight.Clear();
                for (int i = 0; i < value.Count; i++)
                    _CellHeight.Add(value[i]);
            }
        }

        /// <summary>
        /// Ширина ячеек в столбцах.
        /// </summary>
        public List<ColRowSize> CellWidth
        {
            get { return _CellWidth; }
            set
            {
                // Same rule as CellHeight: equal lists return early, and the existing list
                // instance is refilled rather than replaced.
                if (ListUtils.ListCompare(_CellWidth, value))
                    return;
                _CellWidth.Clear();
                for (int i = 0; i < value.Count; i++)
                    _CellWidth.Add(value[i]);
            }
        }

        /// <summary>
        /// Колонки.
        /// </summary>
        public List<ItemSettings> Columns
        {
            get { return _Columns; }
            set { _Columns = value; }
        }

        /// <summary>
        /// Фильтры для столбцов.
        /// </summary>
        public List<FilterSettings> ColumnFilters
        {
            get { return _ColumnFilters; }
            set { _ColumnFilters = value; }
        }

        /// <summary>
        /// Используемая операция для объединения фильтров столбцов.
        /// </summary>
        public FilterJoinType ColumnFiltersJoinType
        {
            get { return _ColumnFiltersJoinType; }
            set { _ColumnFiltersJoinType = value; }
        }

        /// <summary>
        /// Правила форматирования для колонок.
        /// </summary>
        public FormatRulesClass ColumnFormatRules
        {
            get { return _ColumnFormatRules; }
            set { _ColumnFormatRules = value; }
        }

        /// <summary>
        /// Порядок сортировки для колонок.
        /// </summary>
        public List<SortOrderSettings> ColumnSorting
        {
            get { return _ColumnSorting; }
            set { _ColumnSorting = value; }
        }

        /// <summary>
        /// Правила форматирования для области данных.
        /// </summary>
        public FormatRulesClass DataFormatRules
        {
            get { return _DataFormatRules; }
            set { _DataFormatRules = value; }
        }

        /// <summary>
        /// Указывает нужно ли скрывать пустые колонки.
        /// </summary>
        public bool EmptyColumnsHide
        {
            get { return _EmptyColumnsHide; }
            set { _EmptyColumnsHide = value; }
        }

        /// <summary>
        /// Указывает нужно ли скрывать пустые строки.
        /// </summary>
        public bool EmptyRowsHide
        {
            get { return _EmptyRowsHide; }
            set { _EmptyRowsHide = value; }
        }

        /// <summary>
        /// Правила выделения ячеек.
        /// </summary>
        public List<HighlightRuleClass> HighlightRules
        {
            get { return _HighlightRules; }
            set { _HighlightRules = value; }
        }

        /// <summary>
        /// Параметры.
        /// </summary>
        public List<ItemSettings> Parameters
        {
            get { return _Parameters; }
            set { _Parameters = value; }
        }

        /// <summary>
        /// Строки.
        /// </summary>
        public List<ItemSettings> Rows
        {
            get { return _Rows; }
            set { _Rows = value; }
        }

        /// <summary>
        /// Фильтры для строк.
        /// </summary>
        public List<FilterSettings> RowFilters
        {
            get { return _RowFilters; }
            set { _RowFilters = value; }
        }

        /// <summary>
        /// Используемая операция для объединения фильтров строк.
        /// </summary>
        public FilterJoinType RowFiltersJoinType
        {
            get { return _RowFiltersJoinType; }
            set { _RowFiltersJoinType = value; }
        }

        /// <summary>
        /// Правила форматирования для строк.
        /// </summary>
        public FormatRulesClass RowFormatRules
        {
            get { return _RowFormatRules; }
            set { _RowFormatRules = value; }
        }

        /// <summary>
        /// Порядок сортировки для строк.
        /// </summary>
        public List<SortOrderSettings> RowSorting
        {
            get { return _RowSorting; }
            set { _RowSorting = value; }
        }

        /// <summary>
        /// Отображать ли столбцы итогов.
        /// </summary>
        public bool TotalColumns
        {
            get { return _TotalColumns; }
            set { _TotalColumns = value; }
        }

        /// <summary>
        /// Отображать ли строки итогов.
        /// </summary>
        public bool TotalRows
        {
            get { return _TotalRows; }
            set { _TotalRows = value; }
        }

        /// <summary>
        /// Показываемые свойства.
        /// </summary>
        public Hashtable VisibleProperties
        {
            // There is no setter. The table is filled only by Load, with hierarchy IDs as keys and
            // the property names to show as values.
            get { return _VisibleProperties; }
        }

        /// <summary>
        /// Используются ли визуальные итоги.
        /// </summary>
        public bool VisualTotals
        {
            get { return _VisualTotals; }
            set { _VisualTotals = value; }
        }

        /// <summary>
        /// Режим визуализации отчета.
        /// </summary>
        public OlapVisualizationMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

        /// <summary>
        /// Способ расположения графика с таблицей при визуализации.
        /// </summary>
        public OlapVisualizationLayout Layout
        {
            get { return _Layout; }
            set { _Layout = value; }
        }

        /// <summary>
        /// Ширина панели(в пикселах).
        /// </summary>
        public int PanelSize
        {
            get { return _PanelSize; }
            set { _PanelSize = value; }
        }

        /// <summary>
        /// Свойства графика.
        /// </summary>
        public OlapChartSettings ChartSettings
        {
            get { return _ChartSettings; }
            set { _ChartSettings = value; }
        }
    }
}
