namespace LorsaZo.Viewer
{
    #region Using

    using System.Collections;
    using System.Collections.Generic;
    using OlapFormsFramework.Windows.Forms.Grid;
    using OlapFormsFramework.Windows.Forms.Grid.Charting;
    using OlapFormsFramework.Windows.Forms.Grid.Formatting;
    using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
    using OlapFramework.Data;

    #endregion

    /// <summary>
    /// Contains information about Olap Page.
    /// </summary>
    public class DesignerPageData : PageDataBase
    {
        #region Private Fields

        /// <summary>
        /// No field has an initializer. Until a setter runs, every list, rule set, hashtable, chart
        /// settings and grid reads as null, each int as zero, each bool as false and each enum as
        /// its default value, so readers must handle null collections.
        /// </summary>
        private List<ColRowSize> cellHeight;
        private List<ColRowSize> cellWidth;
        private OlapChartSettings chartSettings;
        private FormatRulesClass columnFormatRules;
        private FormatRulesClass dataFormatRules;
        /// <summary>
        /// Holds a reference to a grid control object rather than a copy of its state, so the
        /// object is shared with whoever assigned it.
        /// </summary>
        private OlapDataGrid dataGrid;
        private List<HighlightRuleClass> highlightRules;
        /// <summary>
        /// Backs the HighlightValues property despite the different name. Hashtable is not generic,
        /// so keys and values come back as object and need casts.
        /// </summary>
        private Hashtable highlightSets;
        private bool isLayout;
        private bool isMode;
        private bool isPanelSize;
        private int panelSize;
        private FormatRulesClass rowFormatRules;
        private int scale;
        private bool totalColumns;
        private bool totalRows;
        private OlapVisualizationLayout visualizationLayout;
        private OlapVisualizationMode visualizationMode;

        #endregion

        #region Public Properties

        /// <summary>
        /// Collection of cell heights.
        /// </summary>
        public List<ColRowSize> CellHeight
        {
            get
            {
                return cellHeight;
            }

            // The list reference is stored as given, so later changes the caller makes to that
            // list show up here too. Null is accepted.
            set
            {
                cellHeight = value;
            }
        }

        /// <summary>
        /// Collection of cell widths.
        /// </summary>
        public List<ColRowSize> CellWidth
        {
            get
            {
                return cellWidth;
            }

            // Same as CellHeight: the list is stored by reference, not copied, and null is
            // accepted.
            set
            {
                cellWidth = value;
            }
        }

        /// <summary>
        /// Stored chart settings for OlapChart.
        /// </summary>
        public OlapChartSettings ChartSettings
        {
            get
            {
                return chartSettings;
            }

            set
            {
                chartSettings = value;
            }
        }

        /// <summary>
        /// Collection of format rules for columns.
        /// </summary>
        public FormatRulesClass ColumnFormatRules
        {
            get
            {
                return columnFormatRules;
            }

            set
            {
                columnFormatRules = value;
            }
        }

        /// <summary>
        /// Format rules for DataGrid.
        /// </summary>
        public FormatRulesClass DataFormatRules
        {
            get
            {
                return dataFormatRules;
            }

            set
            {
                dataFormatRules = value;
            }
        }

        /// <summary>
        /// Stored olap datagrid object.
        /// </summary>
        public OlapDataGrid DataGrid
        {
            get
            {
                return dataGrid;
            }

            set
            {
                dataGrid = value;
            }
        }

        /// <summary>
        /// Gets or sets highlight rules.
        /// </summary>
        public List<HighlightRuleClass> HighlightRules
        {
            get
            {
                return highlightRules;
            }

            // The list is stored by reference, so adding or removing rules through the caller's
            // list changes this page's rules.
            set
            {
                highlightRules = value;
            }
        }

        /// <summary>
        /// Collection of highlight values.
        /// </summary>
        public Hashtable HighlightValues
        {
            get
            {
                return highlightSets;
            }

            // Replaces the whole table rather than merging entries, and accepts null.
            set
            {
                highlightSets = value;
            }
        }

        /// <summary>
        /// True if current page should use Layout option.
        /// </summary>
        public bool IsLayout
        {
            get
            {
                return isLayout;
            }

            set
            {
                isLayout = value;
            }
        }

        /// <summary>
        ///  True if current page should use Mode option.
        /// </summary>
        public bool IsMode
        {
            get
            {
                return isMode;
            }

            set
            {
                isMode = value;
            }
        }

        /// <summary>
        /// True if current page should use Panel Size option.
        /// </summary>
        public bool IsPanelSize
        {
            get
            {
                return isPanelSize;
            }

            set
            {
                isPanelSize = value;
            }
        }

        /// <summary>
        /// Value which contains panel size.
        /// </summary>
        public int PanelSize
        {
            get
            {
                return panelSize;
            }

            // No range check is made, so zero or negative values are stored as they are.
            set
            {
                panelSize = value;
            }
        }

        /// <summary>
        /// Format rules for rows.
        /// </summary>
        public FormatRulesClass RowFormatRules
        {
            get
            {
                return rowFormatRules;
            }

            set
            {
                rowFormatRules = value;
            }
        }

        /// <summary>
        /// Scale of current Olap Page.
        /// </summary>
        public int Scale
        {
            get
            {
                return scale;
            }

            // No range check is made, so zero or negative values are stored as they are.
            set
            {
                scale = value;
            }
        }

        /// <summary>
        /// True if current page should shows totals for columns.
        /// </summary>
        public bool TotalColumns
        {
            get
            {
                return totalColumns;
            }

            set
            {
                totalColumns = value;
            }
        }

        /// <summary>
        /// True if current page should shows totals for rows.
        /// </summary>
        public bool TotalRows
        {
            get
            {
                return totalRows;
            }

            set
            {
                totalRows = value;
            }
        }

        /// <summary>
        /// Visualization layout of current Page.
        /// </summary>
        public OlapVisualizationLayout VisualizationLayout
        {
            get
            {
                return visualizationLayout;
            }

            set
            {
                visualizationLayout = value;
            }
        }

        /// <summary>
        /// Visualization mode of current Page.
        /// </summary>
        public OlapVisualizationMode VisualizationMode
        {
            get
            {
                return visualizationMode;
            }

            set
            {
                visualizationMode = value;
            }
        }

        #endregion
    }
}
