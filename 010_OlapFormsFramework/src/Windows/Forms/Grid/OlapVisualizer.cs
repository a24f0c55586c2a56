/*
 * OlapVisualizer is a user control that shows OLAP data in a split layout: a grid-style OlapPanel
 * in the splitter's first pane and an OlapChart in the second, with VisualizationMode choosing
 * which panes are visible. Data comes in through DataInit or ExportDataSet and is cached in
 * fields, so DataRefresh, TotalsInit and a later switch into a chart mode can replay it. The chart
 * is filled only while the mode includes the chart flag, and _isChartData records whether that has
 * happened. Many capability properties forward to both children, and their getters read the panel.
 * The splitter position mirrors _panelSize, which is reapplied on every resize with the move
 * handler detached.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using OlapFramework;
using OlapFramework.Common;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms.Grid.Charting;

using FormsFramework.Windows.Forms;

namespace OlapFormsFramework.Windows.Forms.Grid
{
	public class OlapVisualizer : AdvancedUserControl
	{
		/// <summary>
		/// True once the chart has been filled with the current _lastData; a false value lets the
		/// VisualizationMode setter load the chart lazily when it becomes visible.
		/// </summary>
		private bool				_isChartData = false;
		/// <summary>
		/// _lastData, _olapHighlightValues and _measures cache the last inputs so the data can be
		/// pushed again without the caller resupplying it.
		/// </summary>
		private OlapDataGrid		_lastData = null;
		private Hashtable			_olapHighlightValues = null;
		private OlapMeasureCollectionBase _measures = null;

		private bool				_totalColumns = false;
		private bool				_totalRows = false;

		/// <summary>
		/// Wanted splitter position in pixels, kept apart from the splitter so it survives resizes;
		/// 256 matches the designer's SplitterPosition.
		/// </summary>
		private int					_panelSize = 256;
		private OlapVisualizationMode _visualizationMode = OlapVisualizationMode.ovmPanel;
    
		private System.ComponentModel.IContainer components;
		private AdvancedSplitContainerControl _splitter;
		private OlapPanel _olapPanel;
		private OlapChart _olapChart;
    
		public OlapVisualizer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs after this() so both children already exist when the view-mode flag is copied onto
		/// them.
		/// </summary>
		public OlapVisualizer(bool aViewMode):
			this()
		{
			_olapChart.IsViewMode = _olapPanel.IsViewMode = aViewMode;
		}

		/// <summary>
		/// Handlers live in the Component.Events list under this key object, so no delegate field
		/// is needed.
		/// </summary>
		private static readonly object EventPanelSizeChangedKey = 
			new object();
		public event EventHandler EventPanelSizeChanged
		{
			add { Events.AddHandler(EventPanelSizeChangedKey, value); }
			remove { Events.RemoveHandler(EventPanelSizeChangedKey, value); }
		}
		private void OnEventPanelSizeChanged()
		{
			EventHandler evEventPanelSizeChanged = 
				(EventHandler)(Events[EventPanelSizeChangedKey]);
			if (evEventPanelSizeChanged != null)
				evEventPanelSizeChanged(this, EventArgs.Empty);
		}


		private static readonly object EventVisualizationModeChangedKey = 
			new object();
		public event EventHandler EventVisualizationModeChanged
		{
			add { Events.AddHandler(EventVisualizationModeChangedKey, value); }
			remove { Events.RemoveHandler(EventVisualizationModeChangedKey, value); }
		}
		private void OnEventVisualizationModeChanged()
		{
			EventHandler evEventVisualizationModeChanged = 
				(EventHandler)(Events[EventVisualizationModeChangedKey]);
			if (evEventVisualizationModeChanged != null)
				evEventVisualizationModeChanged(this, EventArgs.Empty);
		}


		/// <summary>
		/// Only user-driven moves reach here, because SplitterPosition detaches this handler while
		/// it sets the position in code.
		/// </summary>
		private void _splitter_SplitterMoved(object sender, EventArgs e)
		{
			_panelSize = _splitter.SplitterPosition;

			OnEventPanelSizeChanged();
		}

		/// <summary>
		/// Pushes _panelSize into the splitter with the move handler detached, so any SplitterMoved
		/// raised by the assignment neither overwrites _panelSize nor raises EventPanelSizeChanged;
		/// finally reattaches it even if the setter throws.
		/// </summary>
		private void SplitterPosition()
		{
			_splitter.SplitterMoved -= new EventHandler(_splitter_SplitterMoved);
			try
			{
				_splitter.SplitterPosition = _panelSize;
			}
			finally
			{
				_splitter.SplitterMoved += new EventHandler(_splitter_SplitterMoved);
			}
		}

		/// <summary>
		/// A resize can shift the splitter bar, so the stored size is reapplied after the base
		/// handling.
		/// </summary>
		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			base.OnSizeChanged(aEventArgs);

			SplitterPosition();
		}

		public void CanCollapseExpandSet(bool aTop, bool aLeft)
		{
			_olapPanel.CanCollapseExpandSet(aTop, aLeft);
			_olapChart.CanCollapseExpandSet(aTop, aLeft);
		}

		public void CanCollapseExpandSet(List<string> aTop, 
			List<string> aLeft)
		{
			_olapPanel.CanCollapseExpandSet(aTop, aLeft);
			_olapChart.CanCollapseExpandSet(aTop, aLeft);
		}

		/// <summary>
		/// A null aData does nothing and keeps the previous state; otherwise totals are computed on
		/// the grid before the panel sees it, and the chart is filled only when the chart flag is
		/// set.
		/// </summary>
		public void DataInit(OlapDataGrid aData, Hashtable aHighlightValues, 
			OlapMeasureCollectionBase aMeasures, bool aTotalColumns, 
			bool aTotalRows, bool aLayoutRedraw)
		{
			if (aData != null)
			{
				Hashtable olapTotalFormat = new Hashtable();
				// Builds a measure ID to format string map for total cells; Hashtable.Add throws
				// if two measures share an ID.
				if (aMeasures != null)
				{
					foreach (OlapMeasureObjectBase lMeasure in aMeasures.Values)
						olapTotalFormat.Add(lMeasure.ID, lMeasure.FormatString);
				}

				aData.TotalsInit(aTotalColumns, aTotalRows, olapTotalFormat);

				_lastData = aData;
				_olapHighlightValues = aHighlightValues;
				_measures = aMeasures;
				_totalColumns = aTotalColumns;
				_totalRows = aTotalRows;

				_olapPanel.DataInit(aData, aMeasures, 
					_olapHighlightValues, aLayoutRedraw);
				if ((VisualizationMode & OlapVisualizationMode.ovmChart) ==
					OlapVisualizationMode.ovmChart)
				{
					Chart.DataInit(_lastData, _measures);
					_isChartData = true;
				}
				else
					_isChartData = false;
			}
		}

		/// <summary>
		/// Replays the cached inputs with a layout redraw; before any data is set _lastData is null
		/// and DataInit returns at once.
		/// </summary>
		public void DataRefresh()
		{
			DataInit(_lastData, _olapHighlightValues, _measures, 
				_totalColumns, _totalRows, true);
		}

		/// <summary>
		/// The chart's properties are added only when the chart flag is set in the current mode.
		/// </summary>
		public ExportData ExportDataGet()
		{
			ExportData lExportData = _olapPanel.ExportDataGet();
			lExportData.VisualizationMode = VisualizationMode;
			if ((VisualizationMode & OlapVisualizationMode.ovmChart) == 
				OlapVisualizationMode.ovmChart)
				lExportData.ChartProperties = _olapChart.ChartPropertiesGet();
			return lExportData;
		}

		/// <summary>
		/// Unlike DataInit, this leaves _totalColumns and _totalRows unchanged.
		/// </summary>
		public void ExportDataSet(ExportData aExportData, 
			OlapMeasureCollectionBase aMeasures)
		{
			_lastData = aExportData.Data;
			_olapHighlightValues = aExportData.HighlightValues;
			_measures = aMeasures;

			_olapPanel.ExportDataSet(aExportData, aMeasures);
			if ((VisualizationMode & OlapVisualizationMode.ovmChart) == 
				OlapVisualizationMode.ovmChart)
			{
				Chart.DataInit(_lastData, _measures);
				_isChartData = true;
			}
			else
				_isChartData = false;
		}

		/// <summary>
		/// Only stores the flags; nothing is recomputed until the next DataRefresh or DataInit.
		/// </summary>
		public void TotalColumnRowSet(bool aTotalColumn, bool aTotalRow)
		{
			_totalColumns = aTotalColumn;
			_totalRows = aTotalRow;
		}

		/// <summary>
		/// The assignments inside the argument list store the new flags before DataInit recomputes
		/// the totals with them.
		/// </summary>
		public void TotalsInit(bool aTotalColumn, bool aTotalRow)
		{
			DataInit(_lastData, _olapHighlightValues, _measures, 
				_totalColumns = aTotalColumn, _totalRows = aTotalRow, true);
		}

		[Browsable(false)]
		public override BarManager BarManager
		{
			get { return base.BarManager; }
			// The chained assignment hands the same BarManager to the base control, the panel and
			// the chart.
			set { base.BarManager = _olapPanel.BarManager = _olapChart.BarManager = value; }
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool CanCalculations
		{
			// Panel-only setting; the chart has no counterpart here.
			get { return _olapPanel.CanCalculations; }
			set { _olapPanel.CanCalculations = value; }
		}

		public bool CanCollapseExpand
		{
			get { return _olapPanel.CanCollapseExpand; }
			set
			{
				_olapPanel.CanCollapseExpand = value;
				_olapChart.CanCollapseExpand = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool CanDrillBy
		{
			get { return _olapPanel.CanDrillBy; }
			set
			{
				OlapChart lOlapChart = _olapChart;
				OlapPanel lOlapPanel = _olapPanel;
				bool lCanDrillBy = value;
				lOlapPanel.CanDrillBy = lCanDrillBy;
				lOlapChart.CanDrillBy = lCanDrillBy;
			}
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool CanDrillthrough
		{
			get { return _olapPanel.CanDrillthrough; }
			set
			{
				OlapChart lOlapChart = _olapChart;
				OlapPanel lOlapPanel = _olapPanel;
				bool lCanDrillthrough = value;
				lOlapPanel.CanDrillthrough = lCanDrillthrough;
				lOlapChart.CanDrillthrough = lCanDrillthrough;
			}
		}

		[Browsable(false)]
		public ExportsAllowed CanExport
		{
			get { return _olapPanel.CanExport; }
			set
			{
				_olapPanel.CanExport = value;
				_olapChart.CanExport = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool CanFormatting
		{
			get { return _olapPanel.CanFormatting; }
			set { _olapPanel.CanFormatting = value; }
		}
    
		[Browsable(false)]
		[DefaultValue(true)]
		public bool CanNavigate
		{
			get { return _olapPanel.CanNavigate; }
			set
			{
				_olapPanel.CanNavigate = value;
				_olapChart.CanNavigate = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool CanPrint
		{
			// Reports true only when both the panel and the chart allow printing.
			get { return _olapPanel.CanPrint && _olapChart.CanPrint; }
			set
			{
				OlapChart lOlapChart = _olapChart;
				OlapPanel lOlapPanel = _olapPanel;
				bool lCanPrint = value;
				lOlapPanel.CanPrint = lCanPrint;
				lOlapChart.CanPrint = lCanPrint;
			}
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool CanOlapActions
		{
			get { return _olapPanel.CanOlapActions; }
			set
			{
				OlapChart lOlapChart = _olapChart;
				OlapPanel lOlapPanel = _olapPanel;
				bool lCanOlapActions = value;
				lOlapPanel.CanOlapActions = lCanOlapActions;
				lOlapChart.CanOlapActions = lCanOlapActions;
			}
		}

		[Browsable(false)]
		public bool HasData
		{ 
			get { return _olapPanel.HasData; }
		}

		[Browsable(false)]
		[DefaultValue(0)]
		public int HintDelay
		{
			get { return _olapPanel.HintDelay; }
			set
			{
				OlapChart lOlapChart = _olapChart;
				OlapPanel lOlapPanel = _olapPanel;
				int lHintDelay = value;
				lOlapPanel.HintDelay = lHintDelay;
				lOlapChart.HintDelay = lHintDelay;
			}
		}

		[Browsable(false)]
		public bool IsActual
		{
			// Actual only when both children are actual.
			get { return _olapPanel.IsActual && _olapChart.IsActual; }
			set
			{
				OlapChart lOlapChart = _olapChart;
				OlapPanel lOlapPanel = _olapPanel;
				bool lIsActual= value;
				lOlapPanel.IsActual = lIsActual;
				lOlapChart.IsActual = lIsActual;
			}
		}

		[Browsable(false)]
		public OlapDataGrid LastData
		{
			get { return _lastData; }
		}

		[Browsable(false)]
		public OlapPanel Panel
		{
			get { return _olapPanel; }
		}

		[Browsable(false)]
		public OlapChart Chart
		{
			get { return _olapChart; }
		}

		[Browsable(false)]
		[DefaultValue(OlapVisualizationMode.ovmPanel)]
		public OlapVisualizationMode VisualizationMode
		{
			get { return _visualizationMode; }
			set
			{
				// Returning on an unchanged value means EventVisualizationModeChanged fires only
				// on a real change.
				if (_visualizationMode == value) return;

				_visualizationMode = value;

				// ovmPanel shows pane 1 only, ovmChart pane 2 only, and any other value shows
				// both.
				if (_visualizationMode == OlapVisualizationMode.ovmPanel)
					_splitter.PanelVisibility = SplitPanelVisibility.Panel1;
				else
				{
					_splitter.PanelVisibility =
						(_visualizationMode == OlapVisualizationMode.ovmChart) ?
						SplitPanelVisibility.Panel2 : SplitPanelVisibility.Both;
					// Unlike DataInit, this lazy load also requires _measures to be non-null, so
					// the chart stays unfilled if no measures were ever given.
					if (!_isChartData && _lastData != null && _measures != null)
					{
						Chart.DataInit(_lastData, _measures);
						_isChartData = true;
					}
				}

				OnEventVisualizationModeChanged();
			}
		}

		[Browsable(false)]
		[DefaultValue(OlapVisualizationLayout.ovlVertical)]
		public OlapVisualizationLayout VisualizationLayout
		{
			get
			{
				// Splitter Horizontal true maps to ovlHorizontal; false maps to ovlVertical.
				return (_splitter.Horizontal) ?
					OlapVisualizationLayout.ovlHorizontal :
					OlapVisualizationLayout.ovlVertical;
			}
			set
			{ _splitter.Horizontal = (value == OlapVisualizationLayout.ovlHorizontal);}
		}

		[Browsable(false)]
		[DefaultValue(256)]
		public int PanelSize
		{
			get
			{ return _panelSize; }
			set
			{
				// Applied at once without raising EventPanelSizeChanged, which only user drags do.
				_panelSize = value;
				SplitterPosition();
			}
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool ShowHints
		{
			get { return _olapPanel.ShowHints; }
			set
			{
				OlapChart lOlapChart = _olapChart;
				OlapPanel lOlapPanel = _olapPanel;
				bool lShowHints = value;
				lOlapPanel.ShowHints = lShowHints;
				lOlapChart.ShowHints = lShowHints;
			}
		}

		/// <summary>
		/// The handler is attached to both children, so it can be called from either the panel or
		/// the chart.
		/// </summary>
		public event EventHandlerCaptionsRequired EventCaptionsRequired
		{
			add
			{
				_olapPanel.EventCaptionsRequired += value;
				_olapChart.EventCaptionsRequired += value;
			}
			remove
			{
				_olapPanel.EventCaptionsRequired -= value;
				_olapChart.EventCaptionsRequired -= value;
			}
		}

		public event EventHandler<EventArgsControlRequired> EventControlRequired
		{
			add
			{
				_olapPanel.EventControlRequired += value;
				_olapChart.EventControlRequired += value;
			}
			remove
			{
				_olapPanel.EventControlRequired -= value;
				_olapChart.EventControlRequired -= value;
			}
		}

		public event EventHandlerHierarchySelectionNotify EventHierarchySelectionNotify
		{
			add
			{
				_olapPanel.EventHierarchySelectionNotify += value;
				_olapChart.EventHierarchySelectionNotify += value;
			}
			remove
			{
				_olapPanel.EventHierarchySelectionNotify -= value;
				_olapChart.EventHierarchySelectionNotify -= value;
			}
		}

		/// <summary>
		/// Only the chart raises this event; the panel is not subscribed.
		/// </summary>
		public event EventHandlerMeasuresListRequired EventMeasuresListRequired
		{
			add { Chart.EventMeasuresListRequired += value; }
			remove { Chart.EventMeasuresListRequired -= value; }
		}

		/// <summary>
		/// Disposes designer-tracked components before the base disposes the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
				if(components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary>
		/// Designer setup: the chart gets this control as a constructor argument, PanelVisibility
		/// Panel1 matches the ovmPanel default, and SplitterPosition 256 matches _panelSize.
		/// </summary>
		private void InitializeComponent()
		{
			this._splitter = new FormsFramework.Windows.Forms.AdvancedSplitContainerControl();
			this._olapPanel = new OlapPanel();
			this._olapChart = new OlapChart(this);
			((System.ComponentModel.ISupportInitialize)(this._splitter)).BeginInit();
			this._splitter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._olapChart)).BeginInit();
			this.SuspendLayout();
			// 
			// _splitter
			// 
			this._splitter.Dock = System.Windows.Forms.DockStyle.Fill;
			this._splitter.FixedPanel = FormsFramework.FixedPanelSplit.Panel1;
			this._splitter.Horizontal = false;
			this._splitter.Location = new System.Drawing.Point(0, 0);
			this._splitter.Name = "_splitter";
			// 
			// _splitter.Panel1
			// 
			this._splitter.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._splitter.Panel1.Controls.Add(this._olapPanel);
			this._splitter.Panel1.MinSize = 128;
			this._splitter.Panel1.Text = "Panel";
			// 
			// _splitter.Panel2
			// 
			this._splitter.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._splitter.Panel2.Controls.Add(this._olapChart);
			this._splitter.Panel2.MinSize = 128;
			this._splitter.Panel2.Text = "Chart";
			this._splitter.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
			this._splitter.Size = new System.Drawing.Size(640, 480);
			this._splitter.SplitterPosition = 256;
			this._splitter.TabIndex = 0;
			this._splitter.Text = "Splitter";
			this._splitter.SplitterMoved += new System.EventHandler(this._splitter_SplitterMoved);
			// 
			// _olapPanel
			// 
			this._olapPanel.BarManager = null;
			this._olapPanel.ColumnFormatRules = null;
			this._olapPanel.DataFormatRules = null;
			this._olapPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._olapPanel.HighlightRules = null;
			this._olapPanel.Location = new System.Drawing.Point(0, 0);
			this._olapPanel.Name = "_olapPanel";
			this._olapPanel.RowFormatRules = null;
			this._olapPanel.Size = new System.Drawing.Size(640, 256);
			this._olapPanel.TabIndex = 0;
			// 
			// _olapChart
			// 
			this._olapChart.BarManager = null;
			this._olapChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this._olapChart.Location = new System.Drawing.Point(0, 0);
			this._olapChart.MeasuresFormatRules = null;
			this._olapChart.Name = "_olapChart";
			this._olapChart.Size = new System.Drawing.Size(640, 218);
			this._olapChart.TabIndex = 0;
			// 
			// OlapVisualizer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._splitter);
			this.Name = "OlapVisualizer";
			this.Size = new System.Drawing.Size(640, 480);
			((System.ComponentModel.ISupportInitialize)(this._splitter)).EndInit();
			this._splitter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._olapChart)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
