using System;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraBars.Ribbon;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using System.ComponentModel;
using OlapFramework;
using OlapFramework.Data;
using OlapFramework.Common;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
	#region Public Classes

	public partial class OlapChart : ChartControl, IActionListener, IMultiLanguage
	{
		public void ExportToImage(string aFilePath, System.Drawing.Imaging.ImageFormat aImageFormat)
		{
			if (IsChart3D)
			{
				// 3D types are rendered to an in-memory bitmap first, so that PaneTitlesDraw can draw on the
				// image through a Graphics before it is written to the file.
				using (System.IO.Stream stream = new System.IO.MemoryStream())
				{
					base.ExportToImage(stream, System.Drawing.Imaging.ImageFormat.Bmp);
					stream.Position = 0;
					// GDI+ needs the source stream to stay open for the bitmap's whole life, so
					// the save and both disposals must stay inside this using block.
					System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream);
					System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
					PaneTitlesDraw(graphics);
					bitmap.Save(aFilePath, System.Drawing.Imaging.ImageFormat.Png);
					graphics.Dispose();
					bitmap.Dispose();
				}
			}
			else
			{
				base.ExportToImage(aFilePath, aImageFormat);
			}
		}

		public static bool IsColumnsArgumentGet(OlapChartType aType, OlapChartArgument aArgument)
		{
			bool partial = aType == OlapChartType.octDoughnut || aType == OlapChartType.octPie || aType == OlapChartType.octDoughnut3D || aType == OlapChartType.octPie3D;
			// Here == binds tighter than ^, so pie and doughnut types invert the test. octBar with
			// ocaColumns gives true, octPie with ocaColumns gives false, and octPie with any other
			// argument gives true.
			return aArgument == OlapChartArgument.ocaColumns ^ partial;
		}

		public static bool ChartTypeIsApplicable(OlapChartType aDefaultChartType, OlapChartType aChartType)
		{
			// Two types are applicable to each other when ChartTypeGroupGet maps them to the same value.
			return ChartTypeGroupGet(aDefaultChartType) == ChartTypeGroupGet(aChartType);
		}

		public static bool ChartTypeIsAreaType(OlapChartType aChartType)
		{
			return
				aChartType == OlapChartType.octArea ||
				aChartType == OlapChartType.octSplineArea ||
				aChartType == OlapChartType.octStackedArea ||
				aChartType == OlapChartType.octStackedSplineArea ||
				aChartType == OlapChartType.octFullStackedArea ||
				aChartType == OlapChartType.octFullStackedSplineArea ||
				aChartType == OlapChartType.octArea3D ||
				aChartType == OlapChartType.octSplineArea3D ||
				aChartType == OlapChartType.octStackedArea3D ||
				aChartType == OlapChartType.octStackedSplineArea3D ||
				aChartType == OlapChartType.octFullStackedArea3D ||
				aChartType == OlapChartType.octFullStackedSplineArea3D;
		}

		public static bool ChartTypeIsLineType(OlapChartType aChartType)
		{
			// octPoint counts as a line type here.
			return
				aChartType == OlapChartType.octPoint ||
				aChartType == OlapChartType.octLine ||
				aChartType == OlapChartType.octSpline ||
				aChartType == OlapChartType.octStepLine ||
				aChartType == OlapChartType.octLine3D ||
				aChartType == OlapChartType.octSpline3D ||
				aChartType == OlapChartType.octStepLine3D;
		}

		/// <summary>
		/// Same set as ChartTypeSupportsMultiPanes: only 2D bar, point, line and area types. No 3D,
		/// pie or doughnut type qualifies.
		/// </summary>
		public static bool ChartTypeIsXYChart(OlapChartType aChartType)
		{
			return
				aChartType == OlapChartType.octBar ||
				aChartType == OlapChartType.octStackedBar ||
				aChartType == OlapChartType.octFullStackedBar ||
				aChartType == OlapChartType.octPoint ||
				aChartType == OlapChartType.octLine ||
				aChartType == OlapChartType.octStepLine ||
				aChartType == OlapChartType.octSpline ||
				aChartType == OlapChartType.octArea ||
				aChartType == OlapChartType.octSplineArea ||
				aChartType == OlapChartType.octStackedArea ||
				aChartType == OlapChartType.octStackedSplineArea ||
				aChartType == OlapChartType.octFullStackedArea ||
				aChartType == OlapChartType.octFullStackedSplineArea;
		}

		public static bool ChartTypeSupportsMultiPanes(OlapChartType aChartType)
		{
			return
				aChartType == OlapChartType.octBar ||
				aChartType == OlapChartType.octStackedBar ||
				aChartType == OlapChartType.octFullStackedBar ||
				aChartType == OlapChartType.octPoint ||
				aChartType == OlapChartType.octLine ||
				aChartType == OlapChartType.octStepLine ||
				aChartType == OlapChartType.octSpline ||
				aChartType == OlapChartType.octArea ||
				aChartType == OlapChartType.octSplineArea ||
				aChartType == OlapChartType.octStackedArea ||
				aChartType == OlapChartType.octStackedSplineArea ||
				aChartType == OlapChartType.octFullStackedArea ||
				aChartType == OlapChartType.octFullStackedSplineArea;
		}

		#region Public Properties

		/// <summary>Indica il modo in cui vengono disposte le categorie Olap in un oggetto array.</summary>
				[DefaultValue(OlapChartArgument.ocaColumns)]
		[Browsable(false)]
		public OlapChartArgument Argument
		{
			get { return fSettings.ChartArgument; }
			set
			{
				// An unchanged value returns early, so no rebuild or redraw happens.
				if (Argument == value)
				{
					return;
				}

				fSettings.ChartArgument = value;

				// Se i dati sono caricati allora ricalcolo la visualizzazione
				if(fDataArray != null)
				{
					// fMeasureAxesMapping is rebuilt by CreateMeasureAxesMapping before the size check, and ResetSeries runs only when the data
					// stays within MaxDataItems.
					fMeasureAxesMapping = CreateMeasureAxesMapping();

					// The limit is exclusive. With MaxDataItems at 1000, an fDataItemsCount of 1000 still
					// draws, while 1001 switches to the too-much-data state.
					bool tooMuchData = fDataItemsCount > this.Settings.MaxDataItems;
					TooMuchDataSet(tooMuchData);
					if (!tooMuchData)
					{
						ResetSeries();
					}
				}
			}
		}

		[Browsable(false)]
		public FormatRulesClass MeasuresFormatRules
		{
			get { return fMeasuresFormatRules; }
			set
			{
				fMeasuresFormatRules = value;
				// With no format rules, tooltips default to shown.
				fToolTipsShow = fMeasuresFormatRules != null ? fMeasuresFormatRules.ToolTipsShow : true;
			}
		}

		/// <summary>Definisce l'orientamento del grafico. È possibile "ruotarlo" o riportarlo alla sua direzione basic.</summary>
				[Browsable(false)]
		[DefaultValue(false)]
		public bool Rotate
		{
			get { return fSettings.ChartRotate; }
			set
			{
				if (Rotate == value)
				{
					return;
				}

				fSettings.ChartRotate = value;

				if(fDataArray != null)
				{
					// Unlike Argument and Type, CreateMeasureAxesMapping is not rerun here, so the check uses the
					// current fDataItemsCount.
					bool tooMuchData = fDataItemsCount > this.Settings.MaxDataItems;
					TooMuchDataSet(tooMuchData);
					if (!tooMuchData)
					{
						ResetSeries();
					}
				}
			}
		}

		/// <summary>Mostra le stringhe di testo corrispondenti alle grandezze (misure) o agli attributi di quantità all'interno del Prospetto.</summary>
				[DefaultValue(false)]
		[Browsable(false)]
		public bool ShowLabels
		{
			get { return fSettings.ShowLabels; }
			set
			{
				// There is no equality guard, so every assignment calls OlapChartSettingsChangedEvent once data is loaded,
				// even when the value is the same.
				fSettings.ShowLabels = value;
				if (fDataArray != null)
				{
					OlapChartSettingsChangedEvent(OlapChartSettingsChanged.ocscLabelsShow);
				}
			}
		}

		/// <summary>Imposta la forma e la posizione della leggenda. Permette la visualizzazione delle coordinate della griglia all'interno del grafico.</summary>
				[DefaultValue(true)]
		[Browsable(false)]
		public bool ShowLegend
		{
			get { return fSettings.ShowLegend; }
			set
			{
				// As with ShowLabels, every assignment notifies OlapChartSettingsChangedEvent once data is loaded.
				fSettings.ShowLegend = value;
				if (fDataArray != null)
				{
					OlapChartSettingsChangedEvent(OlapChartSettingsChanged.ocscLegendShow);
				}
			}
		}

		/// <summary>Specifica il tipo di grafico da ricavare dalla progettazione di controllo.</summary>
		[Browsable(false)]
		[DefaultValue(OlapChartType.octBar)]
		public OlapChartType Type
		{
			get { return Settings.ChartType; }
			set
			{
				if (Settings.ChartType == value)
				{
					return;
				}

				// Type and Settings share fSettings, so replacing Settings also changes Type, Argument,
				// Rotate, ShowLabels and ShowLegend.
				Settings.ChartType = value;

				if(fDataArray != null)
				{
					fMeasureAxesMapping = CreateMeasureAxesMapping();

					bool tooMuchData = fDataItemsCount > this.Settings.MaxDataItems;
					TooMuchDataSet(tooMuchData);
					if (!tooMuchData)
					{
						ResetSeries();
					}
				}
			}
		}

		[Browsable(false)]
		public OlapChartSettings Settings
		{
			get
			{
				return fSettings;
			}
			set
			{
				// Replacing fSettings does not redraw or rerun the size check.
				fSettings = value;
			}
		}

		#endregion

		#region Actions

		[Browsable(false)]
		public ActionCollection Actions { get { return fActions; } }

		/// <summary>
		/// Oggetto BarManager in esecuzione.
		/// </summary>
		[Browsable(false)]
		public virtual BarManager BarManager
		{
			get { return fBarManager; }
			set
			{
				fBarManager = value;
			}
		}

		/// <summary>Se il valore è <c>True</c>, il pulsante di collassamento/espansione è abilitato. Altrimenti, se <c>False</c>, il pulsante non è abilitato.</summary>
		[Browsable(false)]
		public bool CanCollapseExpand
		{
			get
			{
				// Reads false whenever fCanCollapseExpandLeft is false, whatever was last stored in fCanCollapseExpandTop.
				if (fCanCollapseExpandLeft)
				{
					return fCanCollapseExpandTop;
				}

				return false;
			}
			set
			{
				CanCollapseExpandSet(value, value);
			}
		}

		/// <summary>Attiva e disattiva il controllo Ricercato: <c>True</c> lo attiva, <c>False</c> lo disattiva.</summary>
		[Browsable(false)]
		public bool CanDrillBy
		{
			get { return fDrillByAllowed; }
			set
			{
				fDrillByAllowed = value;
			}
		}

		/// <summary>Attiva e disattiva il controllo da nuova istanza: <c>True</c> lo attiva, <c>False</c> lo disattiva.</summary>
		[Browsable(false)]
		public bool CanDrillthrough
		{
			get { return fDrillthroughAllowed; }
			set
			{
				fDrillthroughAllowed = value;
			}
		}

		/// <summary>Controllo per l'Esportazione</summary>
		[Browsable(false)]
		public ExportsAllowed CanExport
		{
			get
			{
				return fExportsAllowed;
			}
			set
			{
				fExportsAllowed = value;

				// Visibility is computed from IsActual at the moment this setter runs. The
				// IsActual setter only repaints, so set IsActual first. The value must not be
				// null, because its members are read at once.
				Actions.Visible(ACTION_EXPORT_OPEN_XML_EXCEL, fExportsAllowed.Excel2007Allowed
					&& IsActual);
				// The PNG action depends only on ImagesAllowed, not on IsActual.
				Actions.Visible(ACTION_EXPORT_PNG, fExportsAllowed.ImagesAllowed);
			}
		}

		/// <summary>Imposta il controllo di navigazione attraverso i dati della sorgente: <c>True</c> lo attiva, <c>False</c> lo disattiva.</summary>
		[Browsable(false)]
		public bool CanNavigate
		{
			get { return fNavigationAllowed; }
			set
			{
				fNavigationAllowed = value;

				// Navigation actions are shown only when both this value and IsActual are true at
				// the time of the call. A later change to IsActual does not update them.
				bool temp = value && IsActual;

				Actions.Visible(ACTION_DRILL_UP, temp);
				Actions.Visible(ACTION_DRILL_DOWN, temp);
				Actions.Visible(ACTION_HIDE_ITEM, temp);
				Actions.Visible(ACTION_HIDE_SIBLINGS, temp);
				Actions.Visible(ACTION_SHOW_ALL_CHILDREN, temp);
			}
		}

		/// <summary>Attiva o disattiva le azioni Olap sulla stampa: <c>True</c> le attiva, <c>False</c> le disattiva.</summary>
		[Browsable(false)]
		public bool CanOlapActions
		{
			get { return fOlapActionsAllowed; }
			set { fOlapActionsAllowed = value; }
		}

		/// <summary>Usato per attivare o disattivare la stampa: <c>True</c> per attivarlo, <c>False</c> per disattivarlo.</summary>
		[Browsable(false)]
		public bool CanPrint
		{
			get { return fPrintAllowed; }
			set
			{
				fPrintAllowed = value;

				Actions.Visible(ACTION_PRINT, value);
			}
		}

		[Browsable(false)]
		public bool CanRotate { get { return CanRotateGet(Type); } }

		/// <summary>Intervallo temporale in millisecondi dopo il quale viene visualizzato l'helper.</summary>
		[Browsable(false)]
		public int HintDelay
		{
			get { return fHintDelay; }
			set { fHintDelay = value; }
		}

		/// <summary>Se <c>true</c>, l'utente può agire sui dati visualizzati nel controllo, altrimenti l'utente non può modificare il layout, compiere azioni di smart client sui dati stessi.</summary>
		[Browsable(false)]
		public bool IsActual
		{
			get { return fIsActual; }
			set
			{
				fIsActual = value;
				// Only repaints; action visibility set by CanNavigate and CanExport is not
				// recomputed.
				Refresh();
			}
		}

		[Browsable(false)]
		public bool IsChart2D
		{
			get
			{
				return Type == OlapChartType.octBar ||
					Type == OlapChartType.octStackedBar ||
					Type == OlapChartType.octFullStackedBar ||
					Type == OlapChartType.octPoint ||
					Type == OlapChartType.octLine ||
					Type == OlapChartType.octStepLine ||
					Type == OlapChartType.octSpline ||
					Type == OlapChartType.octArea ||
					Type == OlapChartType.octStackedArea ||
					Type == OlapChartType.octFullStackedArea ||
					Type == OlapChartType.octSplineArea ||
					Type == OlapChartType.octStackedSplineArea ||
					Type == OlapChartType.octFullStackedSplineArea ||
					Type == OlapChartType.octPie ||
					Type == OlapChartType.octDoughnut;
			}
		}

		[Browsable(false)]
		public bool IsChart3D
		{
			get
			{
				// octManhattanBar appears only in this list, and octPoint only in IsChart2D.
				return Type == OlapChartType.octManhattanBar ||
					Type == OlapChartType.octBar3D ||
					Type == OlapChartType.octStackedBar3D ||
					Type == OlapChartType.octFullStackedBar3D ||
					Type == OlapChartType.octLine3D ||
					Type == OlapChartType.octStepLine3D ||
					Type == OlapChartType.octSpline3D ||
					Type == OlapChartType.octArea3D ||
					Type == OlapChartType.octStackedArea3D ||
					Type == OlapChartType.octFullStackedArea3D ||
					Type == OlapChartType.octSplineArea3D ||
					Type == OlapChartType.octStackedSplineArea3D ||
					Type == OlapChartType.octFullStackedSplineArea3D ||
					Type == OlapChartType.octPie3D ||
					Type == OlapChartType.octDoughnut3D;
			}
		}

		[Browsable(false)]
		public bool IsNormalized
		{
			get
			{
				// Covers the full-stacked, pie and doughnut types, both 2D and 3D.
				return Type == OlapChartType.octFullStackedBar ||
					Type == OlapChartType.octFullStackedArea ||
					Type == OlapChartType.octFullStackedSplineArea ||
					Type == OlapChartType.octPie ||
					Type == OlapChartType.octDoughnut ||
					Type == OlapChartType.octFullStackedBar3D ||
					Type == OlapChartType.octFullStackedArea3D ||
					Type == OlapChartType.octFullStackedSplineArea3D ||
					Type == OlapChartType.octPie3D ||
					Type == OlapChartType.octDoughnut3D;
			}
		}

		/// <summary>Se il controllo è in <c>True</c>, è attivata la modalità di progettazione di risulta oppure <c>False</c> su Execute.</summary>
		[Browsable(false)]
		public bool IsViewMode
		{
			get { return fViewMode; }
			set { fViewMode = value; }
		}

		[Browsable(false)]
		public PrintData PrintData { get { return fPrintData; } }

		/// <summary>Ribbon Control associato al controllo.</summary>
		[Browsable(false)]
		public RibbonControl RibbonControl
		{
			get { return fRibbon; }
			set { fRibbon = value; }
		}

		/// <summary>Le descrizioni possono essere visualizzate quando si punta con il mouse sulla griglia stessa se è <c>True</c>.</summary>
		[Browsable(false)]
		public bool ShowHints
		{
			get { return fShowHints; }
			set {	fShowHints = value; }
		}

		[Browsable(false)]
		public bool TrialEnd
		{
			get { return fTrialEnd; }
			set
			{
				fTrialEnd = value;
			}
		}

		private void TooMuchDataSet(bool aTooMuchData)
		{
			if(fTooMuchData == aTooMuchData)
			{
				return;
			}

			bool visible;
			if (!fTrialEnd)
			{
				fTooMuchData = aTooMuchData;
				visible = aTooMuchData;
			}
			else
			{
				visible = false;
			}

			// While fTrialEnd is set, fTooMuchData keeps its old value and all three controls stay hidden. A
			// later call with the same flag is therefore not skipped by the guard above.
			fInfoLabel.Visible = fLinkLabel.Visible = fAdditionalLinkLabel.Visible = visible;
			if(visible)
			{
				// fAdditionalLinkLabel is shown only outside view mode, while fLinkLabel and fInfoLabel follow the flag alone.
				fAdditionalLinkLabel.Visible = fAdditionalLinkLabel.Visible && !IsViewMode;
				// With the controls shown, no series is left to draw behind them.
				this.Series.Clear();
			}
			else
			{
				ResetSeries();
			}

			// Aggiorno la visualizzazione
			Invalidate();
		}

		[Browsable(false)]
		public bool TooMuchData
		{
			get { return fTooMuchData; }
		}

		#endregion

		#region Events

		/// <summary>
		/// Handlers live in the component's Events list, keyed by EventKey1 through EventKey7. Each key must be
		/// a distinct object, or handlers of different events would be shared.
		/// </summary>
		public event EventHandlerOlapChartAction EventAction
		{
			add { Events.AddHandler(EventKey1, value); }
			remove { Events.RemoveHandler(EventKey1, value); }
		}

		public event EventHandlerActionsRequired EventActionsRequired
		{
			add { Events.AddHandler(EventKey2, value); }
			remove { Events.RemoveHandler(EventKey2, value); }
		}

		public event EventHandlerCaptionsRequired EventCaptionsRequired
		{
			add { Events.AddHandler(EventKey3, value); }
			remove { Events.RemoveHandler(EventKey3, value); }
		}

		public event EventHandler<EventArgsControlRequired> EventControlRequired
		{
			add { Events.AddHandler(EventKey4, value); }
			remove { Events.RemoveHandler(EventKey4, value); }
		}

		public event EventHandlerDrillByRequired EventDrillByRequired
		{
			add { Events.AddHandler(EventKey5, value); }
			remove { Events.RemoveHandler(EventKey5, value); }
		}

		public event EventHandlerOlapGridAction EventGridAction
		{
			add { Events.AddHandler(EventKey6, value); }
			remove { Events.RemoveHandler(EventKey6, value); }
		}

		public event EventHandlerOlapGridTreeAction EventGridTreeAction
		{
			add { Events.AddHandler(EventKey7, value); }
			remove { Events.RemoveHandler(EventKey7, value); }
		}

		public event EventHandlerHierarchySelectionNotify EventHierarchySelectionNotify
		{
			add { Events.AddHandler(EventKey9, value); }
			remove { Events.RemoveHandler(EventKey9, value); }
		}

		public event EventHandlerMeasuresListRequired EventMeasuresListRequired
		{
			add { Events.AddHandler(EventKey8, value); }
			remove { Events.RemoveHandler(EventKey8, value); }
		}

		#endregion
	}

	#endregion
}
