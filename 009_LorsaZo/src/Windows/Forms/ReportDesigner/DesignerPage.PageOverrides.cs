/*
 * Part of the designer page that reacts to drill-by requests and to language, option and
 * configuration changes. It also builds the page's report description, compares saved settings and
 * picks what to print. Drill-by moves dragable controls between the data axes (rcData.Rows and
 * rcData.Columns), the measures container grcRows and the context container grcColumns. It then
 * ends in OnEventChangedConfiguration, which sets ObjectsConfChanged and switches an empty page to
 * a forced update. Panel visibility comes from the stored DesignerPageOptions and is cut off
 * whenever CanChangeStructure is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.Description;
using FormsFramework.Common;
using FormsFramework.Windows.Forms;
using FrameworkBase;
using FrameworkBase.Utils;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using ToolTipItem = OlapFormsFramework.Common.ToolTipItem;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>
	/// Представление страницы конструктора.
	/// </summary>
	public partial class DesignerPage : ReportPageBase
	{
		/// <summary>
		/// Выполнение операции drill by
		/// </summary>
		/// <param name="aState">состояние выполнения операции drill by</param>
		protected override void DrillByPerform(object aState)
		{
			// Stays null unless DrillByContextPrepare returns a node; a null context falls through
			// to the last branch of each configuration choice below.
			XmlNode aContext = null;

			// A Pair holds a ToolTipItem and the drilled level. Any other state is cast to a
			// Triplet of data tree, level and axis flag, so a different type throws
			// InvalidCastException.
			if (aState is Pair)
			{
				ToolTipItem aToolTip = (ToolTipItem)((Pair)aState).First;
				OlapLevelObjectBase aItem = (OlapLevelObjectBase)((Pair)aState).Second;
				bool existsAxisO = false, existsAxisP = false, existsAxisMeasures = false, existsAxisPage = false;

					aContext = DrillByContextPrepare(grcColumns, aItem);

					// Each call fills its own two flags: the top tree against the columns sets
					// existsAxisO and existsAxisMeasures, and the left tree against the rows sets
					// existsAxisP and existsAxisPage.
					ContextControlsMove(aItem, aToolTip.ItemTreeTop, rcData.Columns, ref existsAxisO, ref existsAxisMeasures);
					ContextControlsMove(aItem, aToolTip.ItemTreeLeft, rcData.Rows, ref existsAxisP, ref existsAxisPage);

					RowsColumnsDragableControl ei = RowsColumnsDragableControlCreate(aItem);

					// The configuration source is chosen in order: the top tree, then the left
					// tree, then the context. If none applies, the control keeps the configuration
					// built by RowsColumnsDragableControlCreate.
					if (existsAxisO)
						ei.XmlConfiguration = DrillByConfigurationCreate(aItem, aToolTip.ItemTreeTop, ei.XmlConfiguration);
					else if (existsAxisP)
						ei.XmlConfiguration = DrillByConfigurationCreate(aItem, aToolTip.ItemTreeLeft, ei.XmlConfiguration);
					else if (aContext != null)
		            	ei.XmlConfiguration = ReportPageDrillByConfigurator.ContextPrepare(
		            		aItem, aContext, ConfigInformationGet(), FirstMeasure, CalculatedMembersMDXInfo, true);

					// The new level is appended to the rows, or to the columns when existsAxisPage
					// was set. This branch appends, unlike the Triplet branch, which inserts at
					// the front.
					if (!existsAxisPage)
						rcData.Rows.DragableControlAdd(ei, false);
					else
						rcData.Columns.DragableControlAdd(ei, false);

					// The break limits this to one clone, made from the first grcRows control, and
					// only when neither flag says measures are already placed.
					if (!existsAxisMeasures && !existsAxisPage)
						foreach (MeasuresDragableControl el in grcRows.ItemControls)
						{
							rcData.Columns.DragableControlAdd(_MeasuresDragableControlClone(el), false);
							break;
						}
			}
			else
			{
				// Third selects the axis that receives the drilled level: true means the columns,
				// and the rows then act as the other axis.
				Triplet<OlapDataTree, object, bool> aCrossData = (Triplet<OlapDataTree, object, bool>)aState;
				OlapDataTree aDataTree = aCrossData.First;
				OlapLevelObjectBase aItem = (OlapLevelObjectBase)aCrossData.Second;
				bool useO = aCrossData.Third;

				bool existsAxisP = false, existsAxisPage = false;

				OlapDragableContainer parent = useO ? rcData.Columns : rcData.Rows;
				OlapDragableContainer another = useO ? rcData.Rows : rcData.Columns;


				// The context is taken from grcColumns here as well, before any control is moved.
				aContext = DrillByContextPrepare(grcColumns, aItem);

				// Only this axis's tree is checked. existsAxisP decides the configuration source,
				// and existsAxisPage decides where measures go later.
				ContextControlsMove(aItem, aDataTree, parent, ref existsAxisP, ref existsAxisPage);

				RowsColumnsDragableControl ei = RowsColumnsDragableControlCreate(aItem);

				if (existsAxisP)
					ei.XmlConfiguration = DrillByConfigurationCreate(aItem, aDataTree, ei.XmlConfiguration);
				else if (aContext != null)
					ei.XmlConfiguration = ReportPageDrillByConfigurator.ContextPrepare(
						aItem, aContext, ConfigInformationGet(), FirstMeasure, CalculatedMembersMDXInfo, true);
				else
				{
					// Without a tree or context configuration, the first control on the other axis
					// from the same hierarchy is removed. The break ends the enumeration straight
					// after the removal, so at most one control goes.
					foreach (OlapDragableControl eh in another.ItemControls)
	                    if (eh.Item is OlapLevelObjectBase && ((OlapLevelObjectBase) eh.Item).Hierarchy == aItem.Hierarchy)
						    {
							     another.DragableControlRemove(eh, false);
							    break;
						    }
				}
				// Drilling a measure keeps only that measure in grcRows and strips measures from the
				// target axis. existsAxisPage is reset so the other axis gets a measure again
				// below.
				if (aDataTree.NameHierchy == "[Measures]")
				{
					foreach (OlapDragableControl eg in grcRows.ItemControls)
						if (eg.Item.ID != aDataTree.Name)
							grcRows.DragableControlRemove(eg, false);

					foreach (OlapDragableControl ef in parent.ItemControls)
						if (ef.Item is OlapMeasureObjectBase)
							parent.DragableControlRemove(ef, false);

					existsAxisPage = false;
				}

				// Index 0 puts the drilled level first on the target axis, ahead of anything
				// ContextControlsMove left there.
				parent.DragableControlInsert(ei, 0, false);

				// Measures are placed only when the other axis is empty. They are moved from this
				// axis if it holds them, otherwise the first grcRows measure is copied.
				if (another.ItemControls.Count == 0)
				{
					// Example: the columns hold [drilled level, MeasureA], the rows are empty and
					// existsAxisPage is true. The same MeasureA control then ends up on the rows,
					// and no clone is made.
					if (existsAxisPage)
						foreach (OlapDragableControl ed in parent.ItemControls)
							if (ed.Item is OlapMeasureObjectBase)
							{
								parent.DragableControlRemove(ed, false);
								another.DragableControlAdd(ed, false);
							}

					if (!existsAxisPage)
						foreach (MeasuresDragableControl ec in grcRows.ItemControls)
						{
							another.DragableControlAdd(_MeasuresDragableControlClone(ec), false);
							break;
						}
				}
			}
			// Both branches end here, so every drill-by refreshes the chart and then reports a
			// configuration change.
			ChartWisdom();
			OnEventChangedConfiguration(this, EventArgs.Empty);
		}

		protected override RowsColumnsDragableControl RowsColumnsDragableControlCreate(OlapMetadataObjectBase aItem)
        {
            // Each control is bound to the root element of the page configuration and to the
            // page's calculated members, measures, dimensions and properties.
            XmlElement aDocumentElement = Configuration.XmlDocument.DocumentElement;
            var res = new RowsColumnsDragableControl(aItem, aDocumentElement, CalculatedMembers, Measures, Dimensions,
                Properties, true);
            // Closing, dragging and slicing are all allowed only on pages whose structure can be
            // changed.
            res.CanClose = res.CanDrag = res.CanUseSlice = CanChangeStructure;
            return res;
        }

        /// <summary>
        /// Прописывает в описание отчета информацию о странице.
        /// </summary>
        internal static PageDescription DescriptionPageDataPrepare(ReportPageSettings aSettingsPage,
		                                                           IDictionary<DragableControlType,
		                                                           OlapDragableContainer> aDictionary,
			DesignerMeasureCollection aMeasures)
		{
			// The dictionary must hold all eight container keys used below; a missing key throws
			// KeyNotFoundException. Segments are appended in a fixed order: OY, OX, context,
			// filters, sorting, highlights, then other parameters.
			PageDescription al = new PageDescription();

			// The column container is described as dsnOY and the row container as dsnOX. Both
			// returned flags are reused in the context section.
			bool existsAxisY = DescriptionSegmentAdd(al, DescriptionSegmentName.dsnOY, aDictionary[DragableControlType.FormContextColumn].ItemControls);
			bool existsAxisX = DescriptionSegmentAdd(al, DescriptionSegmentName.dsnOX, aDictionary[DragableControlType.FormContextRow].ItemControls);

			#region ExistsAxisX
            DescriptionSegment me = new DescriptionSegment(DescriptionSegmentName.dsnContext);

			foreach (OlapDragableControl ei in aDictionary[DragableControlType.FormContext].ItemControls)
				me.Items.Add(PageDescriptionItemGet(ei, true));

			// Measure captions join the context segment only when neither axis segment was
			// reported, and only for controls whose item is a measure.
			if (!existsAxisY && !existsAxisX)
				foreach (OlapDragableControl ei in aDictionary[DragableControlType.FormContextMeasure].ItemControls)
					if (ei.Item is OlapMeasureObjectBase)
						me.Items.Add(new SegmentItem("DesignerPage_PageDescription_Measures",
						                             ei.Item.Caption,
						                             LocalizableType.ltName));

			// An empty context segment is left out of the description.
			if (me.Items.Count > 0)
				al.Segments.Add(me);
			
			#endregion

            DescriptionSegmentAdd(al, DescriptionSegmentName.dsnFilterColumns,
                aDictionary[DragableControlType.FormFilterColumns].ItemControls);
            DescriptionSegmentAdd(al, DescriptionSegmentName.dsnFilterRows,
                aDictionary[DragableControlType.FormFilterRow].ItemControls);

		    DescriptionSegmentAdd(al, DescriptionSegmentName.dsnSortingColumns,
                aDictionary[DragableControlType.FormSortingColumns].ItemControls);
            DescriptionSegmentAdd(al, DescriptionSegmentName.dsnSortingRows,
                aDictionary[DragableControlType.FormSortingRows].ItemControls);
			
			#region Highlights
			if (aSettingsPage.HighlightRules.Count > 0)
			{
				me = new DescriptionSegment(DescriptionSegmentName.dsnHiglights);

				foreach (HighlightRuleClass el in aSettingsPage.HighlightRules)
				{
					Boolean multy = false;
					StringBuilder st = new StringBuilder();

					// A rule counts as multi-measure if it lists more than one measure, or its
					// only measure differs from MeasureID. Example: Measures {"A"} with MeasureID
					// "A" stays single, while {"A","B"} becomes multi.
					if (el.Measures.Count == 1)
						foreach (String aID in el.Measures)
							if (aID != el.MeasureID)
								multy = true;

					if (el.Measures.Count > 1 || multy == true)
					{
						multy = true;

						foreach (String aID in el.Measures)
						{
							if (st.Length > 0)
								st.Append(", ");
							
							// Captions are joined with ", ", so {"A","B"} gives "A caption, B
							// caption", which becomes the third format parameter.
							st.Append(aMeasures[aID].Caption);
						}
					}

					ComplexValue cv = new ComplexValue(multy ?
						"DesignerPage_PageDescription_HighlightFormat_Measures" :
						"DesignerPage_PageDescription_HighlightFormat_SomeMeasure");

					// The flag is true for the parameter given as a resource key (Exception or
					// Gradient) and false for plain captions. The single-measure format gets two
					// parameters, and the multi-measure format gets three.
					cv.Params.Add(new Pair<string, bool>(aMeasures[el.MeasureID].Caption, false));
					cv.Params.Add(new Pair<string, bool>(
						el.IsHighlight ? "DesignerPage_PageDescription_Exception" : "DesignerPage_PageDescription_Gradient", true));

					if (multy == true)
						cv.Params.Add(new Pair<string, bool>(st.ToString(), false));

					me.Items.Add(new SegmentItem(el.Name, cv));
				}

				al.Segments.Add(me);
			}
			#endregion

			#region Other Params
			// Only enabled options produce items, and the segment is added only if at least one of
			// them is on.
			me = new DescriptionSegment(DescriptionSegmentName.dsnOtherParameters);

			if (aSettingsPage.EmptyColumnsHide)
				me.Items.Add(new SegmentItem("DesignerPage_PageDescription_EmptyColumns",
				                             "DesignerPage_PageDescription_EmptyValue",
				                             LocalizableType.ltBoth));

			if (aSettingsPage.EmptyRowsHide)
				me.Items.Add(new SegmentItem("DesignerPage_PageDescription_EmptyRows",
				                             "DesignerPage_PageDescription_EmptyValue",
				                             LocalizableType.ltBoth));

			if (aSettingsPage.VisualTotals)
				me.Items.Add(new SegmentItem("DesignerPage_PageDescription_VisualTotals",
				                             "DesignerPage_PageDescription_VisualTotals_Show",
				                             LocalizableType.ltBoth));

			if (me.Items.Count > 0)
				al.Segments.Add(me);
			#endregion

			return al;
		}

		/// <summary>
		/// Возвращает заголовок выбранной меры.
		/// </summary>
		/// <returns>Заголовок меры или пустая строка</returns>
		internal String DescriptionSelectedMeasureGet()
		{
			// Returns an empty string when no measure is selected, whereas OLAPFirstMeasureID_GET
			// returns null in the same case.
			if (MeasureToModify == null)
				return string.Empty;

			return MeasureToModify.Caption;
		}

		/// <summary>
		/// Identifier of the measure being modified, or null when none is selected.
		/// </summary>
		internal String OLAPFirstMeasureID_GET()
        {
			if (MeasureToModify == null)
				return null;

			return MeasureToModify.ID;
        }

		/// <summary>
		/// Подписка на запрос действий таблицы и диаграммы.
		/// </summary>
		/// <param name="aValue">Обработчик</param>
		protected override void EventActionsRequiredAdd(EventHandlerActionsRequired aValue)
		{
			// The handler is attached to both the panel and the chart, so
			// EventActionsRequiredRemove must detach the same delegate from both.
			ovChart.Panel.EventActionsRequired += aValue;
			ovChart.Chart.EventActionsRequired += aValue;
		}

		protected override void EventActionsRequiredRemove(EventHandlerActionsRequired aValue)
		{
			ovChart.Panel.EventActionsRequired -= aValue;
			ovChart.Chart.EventActionsRequired -= aValue;
		}

		/// <summary>
		/// Обновление языковых ресурсов.
		/// </summary>
		protected override void LanguageUpdate()
		{
			// Order: base resources first, then tooltips, the Undo/Redo enabled state and a
			// repaint without layout. The change notification comes last.
			base.LanguageUpdate();
			ToolTipUpdate();
            EditStackToolTipUpdate();
			ItemsCaptionUpdate(false);

		    // Passes null event arguments, so the notification also runs the empty-page check in
		    // IsUpdateRequired.
		    OnEventChangedConfiguration(this, null);
		}

		/// <summary>Rebuilds the tooltips of the controls in all containers of the page.</summary>
		private void ToolTipUpdate()
		{
			foreach (OlapDragableContainer lContainer in new OlapDragableContainer[] { rcData.Rows, rcData.Columns, grcColumns, grcRows, flAnalisys.Rows, flAnalisys.Columns, srSorting.Rows, srSorting.Columns })
				foreach (OlapDragableControl lControl in lContainer.ItemControls)
					lControl.ToolTipReset();
		}

		/// <summary>Undo and redo of the designer follow this page's edit stack.</summary>
		private void EditStackToolTipUpdate()
		{
			Designer.Actions.Enable("Undo", ((IUpdatable)this).CanUndo);
			Designer.Actions.Enable("Redo", ((IUpdatable)this).CanRedo);
		}

		/// <summary>Repaints the item containers so the controls show their captions anew; aLayout also lays them out.</summary>
		private void ItemsCaptionUpdate(bool aLayout)
		{
			foreach (OlapDragableContainer lContainer in new OlapDragableContainer[] { grcColumns, grcRows, rcData.Rows, rcData.Columns })
			{
				if (aLayout) lContainer.PerformLayout();
				lContainer.Invalidate(true);
			}
		}

		/// <summary>Marks the objects configuration as changed; aForceUpdate makes the next data update run without auto-update.</summary>
		private void EventChangedConfiguration(bool aForceUpdate)
		{
			// Only ubDefault is raised to ubForce; any other update behavior already set is left
			// as it is.
			ObjectsConfChanged = true;
			if (aForceUpdate && UpdateBehavior == UpdateBehavior.ubDefault)
				UpdateBehavior = UpdateBehavior.ubForce;
		}

		/// <summary>An empty page needs no query, so its (empty) grid is always brought up to date.</summary>
		private bool IsUpdateRequired()
		{
			// True only when both data axes hold no items.
			return rcData.Rows.Items.Count == 0 && rcData.Columns.Items.Count == 0;
		}

		/// <summary>
		/// Обработчик изменения формы.
		/// </summary>
		/// <param name="aSender">Источник события</param>
		/// <param name="aEventArgs">Аргументы</param>
		protected override void OnEventChangedConfiguration(Object aSender, EventArgs aEventArgs)
		{
			// The page is marked changed before the base handler runs, so the base sees the
			// updated ObjectsConfChanged and UpdateBehavior.
			EventChangedConfiguration(IsUpdateRequired());
			base.OnEventChangedConfiguration(aSender, aEventArgs);
		}

		protected override void OptionsLoad()
		{
			// Options must be DesignerPageOptions; any other type makes the cast throw.
			DesignerPageOptions aOptions = (DesignerPageOptions)ReportPage.Options;

			IsAutoUpdate = aOptions.AutoUpdate;
			ovChart.Panel.Scale = aOptions.Scale;

			// Each assignment sets a control's visibility and its action's selected state to the
			// same value. When CanChangeStructure is false, every panel is hidden and unselected
			// whatever the options say. ChartProperties only changes the action state.
			Actions.Selected("Items", grcTop.Visible = CanChangeStructure && aOptions.ShowContext);
			Actions.Selected("Parameters", grcDMCPanel.Visible = CanChangeStructure && aOptions.ShowMeasures);
			Actions.Selected("ChartProperties", CanChangeStructure && aOptions.ShowChartProperties);

			Actions.Selected("RowsColumns", grpData.PageVisible = CanChangeStructure && aOptions.ShowRowsColumns);
			Actions.Selected("Filter", grpAnalisys.PageVisible = CanChangeStructure && aOptions.ShowFilters);
			Actions.Selected("Sorting", grpSorting.PageVisible = CanChangeStructure && aOptions.ShowSorting);

			// Called after all visibility flags are set, so the layout sees their final values.
			PanelsVisibilityUpdate();
		}
		
		protected override void PanelsVisibleUpdate()
		{
			PanelsVisibilityUpdate();
		}

		/// <summary>
		/// Идентификатор первой меры.
		/// </summary>
		protected override string FirstMeasure
		{
			get
			{
				// The first item of grcRows is taken as the first measure. It is null when the
				// container is empty and is passed to the drill-by context configuration.
				IList aItems = grcRows.Items;

				if (aItems.Count <= 0)
					return null;

				return ((OlapMetadataObjectBase)aItems[0]).ID;
			}
		}

		protected override Boolean IsAutoUpdate
		{
			// The toolbar action is the single source for the getter. The setter keeps the action,
			// the stored option and both glyphs in step (image 0 when on, 1 when off) and then
			// raises the options-changed event.
			get { return Actions[ACTION_DATA_AUTO].Selected; }
			set
			{
				Actions.Selected(ACTION_DATA_AUTO, value);

				ReportPage.Options.AutoUpdate = value;
				MnuDataAutoUpdate.Glyph = MnuToolbarAutoUpdate.Glyph = MenuImages[value ? 0 : 1];

				EventOptionsChangedRaise();
			}
		}

		/// <summary>
		/// Проверка наличия элементов контекста.
		/// </summary>
		protected override Boolean IsContext
		{
			get
			{
				// Any control in grcColumns counts as context.
				return grcColumns.ItemControls.Count > 0;
			}
		}

		/// <summary>
		/// Сравнение настроек без учета времени сервера.
		/// </summary>
		protected override Boolean SettingsCompare(String aSettings1, String aSettings2)
		{
			// Two null settings are equal, while a single null makes the pair unequal without
			// running the regex.
			if (aSettings1 == null && aSettings2 == null)
				return true;

			if (aSettings1 == null || aSettings2 == null)
				return false;

			// At most the first two matches of ClearSizeAttributtesInOlapViewXml are removed from each string before comparing.
			// Further matches stay and still count as differences.
			return DesignerPage.ClearSizeAttributtesInOlapViewXml.Replace(aSettings1, String.Empty, 2) ==
				DesignerPage.ClearSizeAttributtesInOlapViewXml.Replace(aSettings2, String.Empty, 2);
		}

		protected override void TestMDXPrepare()
		{
			// The MDX view handler is subscribed only when MideLia.TestMDX is set. Each call with
			// it set adds one more subscription.
			if (!MideLia.TestMDX)
				return;

			EventGridPropertyChanged += new EventHandler<OlapGridProperties.EventArgsOlapGridProperties>(MDXViewChanged);
		}

		protected internal override Boolean PrintDataGet(out PrintData aPrintData, object aArgument)
		{
			// The visualization mode picks the source: panel, chart or both. Every path that
			// yields no print data sets aPrintData to null and returns false.
			switch (OlapVisualizer.VisualizationMode)
			{
					case OlapVisualizationMode.ovmPanel:
					aPrintData = OlapVisualizer.Panel.PrintData;
					break;
					case OlapVisualizationMode.ovmChart:
					aPrintData = OlapVisualizer.Chart.PrintData;
					break;
					case OlapVisualizationMode.ovmPanelAndChart:
					// When the caller already passes the print object, it is used without showing
					// a dialog. Values other than chart or table return false.
					if (aArgument is DesignerPagePrintChooseForm.DesignerPagePrintObject)
					{
						switch (((DesignerPagePrintChooseForm.DesignerPagePrintObject)aArgument))
						{
							case DesignerPagePrintChooseForm.DesignerPagePrintObject.dppoChart:
								aPrintData = OlapVisualizer.Chart.PrintData;
								break;
							case DesignerPagePrintChooseForm.DesignerPagePrintObject.dppoTable:
								aPrintData = OlapVisualizer.Panel.PrintData;
								break;
							default:
								aPrintData = null;
								return false;
						}
						break;
					}
						// Otherwise the user chooses in a modal dialog owned by this page, and the
						// dialog is disposed afterwards. Cancelling returns false.
						using (DesignerPagePrintChooseForm aChooser = new DesignerPagePrintChooseForm())
					{
						if (aChooser.ShowDialog(this) == DialogResult.OK)
						{
							switch (aChooser.PrintObject)
							{
								case DesignerPagePrintChooseForm.DesignerPagePrintObject.dppoChart:
									aPrintData = OlapVisualizer.Chart.PrintData;
									break;
								case DesignerPagePrintChooseForm.DesignerPagePrintObject.dppoTable:
									aPrintData = OlapVisualizer.Panel.PrintData;
									break;
								default:
									aPrintData = null;
									return false;
							}
						}
						else
						{
							aPrintData = null;
							return false;
						}
					}
						break;
					// Modes other than panel, chart or both have nothing to print.
					default:
						aPrintData = null;
						return false;
			}
			return true;
		}
	}
}
