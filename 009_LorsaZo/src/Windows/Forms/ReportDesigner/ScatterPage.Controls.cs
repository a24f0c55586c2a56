/*
 * Builds and drives the controls of the scatter chart designer page. It reads the measures placed
 * on X, Y, size and colour, and builds the Scatter and View menus, binding each button to a key in
 * Actions. It decides what may be dropped into the chart's containers and converts the dragged
 * item into a control. It applies loaded scatter data to every view of the page.
 * ControlsVisibilityUpdate turns the stored panel visibility and the View actions into the actual
 * layout, and writes the result back into the page options. The View menu must be built before
 * that method runs, because it reads those action keys.
 */
#region General
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorsaZo;
using LorsaZo.Business.Settings;
using LorsaZo.Windows.Forms.ReportDesigner;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.Scatter;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FrameworkBase;
using FrameworkBase.Utils;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;
using OlapFramework;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFramework.Olap.Server;
#endregion

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	#region ScatterPage
	
	/// <summary>
	/// Страница диаграммы рассеивания
	/// </summary>
	public partial class ScatterPage : ReportPageBase, IDesignerPage, IUpdatable, IActionListener
	{
		#region Private Methods
		#region Controls
		/// <summary>
		/// Формирует список мер, входящих в данные диаграммы (X, Y, Размер, Цвет)
		/// </summary>
		/// <returns>Список мер</returns>
		private List<OlapMeasureObjectBase> MeasuresGet()
		{
			// The capacity of 4 matches the four containers, read in the fixed order X, Y, size,
			// colour. Each container adds exactly one slot, so a position always means the same
			// role. An empty container, or a first item that is not a measure, gives null. Only
			// the first item of each container is read.
			List<OlapMeasureObjectBase> m=new List<OlapMeasureObjectBase>(4);

			foreach (OlapDragableContainer container in new OlapDragableContainer[] { scatter.OdcMeasureX, scatter.OdcMeasureY, scatterParameters.OdcSize, scatterParameters.OdcColor })
			{
				IEnumerator enumerator = container.Items.GetEnumerator();
				OlapMeasureObjectBase measure = null;
				if (enumerator.MoveNext())
				{
					measure = enumerator.Current as OlapMeasureObjectBase;
				}
				m.Add(measure);
			}
			return m;
		}

		/// <summary>
		/// Keeps the four positions of MeasuresGet, with null IDs for empty slots.
		/// </summary>
		private List<string> MeasureIDsGet()
		{
			List<string> strings = new List<string>(4);

			foreach (OlapMeasureObjectBase measure in MeasuresGet())
				strings.Add(measure == null ? null : measure.ID);
			return strings;
		}

		/// <summary>
		/// Создает AdvancedBarButtonItem с параметрами по умолчанию
		/// </summary>
		private void BarButtonItemAdd(string resID, BarSubItem popup, object action, BarButtonStyle style, MenuImage ci)
		{
			// Passes false for groupped, so this button does not start a new menu group.
			BarButtonItemAdd(resID, popup, action, style, false, ci);
		}

		/// <summary>
		/// Создает AdvancedBarButtonItem с параметрами по умолчанию
		/// </summary>
		/// <param name="resID">Ключ локализации</param>
		/// <param name="action">Событие при нажатии</param>
		/// <param name="groupped">Начинать группу</param>
		private void BarButtonItemAdd(string resID, BarSubItem popup, object action, BarButtonStyle style, bool groupped, MenuImage ci)
		{
			// The glyph is taken from images by the integer value of the MenuImage, and is skipped
			// for MenuImage.None. The Action registered at the end binds the action key to this
			// button. Later calls such as Actions.Enable, Actions.Selected and
			// Actions["key"].Visible reach the button through that key.
			AdvancedBarButtonItem abbi = BarManagerHolder.AdvancedBarButtonItemCreate();
			abbi.ResourceID = resID;
			abbi.ButtonStyle = style;
			if (ci != MenuImage.None)
				abbi.Glyph = images[(int)ci];
			popup.AddItem(abbi).BeginGroup = groupped;
			Actions.Add(new FormsFramework.Common.Actions.Action(action, new ActionItemBarItem(abbi)));
		}

		/// <summary>
		/// Создает меню Scatter пользователя
		/// </summary>
		private void ScatterMenuCreate()
		{
			// Each button is appended to menuDesignersRibbon in call order, so the order of these
			// calls is the order of the menu.
			menuDesignersRibbon = BarManagerHolder.AdvancedBarSubItemCreate();
			menuDesignersRibbon.ResourceID = "ScatterPage_Menu_Scatter";
			BarButtonItemAdd("ScatterPage_Menu_AxesSwap", menuDesignersRibbon, "AxesSwap", BarButtonStyle.Default, MenuImage.TableSwap);

			BarButtonItemAdd("ScatterPage_Menu_EmptyPagesHide", menuDesignersRibbon, ScatterPage.ACTION_SCATTER_EMPTY_PAGES_HIDE, BarButtonStyle.DropDown, MenuImage.None);

			// Without the full daAdvancedNavigation flag in AllowedActions, the view-only caption
			// is used. The action key stays "Highlight" either way, and ColorControlsUpdate
			// enables or disables that key.
			BarButtonItemAdd((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) != DesignerAction.daAdvancedNavigation ? "ScatterPage_Menu_ScatterHighlightView" : "ScatterPage_Menu_ScatterHighlight", menuDesignersRibbon, "Highlight", BarButtonStyle.Default, true, MenuImage.Highlight);

			BarButtonItemAdd("ScatterPage_Menu_ScatterFormatting", menuDesignersRibbon, "Format", BarButtonStyle.Default, MenuImage.Format);

			BarButtonItemAdd("ScatterPage_Menu_ScatterExportPNG", menuDesignersRibbon, "ExportPNG", BarButtonStyle.Default, true, MenuImage.ExportPng);

			BarButtonItemAdd("ScatterPage_Menu_ScatterPrint", menuDesignersRibbon, "Print", BarButtonStyle.Default, true, MenuImage.Print);
		}
		#endregion

		#region Actions
		/// <summary>
		/// Создает меню Scatter и пункты меню дизайнеров (меню Вид)
		/// </summary>
		private void DesignerInitialize()
		{
			// Both calls register actions into Actions. The View menu's keys are the ones
			// ControlsVisibilityUpdate later reads.
			ScatterMenuCreate();
			ViewMenuCreate();
		}

		/// <summary>
		/// Создает меню Вид
		/// </summary>
		private void ViewMenuCreate()
		{
			// The View toggles map to panels in ControlsVisibilityUpdate: Items to containerColor,
			// Details to containerPages, Parameters to containerSplitPanel2, Selection to
			// scatterSelection, and TimeScale to scatterPages. A new group starts at Items.
			BarButtonItemAdd("ScatterPage_Menu_ViewAllShow", menuDesigners, ACTION_VIEV_ALL_SHOW, BarButtonStyle.Default, MenuImage.None);
			BarButtonItemAdd("ScatterPage_Menu_ViewAllHide", menuDesigners, ACTION_VIEV_ALL_HIDE, BarButtonStyle.Default, MenuImage.None);
			BarButtonItemAdd("ScatterPage_Menu_ViewItems", menuDesigners, "Items", BarButtonStyle.DropDown, true, MenuImage.None);
			BarButtonItemAdd("ScatterPage_Menu_ViewDetails", menuDesigners, "Details", BarButtonStyle.DropDown, MenuImage.None);
			BarButtonItemAdd("ScatterPage_Menu_ViewParameters", menuDesigners, "Parameters", BarButtonStyle.DropDown, MenuImage.None);
			BarButtonItemAdd("ScatterPage_Menu_ViewSelection", menuDesigners, "Selection", BarButtonStyle.DropDown, MenuImage.None);
			BarButtonItemAdd("ScatterPage_Menu_ViewData", menuDesigners, "TimeScale", BarButtonStyle.DropDown, MenuImage.None);
		}
		#endregion
		#endregion

		#region Event Handlers
		/// <summary>
		/// Проверка возможности вставки измерения из дерева метаданных в определенную часть scatter диаграммы (по X, Y, Размер, Цвет)
		/// </summary>
		/// <param name="control">Часть scatter диаграммы</param>
		/// <param name="dragDropObject">Информация о перетаскиваемом объекта</param>
		/// <remarks>Вставить измерение можно, если:
		/// - вставляемый объект - измерение или атрибут измерения;
		/// - событие происходит в одной из размерностей scatter диаграммы
		/// </remarks>
		private bool DimensionDropAllowed(Control control, OlapDragDropObject dragDropObject)
		{
			// Only a drop onto an OlapDragableContainer with a metadata object is considered.
			// Everything else is refused.
			if (control is OlapDragableContainer && dragDropObject.MetadataObject != null)
			{
				if (dragDropObject.Control is RowsColumnsDragableControl)
					return !(dragDropObject.Control.ParentContainer == scatterParameters.OdcColor);
				if (dragDropObject.Control is DimensionsDragableControl)
					return ((DimensionsDragableControl)dragDropObject.Control).OneLevelSelectCheck();
				if (dragDropObject.Control is SetDragableControl)
					return true;
				// Any other metadata object is accepted only when ControlLevelSink maps it to something
				// non-null.
				return ControlLevelSink(dragDropObject.MetadataObject) != null;
			}
			return false;
		}

		/// <summary>
		/// Only set controls need extra work. Their levels are passed to the shared base handler,
		/// and the cast assumes a set control's Item is an OlapSetObjectBase.
		/// </summary>
		private void ContainerControlAdded(OlapDragableContainer dgcontainer, OlapDragableControl control)
		{
			if (control is SetDragableControl)
				ReportPageBase.SetDragableControlAdded(this, (SetDragableControl)control, ((OlapSetObjectBase)control.Item).Levels);
		}

		/// <summary>
		/// Получает измерение для вставки в scatter диаграмму в размерности
		/// </summary>
		/// <param name="dragDropObject">Информация о перетаскиваемом объекта</param>
		/// <returns>Вставляемый DragableControl</returns>
		private OlapDragableControl DimensionControlGet(OlapDragDropObject dragDropObject)
		{
			// The checks run in order. Dimension and set controls are reused as they are, and
			// rows/columns controls are converted. Set metadata gets a new set control. Any other
			// metadata goes through ControlLevelSink and then OlapMetadataObjectSink, and a null
			// result there means nothing is inserted.
			if (dragDropObject.Control is DimensionsDragableControl || dragDropObject.Control is SetDragableControl)
				return dragDropObject.Control;
			if (dragDropObject.Control is RowsColumnsDragableControl)
			{
				RowsColumnsDragableControl rdc = (RowsColumnsDragableControl)dragDropObject.Control;
				// The new dimension control takes the XmlConfiguration of the dragged control, so
				// its settings carry over. Then every control in the source container on the same
				// hierarchy is removed, passing false to DragableControlRemove.
				DimensionsDragableControl dmdc = DimensionsDragableControlCreate(rdc.PrimaryItem);
				dmdc.XmlConfiguration = rdc.XmlConfiguration;
				IOlapHierarchy hImp = (IOlapHierarchy)rdc.Item;

				foreach (OlapDragableControl control in rdc.ParentContainer.ItemControls)
					if (((IOlapHierarchy)control.Item).Hierarchy == hImp.Hierarchy)
						rdc.ParentContainer.DragableControlRemove(control, false);
				return dmdc;
			}
			if (dragDropObject.MetadataObject is OlapSetObjectBase)
				return SetDragableControlCreate(dragDropObject.MetadataObject);
			
			OlapMetadataObjectBase oolda = OlapMetadataObjectSink(ControlLevelSink(dragDropObject.MetadataObject));
			if (oolda == null)
				return null;
			return DimensionsDragableControlCreate(oolda);
		}

		private object CaptionsRequiredRaise(object sender, CaptionsRequest captionsRequest, string localization)
		{
			// With no handler stored under eventKey the result is null. Otherwise the handler's
			// return value is passed through, which for a multicast delegate is the last handler's
			// value.
			if (Events[eventKey] == null)
				return null;
			return ((EventHandlerCaptionsRequired)Events[eventKey])(sender, captionsRequest, localization);
		}

		private void ContainersLock(object sender, bool value)
		{
			// All seven drag containers are locked or unlocked together with the same value. The
			// sender is not used.
			containerPages2.Lock(value);
			containerRowsColumns.Lock(value);
			scatterParameters.OdcColor.Lock(value);
			scatterParameters.OdcSize.Lock(value);
			scatterPages.OdcPages.Lock(value);
			scatter.OdcMeasureX.Lock(value);
			scatter.OdcMeasureY.Lock(value);
		}

		private void LabelDragDrop(LabelControl control, LabelAction action, DragEventArgs drgevent)
		{
		}

		/// <summary>
		/// Проверяет, выбираются ли элементы иерархии деревом
		/// </summary>
		/// <param name="id">Идентификатор иерархии</param>
		/// <returns>true, если иерархия не найдена или выбирается деревом</returns>
		private bool HierarchyIsTree(string id)
		{
			// The first control in containerPages2 whose XML node is "Hierarchy" with a matching
			// ID attribute is taken.
			IXmlConfiguration node = null;
			foreach (IXmlConfiguration control in containerPages2.ItemControls)
				if (control.XmlConfiguration != null && control.XmlConfiguration.Name == "Hierarchy" && control.XmlConfiguration.Attributes["ID"] != null && control.XmlConfiguration.Attributes["ID"].Value == id)
				{
					node = control;
					break;
				}

			if (node == null)
				return true;
			// A hierarchy that is found counts as a tree only when its SelectionKind is "skTree".
			return node.XmlConfiguration.Attributes["SelectionKind"].Value == "skTree";
		}
		#endregion

		#region Other
		private void ControlsVisibilityUpdate()
		{
			// When the structure cannot change, the whole designer area is hidden and the method
			// returns early. Actions and options are then left untouched.
			if (!CanChangeStructure)
			{
				splitterMain.Visible = false;
				tabContent.Visible = false;
				return;
			}
			// A panel is shown only when its stored wish (VisibleInternal) and its View action's
			// visibility are both true. For example, containerColor.VisibleInternal true with the
			// Items action hidden leaves the panel hidden.
			scatterPages.Visible = scatterPages.VisibleInternal ? Actions["TimeScale"].Visible : false;
			containerColor.Visible = containerColor.VisibleInternal ? Actions["Items"].Visible : false;
			containerPages.Visible = containerPages.VisibleInternal && Actions["Details"].Visible;
			containerSplitPanel2.Visible = containerSplitPanel2.VisibleInternal && Actions["Parameters"].Visible;
			// splitter1 is shown only when containerColor and containerPages are both on; splitter2 is shown when containerSplitPanel2 shares space
			// with containerColor or containerPages.
			splitter1.Visible = containerColor.VisibleInternal && containerPages.VisibleInternal;
			splitter2.Visible = (containerColor.VisibleInternal || containerPages.VisibleInternal) && containerSplitPanel2.VisibleInternal;
			// Whichever panel is the only one left fills the space, and the others dock to the
			// bottom.
			containerPages.Dock = containerColor.VisibleInternal ? DockStyle.Bottom : DockStyle.Fill;
			containerSplitPanel2.Dock = containerColor.VisibleInternal || containerPages.VisibleInternal ? DockStyle.Bottom : DockStyle.Fill;
			
			// The tab area depends on the stored wishes of its four panels. scatterPages is not
			// part of it.
			bool gridVisible = containerPages.VisibleInternal || containerColor.VisibleInternal || containerSplitPanel2.VisibleInternal || scatterSelection.VisibleInternal;

			// Remembers the selected tab before tabs are added or removed. It keeps the previous
			// value when nothing is selected, so the selection can be restored below.
			if (tabContent.Visible)
				pageDesigners = (AdvancedTabPage)tabContent.SelectedTabPage ?? pageDesigners;
			
			if (scatterSelection.VisibleInternal)
			{
				if (!tabContent.TabPages.Contains(pageScatter))
					tabContent.TabPages.Add(pageScatter);
			}
			else if (tabContent.TabPages.Contains(pageScatter))
				tabContent.TabPages.Remove(pageScatter);

			// The parameters tab is inserted at index 0, so it is always the first tab when
			// present.
			if (containerColor.VisibleInternal || containerSplitPanel2.VisibleInternal || containerPages.VisibleInternal)
			{
				if (!tabContent.TabPages.Contains(pageScatterParameters))
					tabContent.TabPages.Insert(0, pageScatterParameters);
			}
			else if (tabContent.TabPages.Contains(pageScatterParameters))
				tabContent.TabPages.Remove(pageScatterParameters);
			
			splitterMain.Visible = gridVisible;
			tabContent.Visible = gridVisible;
			
			if (gridVisible)
			{
				// Keeps splitterMain ahead of tabContent in the Controls collection, because that order decides
				// docking in Windows Forms.
				if (Controls.IndexOf(splitterMain) > Controls.IndexOf(tabContent))
					Controls.SetChildIndex(splitterMain, Controls.IndexOf(tabContent));
				if (pageDesigners != null)
					if (tabContent.TabPages.Contains(pageDesigners))
						tabContent.SelectedTabPage = pageDesigners;
			}

			// Hide-all is enabled when the time scale or the tab area is visible.
			Actions.Enable(ACTION_VIEV_ALL_HIDE, scatterPages.VisibleInternal || tabContent.Visible);
			
			// Show-all is available when any panel whose action is visible is hidden. For example,
			// with the Parameters action visible and containerSplitPanel2 hidden, it is enabled.
			Actions.Enable(ACTION_VIEV_ALL_SHOW, !(containerSplitPanel2.VisibleInternal || !Actions["Parameters"].Visible) || !(containerColor.VisibleInternal || !Actions["Items"].Visible) || !(containerPages.VisibleInternal || !Actions["Details"].Visible) || !(scatterSelection.VisibleInternal || !Actions["Selection"].Visible) || !(scatterPages.VisibleInternal || !Actions["TimeScale"].Visible));
			// Each View toggle's checked state mirrors its panel's stored wish, not its actual
			// visibility.
			Actions.Selected("Items", containerColor.VisibleInternal);
			Actions.Selected("Details", containerPages.VisibleInternal);
			Actions.Selected("Parameters", containerSplitPanel2.VisibleInternal);
			Actions.Selected("Selection", scatterSelection.VisibleInternal);
			Actions.Selected("TimeScale", scatterPages.VisibleInternal);
			// The colour and size hints are allowed only on the pageScatterParameters tab while containerSplitPanel2 is shown.
			scatterParameters.ColorHint.CanShow = scatterParameters.SizeHint.CanShow = tabContent.SelectedTabPage == pageScatterParameters && containerSplitPanel2.VisibleInternal;

			// Only visible actions write back to the options, and a hidden action leaves its
			// option as it was. EventOptionsChangedRaise fires once, and only when at least one
			// option actually changed.
			ScatterPageOptions spo = (ScatterPageOptions)ReportPage.Options;
			bool opchange = false;
			if (Actions["Items"].Visible && spo.ShowContext != Actions["Items"].Selected)
			{
				spo.ShowContext = Actions["Items"].Selected;
				opchange = true;
			}
			if (Actions["Details"].Visible && spo.ShowDetails != Actions["Details"].Selected)
			{
				spo.ShowDetails = Actions["Details"].Selected;
				opchange = true;
			}
			if (Actions["Parameters"].Visible && spo.ShowParameters != Actions["Parameters"].Selected)
			{
				spo.ShowParameters = Actions["Parameters"].Selected;
				opchange = true;
			}
			if (Actions["Selection"].Visible && spo.ShowSelection != Actions["Selection"].Selected)
			{
				spo.ShowSelection = Actions["Selection"].Selected;
				opchange = true;
			}
			if (Actions["TimeScale"].Visible && spo.ShowTimeScale != Actions["TimeScale"].Selected)
			{
				spo.ShowTimeScale = Actions["TimeScale"].Selected;
				opchange = true;
			}
			if (opchange)
				EventOptionsChangedRaise();
		}

		/// <summary>
		/// Корректирует OlapDragableControl для вставки в scatter диаграмму в размерность
		/// </summary>
		/// <param name="metadataObject">OlapDragableControl для корректировки</param>
		/// <param name="findFirstParentIfColumnProperty">Возвращает true, если вместо атрибута измерения подставляет измерение</param>
		/// <returns>Скорректированный OlapDragableControl</returns>
		private OlapMetadataObjectBase DimensionLevelCorrect(OlapMetadataObjectBase metadataObject, out bool findFirstParentIfColumnProperty)
		{
			// metadataObject is used as an IOlapDimension without a check. hImp is null when the
			// object is not a hierarchy, and then any control on the same dimension matches.
			IOlapHierarchy hImp = metadataObject as IOlapHierarchy;
			IOlapDimension oolddImp = metadataObject as IOlapDimension;
			OlapLevelObjectBase level = null;
			
			// ищем соответствующий уровень
			foreach (OlapDragableControl control in containerPages2.ItemControls)
			{
				// The first control on the same dimension sets level. A later one replaces it only
				// if its hierarchy matches hImp. The loop stops at the first control when there is
				// no hierarchy, or at the matching hierarchy.
				if (oolddImp.Dimension == ((IOlapDimension)control.Item).Dimension)
				{
					OlapLevelObjectBase oolccoio = ReportPageBase.ControlLevelGet(control);
					if (level == null || (hImp != null && oolccoio.Hierarchy == hImp.Hierarchy))
						level = oolccoio;
					if (hImp == null || oolccoio.Hierarchy == hImp.Hierarchy)
						break;
				}
			}
			// When nothing matching is placed in containerPages2, ControlLevelSink2's result is used. The out flag reports
			// whether it found one.
			if (level == null || (hImp != null && level.Hierarchy != hImp.Hierarchy))
			{
				// если не нашли уровень, берем верних
				OlapMetadataObjectBase result = ControlLevelSink2(metadataObject);
				findFirstParentIfColumnProperty = result != null;
				return result;
			}
			findFirstParentIfColumnProperty = false;
			// A dragged level is kept only if it is not deeper than the placed one. With placed
			// level 2, level 1 returns itself and level 3 returns null.
			if (metadataObject is OlapLevelObjectBase)
			{
				if (((OlapLevelObjectBase)metadataObject).LevelNumber <= level.LevelNumber)
					return metadataObject;
				return null;
			}
			else
			{
				// A non-level object resolves to a level of the placed hierarchy, capped at the
				// placed depth. A resolved level 3 against a placed level 2 returns the placed
				// level.
				OlapLevelObjectBase result = (OlapLevelObjectBase)OlapMetadataObjectSink(Dimensions[level.Dimension].Children[level.Hierarchy]);
				if (result.LevelNumber > level.LevelNumber)
					result = level;
				return result;
			}
		}

		private OlapMetadataObjectBase SetLevelCorrect(OlapMetadataObjectBase metadataObject, out bool findFirstParentIfColumnProperty)
		{
			findFirstParentIfColumnProperty = false;
			
			// The first control in containerPages2 on the set's hierarchy decides the result. The
			// same set returns its chosen Level, and any other control returns null because the
			// hierarchy is already taken.
			OlapSetObjectBase oolsoImp = (OlapSetObjectBase)metadataObject;

			foreach (OlapDragableControl control in containerPages2.ItemControls)
			{
				if (((IOlapHierarchy)control.Item).Hierarchy == oolsoImp.Hierarchy)
				{
					if (control is SetDragableControl && control.Item.ID == oolsoImp.ID)
						return ((SetDragableControl)control).Level;
					else
						return null;
				}
			}

			// When the hierarchy is not placed in containerPages2, this falls back to
			// ControlLevelSink2. The out flag tells whether that produced a result.
			OlapMetadataObjectBase result = ControlLevelSink2(metadataObject);
			findFirstParentIfColumnProperty = result != null;
			return result;
		}

		private void DataApply(OlapScatterData olapData)
		{
			int pagesSetted = olapData.PagesCount;
			// The forms data is sized from the pages and items counts of the loaded data. The
			// measures list keeps the positional X, Y, size, colour order from MeasuresGet.
			OlapScatterFormsData iold = new OlapScatterFormsData(pagesSetted, olapData.ItemsCount);
			iold.EventNonMDXConfigurationChanged += OnEventChangedNonMDXConfiguration;
			iold.Assign(olapData);
			iold.Measures = MeasuresGet();
			iold.DetailsCaptions = RowsLevelsGet();
			OlapLevelObjectBase olo = ColorLevelGet();
			// The colour level is passed as an (ID, Caption) pair, or null when no level is used
			// for colour.
			iold.ColorLevel = olo == null ? null : new Pair<string, string>(olo.ID, olo.Caption);
			// The current Selection is applied first, and the combined TotalSelection is then
			// stored back into the selection field.
			iold.SelectionSet(Selection);
			selection = iold.TotalSelection;
			if (iold.ColorsFromLevel)
				iold.ColorsCalculate();
			// Detach from the old data before replacing it so the old instance no longer calls
			// OnEventChangedNonMDXConfiguration.
			if (scatterSelection.Data != null)
				scatterSelection.Data.EventNonMDXConfigurationChanged -= OnEventChangedNonMDXConfiguration;
			// The same instance is shared by the selection view, the parameters panel, the chart
			// and the time scale.
			scatterSelection.Data = iold;
			scatterParameters.Data = iold;
			scatter.DataInit(iold, scatterParameters.Gradient, scatterParameters.MinValue, scatterParameters.MaxValue);
			scatterPages.PagesSet(iold.PagesMemberItems);
			// Playback is allowed only when the minimum X and Y values both carry the numeric
			// flag.
			scatterPages.CanPlay = iold != null && ((iold.Min.MX.ValueType & MeasureValueType.mvtNumber) != 0) && ((iold.Min.MY.ValueType & MeasureValueType.mvtNumber) != 0);
		}

		/// <summary>
		/// Перемещение элемента в один из контейнеров страницы
		/// </summary>
		/// <param name="container">Источник элемента (контейнер)</param>
		/// <param name="item">Перемещаемый элемент</param>
		private void ContainerItemMoved(OlapDragableContainer container, OlapDragableControl item)
		{
			// Any move between containers re-evaluates the colour controls.
			ColorControlsUpdate();
		}

		private void ColorControlsUpdate()
		{
			IList items = scatterParameters.OdcColor.Items;
			// Colour counts as selected only when the first item of the colour container is a
			// measure. Empty, or holding a dimension, both give false, which disables Highlight
			// and measure formatting.
			bool colorSelected = items.Count > 0 && items[0] is OlapMeasureObjectBase;
			scatterParameters.OdcColor.MeasuresFormattingCanChange = colorSelected;

			Actions.Enable("Highlight", colorSelected);

			// With a dimension for colour, containerSplitPanel2 grows by 120 over its minimum (for example, 40
			// becomes 160) and containerPages is capped at 120. Otherwise containerSplitPanel2 returns to its minimum.
			containerSplitPanel2.Size = new Size(containerSplitPanel2.Size.Width, items.Count == 0 || colorSelected ? containerSplitPanel2.MinimumSize.Height : containerSplitPanel2.MinimumSize.Height + 120);
			if (items.Count > 0 && !colorSelected)
			{
				if (containerPages.Size.Height > 120)
					containerPages.Size = new Size(containerPages.Size.Width, 120);
			}
		}
		#endregion
	}
	#endregion
}
