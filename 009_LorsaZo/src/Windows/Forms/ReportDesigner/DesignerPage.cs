/*
 * Sets up a report designer page and keeps its chart in step with the data layout. The constructor
 * creates the page configuration from the cube ID, builds the controls and menus, and binds the
 * measure, dimension, property and calculated-member collections to the rows/columns editor. It
 * then makes all child controls share one bar manager and one ribbon, and applies the saved
 * settings. When chart automation is on, changes to rows, columns or measures pick the chart
 * argument and type from the hierarchies placed on each axis and spread the visible measures over
 * chart panes. Small helpers look up hierarchy controls, create menu buttons and push chart types
 * or settings into every measure control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

using FrameworkBase.Log;
using FrameworkBase.Utils;

using FormsFramework.Common.Module;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.RepositoryItems;

using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;

using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using OlapFormsFramework.Windows.Forms.MDXEditor;

using LorsaZo.Business;
using LorsaZo.Business.Interface;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Olap.Selector;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.Charting;
using LorsaZo.Res;

namespace LorsaZo.Windows.Forms.ReportDesigner
{	/// <summary>
	/// Summary description for DesignerPage.
	/// </summary>
	public partial class DesignerPage : ReportPageBase
	{
		private static readonly object SyncRoot = new object();

		/// <summary>
		/// Set to true whenever the automatic chart logic changes the argument, type or measure
		/// panes, so the page can tell that the object configuration was altered.
		/// </summary>
		private bool ObjectsConfChanged;
		private readonly Bar MnuBar;
		private AdvancedBarButtonItem MnuFileSave;
		private AdvancedBarButtonItem MnuFileSaveAs;
		private AdvancedBarButtonItem MnuFileSettings;
		private AdvancedBarButtonItem MnuFilePrintPreview;
		private AdvancedBarButtonItem MnuFilePrint;
		private AdvancedBarEditItem MnuViewModifyRibbon;

		private AdvancedBarButtonItem MnuViewDataDmc;
		private AdvancedBarButtonItem MnuViewAnalysisDmc;
		private AdvancedBarButtonItem MnuViewSortingDmc;
		private AdvancedBarButtonItem MnuViewChartDmc;
		private AdvancedBarButtonItem MnuViewReportDmc;
		private AdvancedBarButtonItem MnuViewPresentationDmc;

		private AdvancedBarEditItem MnuViewPercentage;
		private static readonly Images MenuImages = AdvancedImageCollection.ImageCollectionGet(typeof(DesignerPage), new Size(16, 16)).Images;

		private AdvancedBarSubItem MnuViewDesigners = null;

		private readonly AdvancedBarSubItem MnuView;
		private AdvancedBarSubItem MnuTools = null;
		private AdvancedBarSubItem MnuTest = null;
		private RIAdvancedComboBox CmbPrecision = null;
		private static NumberFormatInfo CurrentCulture;

		private AdvancedTabControl TabControl;
		private AdvancedTabPage TabReport, TabConfiguration, TabMetadata, TabMDX, TabHtml;
		private XmlEditor XmlEditor, XmlEditorMetadataMDX, XmlEditorFilter;
		private MDXEditor MdxEditor;

		private Hashtable SavedJoinInfos;
		private bool NeedsSaveBeforeClose = false;
		private int[] Mnu1PosSaving;
		private int[] Mnu2PosSaving;
		private int[] Mnu1PosShow;
		private int[] Mnu2PosShow;
		private int[] Mnu1PosModify;
		private AdvancedGroupControl grcDMCPanel;
		private OlapDragableContainer grcColumns;
		private OlapDragableContainer grcRows;
		private ActionPanel actDMCPanel;
		private AdvancedTabControl tabSplitter;
		private AdvancedTabPage grpData;
		private RowsColumns rcData;
		private AdvancedTabPage grpAnalisys;
		private Filter flAnalisys;
		private AdvancedTabPage grpSorting;
		private Sorting srSorting;
		private OlapVisualizer ovChart;
		private AdvancedGroupControl grcTop;
		private SplitterControl splTopSplitter;
		private SplitterControl splBottomSplitter;
		private AdvancedGroupControl grcGridProperties;
		private LorsaZo.Windows.Forms.Charting.OlapChartPropertiesUC OlapChartPropertiesUC1;
		private SplitterControl splGridProperties;
		private AdvancedPanel panPrecision;
		private AdvancedLabel lblPrecision;
		private int[] Mnu1PosVisualization;
		private OlapMeasureObjectBase MeasureToModify;
		private readonly RibbonControl RibbonControl1 = new RibbonControl();
		private bool ManualRowColumnChange;
		private readonly Triplet<bool, int, int> ChangeState = new Triplet<bool, int, int>();

		/// <summary>
		/// Konstanta udrzujici hodnotu regularniho vyrazu pro odstraneni atributu "cellwidth" a "cellheight" v XML formatu.
		/// </summary>
		private static readonly Regex ClearSizeAttributtesInOlapViewXml
			= new Regex(string.Format(@"({0}|{1})=""[^""]*""", "CellHeight", "CellWidth"),
				RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnoreCase);

		private OlapFormsFramework.EventArgsGridSelectionChanged FMGridSelectionChangedEventArgs = new OlapFormsFramework.EventArgsGridSelectionChanged();

		#region Constructor, Designer + initialization

		/// <summary>
		/// The order of steps matters here. The configuration must exist before the test handler or
		/// rcData read its XmlDocument, and InterfaceInitialize must run before any child control
		/// is touched. Layout stays suspended for the whole setup and is resumed in the finally
		/// block, even if a step throws.
		/// </summary>
		public DesignerPage(Designer aDesigner, DesignerMeasureCollection aMeasures, DesignerDimensionCollection aDimensions, DesignerSetCollection aSets, DesignerPropertyCollection aProperties, SelectorCalculatedMemberCollection aCalculatedMembers, Dictionary<string, CalculationMDX> aCalculatedMembersMDXInfo, IReportPage aReportPage, ModuleShowInfo aShowInfo, string aCubeID, BarSubItem aView, Bar aTollbarData, bool aNew, IReport aReport, IReportVersion aReportVersion, bool aCanChangeStructure)
			: base(aDesigner, aMeasures, aDimensions, aSets, aProperties, aCalculatedMembers, aCalculatedMembersMDXInfo, aShowInfo, aReportPage, aReport, aReportVersion, aCanChangeStructure)
		{
			this.SuspendLayout();
			try
			{
				// The page configuration is created from the cube ID first, because
				// rcData.XmlDocument and the test MDX handler both read Configuration.XmlDocument.
				Configuration_set(new PageConfiguration(aCubeID));

				// In test MDX mode, extra tabs show the configuration XML, the generated MDX and
				// the saved settings, and one handler refreshes the right editor for each property
				// notification.
				if (MideLia.TestMDX)
				{
					CreateTestMDXTabPages();
					EventTestMDXPropertyChanged += delegate(object sender, EventArgsTestMDXPropertyChanged e)
					{
						switch (e.Property)
						{
							case TestMDXProperty.tmpConfigurationExecuted:
								Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.1", "get time");
								// The XML is saved into a memory stream and the position is reset
								// to 0 before reading. Without the rewind, ReadToEnd would start
								// at the end of the stream and return an empty string.
								using (MemoryStream lStream = new MemoryStream())
								{
									Configuration.XmlDocument.Save(lStream);
									lStream.Position = 0;
									StreamReader lReader = new StreamReader(lStream);
									XmlEditorFilter.Text = lReader.ReadToEnd();
								}
								Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.2", "get time");
								string lText = MDXInformationGet();
								Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.3", "get time");
								MdxEditor.Text = lText;
								Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.4", "get time");
								break;
							case TestMDXProperty.tmpConfigurationModified:
								// Shows the current, unsaved settings as formatted XML, while the
								// saved case below shows the report page's stored SettingsData
								// instead.
								XmlEditor.Text = XmlUtils.Format(SettingsSave());
								break;
							case TestMDXProperty.tmpConfigurationSaved:
								XmlEditorMetadataMDX.Text = XmlUtils.Format(ReportPage.SettingsData);
								break;
						}
					};
				}

				InterfaceInitialize();

				if (MideLia.TestMDX)
				{
					// This only works after InterfaceInitialize, because ovChart is created there.
					// In test mode the chart is moved into the HTML tab.
					ovChart.Parent = TabHtml;
				}

				actDMCPanel.ResourceAssembly = ResourceAssembly;
				actDMCPanel.DataBind();

				rcData.CalculatedMembers = aCalculatedMembers;
				rcData.XmlDocument = Configuration.XmlDocument;
				rcData.Measures = aMeasures;
				rcData.Dimensions = aDimensions;
				rcData.Properties = aProperties;
				// MnuBar is readonly, so it can only be assigned in the constructor. It is set
				// before ToolBarInit runs.
				MnuBar = aTollbarData;

				ToolBarInit();

				// The Designers submenu is created hidden and added to the caller's View menu, so
				// it is registered there without being shown.
				MnuView = base.BarManagerHolder.AdvancedBarSubItemCreate();
				MnuView.ResourceID = "DesignerPage_Menu_Designers";
				MnuView.Visibility = BarItemVisibility.Never;

				aView.AddItem(MnuView);
				Localize();
				VisualizationModesSet();
				// Every drag container, the chart and the filter and sorting controls get the
				// single bar manager from ShowInfo, so their menu items live in one manager.
				grcRows.BarManager = grcColumns.BarManager = rcData.BarManager = ovChart.BarManager = srSorting.BarManager = flAnalisys.BarManager = ShowInfo.BarInfo.BarManager;

				// One ribbon instance is shared by the chart properties panel, the row and column
				// containers and the chart.
				this.OlapChartPropertiesUC1.RibbonControl = grcRows.RibbonControl = rcData.Rows.RibbonControl = rcData.Columns.RibbonControl = this.ovChart.Chart.RibbonControl = this.RibbonControl1;
				// Keeps the zoom box in step with the chart panel. For example, a scale of 75
				// shows as "75%".
				this.ovChart.Panel.EventScaleChanged += delegate(object sender, EventArgs e)
				{
					MnuViewPercentage.EditValue = ovChart.Panel.Scale + "%";
				};

				SettingsChange();

				// The trial flag becomes true once the current time passes the charting trial end
				// date.
				ovChart.Chart.TrialEnd = CustomSettings.ChartingTrialPeriodEnd < DateTime.Now;
			}
			finally
			{
				this.ResumeLayout(false);
			}

			Deinitialize();
		}

		/// <summary>Builds the page's controls and its Table menu.</summary>
		private void InterfaceInitialize()
		{
			InitializeComponent();
			TableMenuCreate();
		}

		#endregion

		#region Event handlers and controler methods

		/// <summary>
		/// Convenience overload for changes that have no specific metadata object; it passes null.
		/// </summary>
		private void OlapChartAutoViewChanged(ChangeInfoKind aSender)
		{
			OlapChartAutoViewChanged(aSender, null);
		}

		/// <summary>
		/// Does nothing unless the chart visualization bit is set in the mode flags. With
		/// ChartWisdom on, it chooses the chart argument from the hierarchies on rows and columns,
		/// corrects the chart type and reassigns measure panes. With ChartWisdom off, it reacts
		/// only to measure changes.
		/// </summary>
		private void OlapChartAutoViewChanged(ChangeInfoKind aSender, OlapMetadataObjectBase aObject)
		{
			if ((ovChart.VisualizationMode & OlapVisualizationMode.ovmChart) == OlapVisualizationMode.ovmChart)
			{
				bool lUpdated = false;
				OlapChartSettings lSettings = ovChart.Chart.Settings;
				if (lSettings.ChartWisdom)
				{
					ObjectsConfChanged = true;
					bool lChartReport = false;
					bool lRowsRowsTested, lRowsColumnsTested, lColumnsRowsTested, lColumnsColumnsTested;
					OlapHierarchyObjectBase lRowHierarchyNode = ValueHierarchyExtract(rcData.Rows.ItemControls, out lRowsRowsTested, out lRowsColumnsTested);
					OlapHierarchyObjectBase lColumnHierarchyNode = ValueHierarchyExtract(rcData.Columns.ItemControls, out lColumnsRowsTested, out lColumnsColumnsTested);
					// The columns container's columns flag is checked first, so it wins over the
					// rows container's columns flag. Either one fixes the argument to the opposite
					// axis, and the chart counts as a report only if that opposite axis has a
					// hierarchy.
					if (lColumnsColumnsTested)
					{
						lSettings.ChartArgument = OlapChartArgument.ocaRows;
						if (lRowHierarchyNode != null)
							lChartReport = true;
					}
					else if (lRowsColumnsTested)
					{
						lSettings.ChartArgument = OlapChartArgument.ocaColumns;
						if (lColumnHierarchyNode != null)
							lChartReport = true;
					}
					else
					{
						if ((lRowHierarchyNode != null) && (lColumnHierarchyNode != null))
						{
							// When both axes have a hierarchy, the one with more children becomes
							// the argument. For example, 5 row children against 3 column children
							// gives ocaRows. A tie also gives ocaRows.
							lSettings.ChartArgument = (lColumnHierarchyNode.Children.Count > lRowHierarchyNode.Children.Count) ?
								OlapChartArgument.ocaColumns : OlapChartArgument.ocaRows;
						}
						else
						{
							if (lColumnHierarchyNode != null)
								lSettings.ChartArgument = OlapChartArgument.ocaColumns;
							else
								lSettings.ChartArgument = OlapChartArgument.ocaRows;
						}
						// Without a fixed axis, the report needs at least one hierarchy on either
						// axis.
						lChartReport = (lRowHierarchyNode != null) || (lColumnHierarchyNode != null);
					}

					if (lChartReport)
					{
						// A report chart keeps a line or area type. Any other type, including
						// none, is forced to bar.
						if (!(OlapChart.ChartTypeIsLineType(lSettings.ChartType) || OlapChart.ChartTypeIsAreaType(lSettings.ChartType)))
							lSettings.ChartType = OlapChartType.octBar;
					}
					else
					{
						// With no hierarchy to plot along, a line or area type is cleared to none,
						// while other types stay as they are.
						if (OlapChart.ChartTypeIsLineType(lSettings.ChartType) || OlapChart.ChartTypeIsAreaType(lSettings.ChartType))
							lSettings.ChartType = OlapChartType.octNone;
					}

					// Pure column layout changes leave the measure pane assignment alone; every
					// other change kind reassigns panes.
					if (aSender != ChangeInfoKind.Columns)
					{
						MeasuresChartSet(aObject);
					}
					lUpdated = true;
				}
				else
				{
					if (aSender == ChangeInfoKind.Measures)
					{
						ObjectsConfChanged = true;
						MeasuresChartSet(aObject);
						lUpdated = true;
					}
				}
				if (lUpdated)
				{
					// After any change, the properties panel is reloaded from the chart so it
					// shows the new argument and type, and the page is told the update is done.
					OlapChartPropertiesUC1.PropertiesInit(ovChart, false);
					((IUpdatable)this).UpdateDone(false);
				}
			}
		}

		/// <summary>
		/// MeasuresAreOnXAxis is cleared while panes are assigned and restored afterwards, so the
		/// pane calls work in that mode whatever the setting was.
		/// </summary>
		private void MeasuresChartSet(OlapMetadataObjectBase aObject)
		{
			OlapChartSettings lChart = ovChart.Chart.Settings;
			bool lMeasuresAreOnXAxis = lChart.MeasuresAreOnXAxis;
			lChart.MeasuresAreOnXAxis = false;
			int lMeasureCount = 0;
			// Only measures that are currently shown take part. They get panes in the order of
			// grcRows.Items. For example, with five shown measures the first four get panes 0 to 3
			// and the fifth is hidden.
			foreach (OlapMeasureObjectBase FMeasure in grcRows.Items)
			{
				if (lChart.MeasureChartPaneGet(FMeasure.ID) != OlapChartPane.ocpNotShow)
				{
					// The running count is cast straight to OlapChartPane, so panes 0 to 3 depend
					// on the enum's first four values being the pane positions.
					lChart.MeasureChartPaneSet(FMeasure.ID, ((lMeasureCount <= 3) ? (OlapChartPane)lMeasureCount : OlapChartPane.ocpNotShow));
					lMeasureCount++;
				}
			}
			lChart.MeasuresAreOnXAxis = lMeasuresAreOnXAxis;
		}

		/// <summary>
		/// Searches rows, then columns, then the measure container for a Hierarchy XML element with
		/// the given ID, stopping at the first match. If no control is found the result is true;
		/// otherwise it is true only when SelectionKind is "skTree".
		/// </summary>
		private bool CheckRowColumn(string aHierarchyID)
		{
			IXmlConfiguration lControl = null;
			foreach (IXmlConfiguration lRowControl in rcData.Rows.ItemControls)
			{
				if ((lRowControl.XmlConfiguration != null) && (lRowControl.XmlConfiguration.Name == "Hierarchy")
					&& (lRowControl.XmlConfiguration.Attributes["ID"] != null) && (lRowControl.XmlConfiguration.Attributes["ID"].Value == aHierarchyID))
				{
					lControl = lRowControl;
					break;
				}
			}
			if (lControl == null)
			{
				foreach (IXmlConfiguration lColumnControl in rcData.Columns.ItemControls)
				{
					if ((lColumnControl.XmlConfiguration != null) && (lColumnControl.XmlConfiguration.Name == "Hierarchy")
						&& (lColumnControl.XmlConfiguration.Attributes["ID"] != null) && (lColumnControl.XmlConfiguration.Attributes["ID"].Value == aHierarchyID))
					{
						lControl = lColumnControl;
						break;
					}
				}
			}
			if (lControl == null)
			{
				foreach (IXmlConfiguration lMeasureControl in grcColumns.ItemControls)
				{
					if ((lMeasureControl.XmlConfiguration != null) && (lMeasureControl.XmlConfiguration.Name == "Hierarchy")
						&& (lMeasureControl.XmlConfiguration.Attributes["ID"] != null) && (lMeasureControl.XmlConfiguration.Attributes["ID"].Value == aHierarchyID))
					{
						lControl = lMeasureControl;
						break;
					}
				}
			}
			if (lControl == null)
				return true;
			return (lControl.XmlConfiguration.Attributes["SelectionKind"].Value == "skTree");
		}

		/// <summary>
		/// The MenuImage value is used as an index into the shared 16x16 image list, and
		/// MenuImage.None leaves the button without a glyph.
		/// </summary>
		private AdvancedBarButtonItem CreateMenuButton(string aResourceID, MenuImage aImage)
		{
			AdvancedBarButtonItem lResult = base.BarManagerHolder.AdvancedBarButtonItemCreate();
			lResult.ResourceID = aResourceID;
			if (aImage != MenuImage.None)
				lResult.Glyph = MenuImages[(int)aImage];
			return lResult;
		}

		/// <summary>
		/// Applies the new chart type to the chart and to every measure control. Only the measure
		/// container's controls report overrides they had to cancel, and the captions of those
		/// measures are collected for the message.
		/// </summary>
		private void ChartTypeChange(OlapChartType aValue, bool aOverMeasures)
		{
			OlapChart lChart = ovChart.Chart;
			lChart.Type = aValue;
			System.Collections.ArrayList lMessHCCancelled = new System.Collections.ArrayList();
			System.Collections.ArrayList lMessPCCancelled = new System.Collections.ArrayList();

			foreach (OlapDragableControl lControl in grcRows.ItemControls)
			{
				MeasuresDragableControl lMeasuresControl = lControl as MeasuresDragableControl;
				if (lMeasuresControl != null)
				{
					bool lHCCancelled;
					bool lPCCancelled;
					lMeasuresControl.DefaultChartTypeChange(aValue, out lHCCancelled, out lPCCancelled);
					if (lHCCancelled) lMessHCCancelled.Add(lMeasuresControl.Item.Caption);
					if (lPCCancelled) lMessPCCancelled.Add(lMeasuresControl.Item.Caption);
				}
			}

			// Measure controls placed on rows or columns get the new default type without any
			// cancellation reporting.
			foreach (OlapDragableContainer lContainer in new OlapDragableContainer[] { rcData.Rows, rcData.Columns })
			{
				foreach (OlapDragableControl lControl in lContainer.ItemControls)
				{
					MeasuresDragableControl lMeasuresControl = lControl as MeasuresDragableControl;
					if (lMeasuresControl != null)
					{
						lMeasuresControl.DefaultChartTypeChange(aValue);
					}
				}
			}

			// The message is shown only when the change came from the measures and at least one
			// override was cancelled. Cancelled panels are listed first, then cancelled chart
			// types, with each caption indented by a tab.
			if (aOverMeasures && (lMessPCCancelled.Count + lMessHCCancelled.Count > 0))
			{
				StringBuilder lMess = new StringBuilder();
				if (lMessPCCancelled.Count > 0)
				{
					lMess.AppendLine(ResourceUtils.StringGet("DesignerPage_MSG_PanelsOverridenDisabled", this.ResourceAssembly));
					foreach (string lMsg in lMessPCCancelled)
					{
						lMess.Append("\t");
						lMess.AppendLine(lMsg);
					}
				}
				if (lMessHCCancelled.Count > 0)
				{
					lMess.AppendLine(ResourceUtils.StringGet("DesignerPage_MSG_ChartTypesOverridenDisabled", this.ResourceAssembly));
					foreach (string lMsg in lMessHCCancelled)
					{
						lMess.Append("\t");
						lMess.AppendLine(lMsg);
					}
				}
				AdvancedMessageBox.Show(this,
					ResourceUtils.StringGet("DesignerPage_MSG_MeasurePropertiesDisabled", this.ResourceAssembly),
					null, MessageBoxButtons.OK, MessageBoxIcon.Information,
					lMess.ToString());
			}
		}

		/// <summary>
		/// Pushes one settings object into every measure control on rows, columns and the measure
		/// container, so all of them see the same chart settings.
		/// </summary>
		private void ChartPropertiesSet(OlapChartSettings aChartProperties)
		{
			foreach (OlapDragableContainer lContainer in new OlapDragableContainer[] { rcData.Rows, rcData.Columns, grcRows })
			{
				foreach (OlapDragableControl lControl in lContainer.ItemControls)
				{
					MeasuresDragableControl lMeasuresControl = lControl as MeasuresDragableControl;
					if (lMeasuresControl != null)
						lMeasuresControl.ChartSettingsUpdate(aChartProperties);
				}
			}
		}

		/// <summary>
		/// Returns the first control whose item is an IOlapHierarchy with the given hierarchy name,
		/// or null when there is none. Because foreach casts each item, every item control in the
		/// container must be an OlapDragableXmlControl, or an InvalidCastException is thrown.
		/// </summary>
		private static OlapDragableXmlControl ItemControlGetByMemberName(OlapDragableContainer aContainer, string aName)
		{
			foreach (OlapDragableXmlControl lItemControl in aContainer.ItemControls)
			{
				if ((lItemControl.Item is IOlapHierarchy) && (((IOlapHierarchy)lItemControl.Item).Hierarchy == aName))
					return lItemControl;
			}
			return null;
		}

		#endregion
	}
}
