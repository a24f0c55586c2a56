/*
 * Turns the scatter-chart designer page into a report page: it switches off features the MideLia
 * permissions lack, names the drop areas for measures and dimensions, rebuilds the page layout on
 * a drill-by, loads view options, builds a text description of the page and gathers starting
 * parameter values. The overrides share a fixed set of containers: the X and Y measure areas on
 * scatter, the size and color areas on scatterParameters, the pages area on scatterPages,
 * containerPages2 and the context container containerRowsColumns. InitParamsGet writes its result
 * into the configurations of controls in these containers and then calls ConfigurationPrepare.
 * OnEventChangedConfiguration also calls ConfigurationPrepare before it hands the event to the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using LorsaZo.Windows.Forms.Scatter;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using LorsaZo.Windows.Forms.Description;
using FrameworkBase.Utils;
using LorsaZo.Business.Settings;
using DevExpress.Utils;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>
	/// Визитная карточка страницы с диаграммой Рассеивания
	/// </summary>
	public partial class ScatterPage : ReportPageBase, IDesignerPage, IUpdatable, IActionListener
	{
        #region ReportPageBase Members

        /// <summary>
        /// Each check tests one permission on its own. An expression of the form (AllowedActions
        /// &amp; flag) != flag is true when that flag bit is missing. The method only hides actions
        /// and turns capabilities off, and nothing in it turns them back on.
        /// </summary>
        protected override void AllowedActionsApply()
        {
            if ((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) != DesignerAction.daAdvancedNavigation)
            {
                Actions.Visible("Format", false);
                highlightViewOnly = true;
                scatterParameters.CanFormatting = false;
                scatterParameters.IsHighlightViewMode = true;
                scatter.CanFormatting = false;
                scatter.IsHighlightViewMode = true;
                // Without advanced navigation the empty-pages toggle is hidden, and neither the
                // chart nor the pages strip can navigate.
                Actions.Visible(ACTION_SCATTER_EMPTY_PAGES_HIDE, false);
                scatter.CanNavigate = false;
                scatterPages.CanNavigate = false;
                Actions.Visible("Items", false);
            }

            if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange)
            {
                Actions.Visible(ACTION_VIEV_ALL_SHOW, false);
                Actions.Visible(ACTION_VIEV_ALL_HIDE, false);
                Actions.Visible("Details", false);
                Actions.Visible("Parameters", false);
                Actions.Visible("Selection", false);
                Actions.Visible("AxesSwap", false);
                // Without structure-change rights the page cannot drill by, and the chart and
                // pages strip switch to view mode.
                scatter.CanDrillBy = false;
                scatter.IsViewMode = true;
                scatterPages.IsViewMode = true;
            }

            if (!MideLia.DrillthroughAllowed)
            {
                scatter.CanDrillthrough = false;
            }

            if (!MideLia.OlapActionsAllowed)
            {
                scatter.CanOlapActions = false;
            }

            if (!MideLia.ExportsAllowed.ImagesAllowed)
            {
                Actions.Visible("ExportPNG", false);
                scatter.CanExport = false;
            }

            if (!MideLia.PrintAllowed)
            {
                Actions.Visible("Print", false);
                scatter.CanPrint = false;
            }
            // Runs the hide-all action through the page's own IActionListener.ActionPerform with a
            // null argument.
            if (MideLia.HideDesigners)
            {
                ((IActionListener)this).ActionPerform(ACTION_VIEV_ALL_HIDE, null);
            }
        }

        /// <summary>
        /// Measures can be dropped on the X, Y, size and color areas, and dimension items on the
        /// pages area, containerPages2 and the context container.
        /// </summary>
        protected override OlapDragableContainer[] DragableContainersGet(bool aIsMeasure)
        {
            return (aIsMeasure
                        ? new[] { scatter.OdcMeasureX, scatter.OdcMeasureY, scatterParameters.OdcSize, scatterParameters.OdcColor }
                        : new[] { scatterPages.OdcPages, containerPages2, containerRowsColumns });
        }

        /// <summary>
        /// aState must be a System.Web.UI.Pair that holds a MemberItem array first and the target
        /// level second, or the casts throw InvalidCastException. The method builds the control for
        /// the drilled level and clears the context. It keeps or removes the first dimension in the
        /// color area, and moves the controls of other hierarchies from containerPages2 into the
        /// context. It then puts the drilled-level control into containerPages2. Last, it updates
        /// the color control's allowed levels when the color area held a dimension.
        /// </summary>
        protected override void DrillByPerform(object aState)
        {
            System.Web.UI.Pair pair = (System.Web.UI.Pair)aState;
            MemberItem[] aAdd = (MemberItem[])pair.First;
            OlapLevelObjectBase lLevelObject = (OlapLevelObjectBase)pair.Second;
            OlapLevelObjectBase lLevel = lLevelObject;
            RowsColumnsDragableControl lDrillControl = LevelControlCreate(lLevel, aAdd);
            OlapDragableContainer lContainer = containerRowsColumns;
            //Удаляем контролы
            DrillByContextPrepare(lContainer, lLevelObject);

            // lMeasuresContains records whether the color area held any dimension level, despite
            // its name. lColor keeps that control only when it belongs to the drilled hierarchy.
            bool lMeasuresContains = false;
            RowsColumnsDragableControl lColor = null;
            // The loop skips measures, and it stops at the first level item it finds, so only that
            // one item is checked.
            foreach (OlapDragableControl lControl in scatterParameters.OdcColor.ItemControls)
            {
                //Ищем первый контрол-измерение для определения необходимости добавления контрола с цветом.
                if (lControl.Item is OlapLevelObjectBase)
                {
                    lMeasuresContains = true;
                    //Если измерения в области 'Visual' и измерение осей является одним и тем же, запоминаем контрол визуального измерения
                    if (((OlapLevelObjectBase)lControl.Item).Hierarchy == lLevel.Hierarchy)
                    {
                        lColor = (RowsColumnsDragableControl)lControl;
                        break;
                    }
                    //иначе удаляем найденное измерение из области 'Visual'
                    scatterParameters.OdcColor.DragableControlRemove(lControl, false);
                    break;
                }

            }

            //Добавляем контролы.
            foreach (OlapDragableXmlControl lDragableControl in containerPages2.ItemControls)
            {
                // Every control is removed from containerPages2. Only controls from other
                // hierarchies are added back, into the context, so a control of the drilled
                // hierarchy is dropped and replaced by lDrillControl after the loop.
                containerPages2.DragableControlRemove(lDragableControl, false);

                OlapLevelObjectBase lItem = ControlLevelGet(lDragableControl);
                if (lItem.Hierarchy != lLevel.Hierarchy)
                {
                    MemberItem lMemberItem = null;
                    // The member for this control's level is found by matching
                    // MemberItem.LevelName to the level ID. The first match wins.
                    foreach (MemberItem lItem1 in aAdd)
                    {
                        if (lItem1.LevelName == lItem.ID)
                        {
                            lMemberItem = lItem1;
                            break;
                        }
                    }
                    // The rebuilt context control gets the original XML configuration, the
                    // member's unique name, and whether the member's estimated child count is
                    // above zero.
                    DrillByContextControlAdd(containerRowsColumns, lDragableControl.XmlConfiguration, lItem,
                                             lMemberItem.UniqueName, lMemberItem.EstimatedChildrenCount > 0);
                }
            }
            //Добавление измерения для отсечения полученным значением
            containerPages2.DragableControlAdd(lDrillControl, false);
            //Обновляем список возможных отсечений
            if (lMeasuresContains)
            {
                // The color control is reused when it already shows the drilled hierarchy.
                // Otherwise a new one is created for the drilled level, with drag, close and slice
                // allowed only when CanChangeStructure is true.
                if (lColor == null)
                {
                    lColor = new RowsColumnsDragableControl(lLevel, Configuration.XmlDocument.DocumentElement, CalculatedMembers, true, false);
                    lColor.CanUseSlice = lColor.CanDrag = lColor.CanClose = CanChangeStructure;
                    lColor.IsSelectedStateSet(false);
                    scatterParameters.OdcColor.DragableControlAdd(lColor, false);
                }
                // Sibling levels deeper than the drilled one are denied to the color control. For
                // example, with levels numbered 1, 2 and 3 and a drill on level 2, only level 3
                // goes into lSlices, and level 2 is then selected.
                List<OlapMetadataObjectBase> lSlices = new List<OlapMetadataObjectBase>();
                foreach (OlapLevelObjectBase lItem in lLevel.ParentObject.Children.Values)
                {
                    if (lItem.LevelNumber > lLevel.LevelNumber)
                    {
                        lSlices.Add(lItem);
                    }
                }
                lColor.DennyLevelsSet(lSlices);
                lColor.LevelSelect(lLevel.ID);
            }
        }

        /// <summary>
        /// Handlers are subscribed directly on the scatter control, so the requests come from the
        /// chart.
        /// </summary>
        protected override void EventActionsRequiredAdd(EventHandlerActionsRequired aValue)
        {
            scatter.EventActionsRequired += aValue;
        }

        protected override void EventActionsRequiredRemove(EventHandlerActionsRequired aValue)
        {
            scatter.EventActionsRequired -= aValue;
        }

        /// <summary>
        /// The configuration is prepared first, and only then does the base class handle the
        /// change.
        /// </summary>
        protected override void OnEventChangedConfiguration(object aSender, EventArgs aEventArgs)
        {
            ConfigurationPrepare();
            base.OnEventChangedConfiguration(aSender, aEventArgs);
        }

        protected override void OptionsLoad()
        {
            // The cast throws if ReportPage.Options is not a ScatterPageOptions.
            var lOptions = ((ScatterPageOptions)ReportPage.Options);
            // The IsAutoUpdate setter also writes the value back to the options, changes the
            // glyphs and raises the options-changed event.
            IsAutoUpdate = lOptions.AutoUpdate;
            scatterPages.Visible = lOptions.ShowTimeScale;
            containerPages.Visible = lOptions.ShowDetails;
            containerSplitPanel2.Visible = lOptions.ShowParameters;
            scatterSelection.Visible = lOptions.ShowSelection;
            containerColor.Visible = lOptions.ShowContext;
            // Action check states mirror the loaded panel visibility. "TimeScale" matches
            // scatterPages, "Items" matches containerColor through ShowContext, and "Parameters"
            // matches containerSplitPanel2.
            Actions.Selected("TimeScale", lOptions.ShowTimeScale);
            Actions.Selected("Details", lOptions.ShowDetails);
            Actions.Selected("Items", lOptions.ShowContext);
            Actions.Selected("Parameters", lOptions.ShowParameters);
            Actions.Selected("Selection", lOptions.ShowSelection);
            ControlsVisibilityUpdate();
        }


        protected override void PanelsVisibleUpdate()
        {
            ControlsVisibilityUpdate();
        }

        protected override RowsColumnsDragableControl RowsColumnsDragableControlCreate(OlapMetadataObjectBase aItem)
        {
			// New controls are bound to the root of the page configuration document, with
			// calculated members, measures, dimensions and properties passed in.
			RowsColumnsDragableControl lControl = new RowsColumnsDragableControl(aItem, Configuration.XmlDocument.DocumentElement, CalculatedMembers, true, Measures,
                Dimensions, Properties, true);
			lControl.CanClose = lControl.CanDrag = lControl.CanUseSlice = CanChangeStructure;
			return lControl;
        }

        protected override string FirstMeasure
        {
            get
            {
                // The order of the containers decides the result: X, then Y, then size, then
                // color.
                OlapDragableContainer[] 
                    lContainers = 
                    new OlapDragableContainer[]
                                   {
                                       scatter.OdcMeasureX,
                                       scatter.OdcMeasureY,
                                       scatterParameters.OdcSize,scatterParameters.OdcColor
                                   };
                // The method returns the ID of the first item in the first non-empty container.
                // For example, if X is empty and Y holds a measure, it returns Y's first ID. It
                // returns null when all four containers are empty. The color area can hold a
                // dimension level, as DrillByPerform shows, so the result can be a level ID.
                foreach (OlapDragableContainer lContainer in lContainers)
                {
                    IList lItems = lContainer.Items;
                    if (lItems.Count > 0)
                    {
                        return ((OlapMetadataObjectBase)(lItems[0])).ID;
                    }
                }
                return null;
            }
        }

        protected override bool IsAutoUpdate
        {
            get
            {
                // The stored state is the check state of the auto-update action.
                return Actions[ACTION_DATA_AUTO].Selected;
            }
            set
            {
                // The action, the page options and both glyphs are kept in step. images[0] shows
                // auto update on and images[1] shows it off. The options-changed event is raised
                // even when the value has not changed.
                Actions.Selected(ACTION_DATA_AUTO, value);
                ReportPage.Options.AutoUpdate = value;
                viewAutoRibbon.Glyph = viewAuto.Glyph = images[value ? 0 : 1];
                EventOptionsChangedRaise();
            }
        }

        protected override bool IsContext
        {
            get
            {
                // A context exists as soon as the context container holds at least one control.
                return containerRowsColumns.ItemControls.Count > 0;
            }
        }

        #endregion

        #region Controls Initialization

        #region Метод для инициализации контролов
        /// <summary>
        /// Возвращает уровень, следующий за указанным
        /// </summary>
        internal static OlapMetadataObjectBase FirstLevelGet(OlapMetadataObjectBase aCurrentLevel)
        {
            // Despite its name, the method returns the sibling that comes right after
            // aCurrentLevel in the parent's Children order, matched by ID. For example, with
            // children A, B and C, the result for B is C. The result for C, or for an ID that is
            // not found, is null.
            bool lDetected = false;
            foreach (DictionaryEntry pair in aCurrentLevel.ParentObject.Children)
            {
                if (lDetected)
                {
                    return (OlapMetadataObjectBase)pair.Value;
                }
                if (((OlapMetadataObjectBase)pair.Value).ID == aCurrentLevel.ID)
                {
                    lDetected = true;
                }
            }
            return null;
        }
        #endregion

		#region Описание страницы
		/// <summary>
		/// Описание страницы
		/// </summary>
		/// <param name="aContainers">Контейнеры</param>
		internal static PageDescription PageDescriptionGet(IDictionary<PageBarType, OlapDragableContainer> aContainers, ScatterReportPageSettings aSettings)
		{
			// aContainers must have an entry for every PageBarType used here, or the indexer
			// throws KeyNotFoundException. Segments are added in this order: details, time scale,
			// context, X, Y, size, color, gradient settings and other parameters. A segment is
			// added only when it has content.
			PageDescription lResult = new PageDescription();
			if (aContainers[PageBarType.rsDetail].ItemControls.Count > 0)
			{
				DescriptionSegment lSegment = new DescriptionSegment(DescriptionSegmentName.dsnDetails);
				foreach (OlapDragableControl lDController in aContainers[PageBarType.rsDetail].ItemControls)
					lSegment.Items.Add(PageDescriptionItemGet(lDController, false));
				lResult.Segments.Add(lSegment);
			}
			if (aContainers[PageBarType.rsTimeScale].ItemControls.Count > 0)
			{
				DescriptionSegment lSegment = new DescriptionSegment(DescriptionSegmentName.dsnScatterPages);
				foreach (OlapDragableControl lDController in aContainers[PageBarType.rsTimeScale].ItemControls)
					lSegment.Items.Add(PageDescriptionItemGet(lDController, false));
				lResult.Segments.Add(lSegment);
			}
			if (aContainers[PageBarType.rsContext].ItemControls.Count > 0)
			{
				DescriptionSegment lSegment = new DescriptionSegment(DescriptionSegmentName.dsnContext);
				foreach (OlapDragableControl lDController in aContainers[PageBarType.rsContext].ItemControls)
					lSegment.Items.Add(PageDescriptionItemGet(lDController, true));
				lResult.Segments.Add(lSegment);
			}
			// The order of the containers must match the order of the segment names in lArray,
			// because the loop pairs them by index.
			OlapDragableContainer[] lContainers = new[]{aContainers[PageBarType.rsX], aContainers[PageBarType.rsY], 
													aContainers[PageBarType.rsSize],aContainers[PageBarType.rsColor]};
			DescriptionSegmentName[] lArray = new[]{DescriptionSegmentName.dsnScatterMeasureX, DescriptionSegmentName.dsnScatterMeasureY, 
													DescriptionSegmentName.dsnScatterMeasureSize,DescriptionSegmentName.dsnScatterMeasureColor};
			for (int lIndex = 0; lIndex < 4;++lIndex)
			{
				if (lContainers[lIndex].ItemControls.Count > 0)
				{
					DescriptionSegment lSegment = new DescriptionSegment(lArray[lIndex]);
					string lToolTip;
					string aCaption;
					foreach (OlapDragableControl lDController in lContainers[lIndex].ItemControls)
					{
						lToolTip = lDController.ToolTipGet();
						// When the control has no tooltip, the caption is the text after the first
						// colon, skipping one more character. For example, "Measure: Sales" has a
						// colon at index 7, so Substring(9) gives "Sales". Without a colon the
						// index becomes -2, so Substring(0) keeps the whole caption.
						if(string.IsNullOrEmpty(lToolTip))
						{
							int aFirstIndex = lDController.ToolTipCaption.IndexOf(':');
							if(aFirstIndex == -1)
							{
								aFirstIndex = -2;
							} 
							aCaption = lDController.ToolTipCaption.Substring(aFirstIndex + 2);
						}
						else
						{
							// A tooltip with several lines becomes one caption joined with "; ".
							aCaption = lToolTip.Replace(Environment.NewLine,"; ");
						}
						SegmentItem lSegmentItem = new SegmentItem("ScatterPage_PageDescription_Measure", 
															aCaption, 
															LocalizableType.ltName);
						// When the item has a parent object, its caption replaces the localizable
						// key as the name, and the item is marked as not localizable.
						if(lDController.Item != null && lDController.Item.ParentObject!=null)
						{
							lSegmentItem.Name = lDController.Item.ParentObject.Caption;
							lSegmentItem.LocalizableType = LocalizableType.ltNone;
						}
						lSegment.Items.Add(lSegmentItem);
					}
					lResult.Segments.Add(lSegment);
				}
			}
			// The gradient segment is written only when the color area is used and a gradient is
			// set. An unknown gradient type keeps the default key.
			if (aContainers[PageBarType.rsColor].ItemControls.Count > 0 && aSettings.Gradient != null)
			{
				DescriptionSegment lSegment = new DescriptionSegment(DescriptionSegmentName.dsnColorSettings);
				string lCaption = "ScatterPage_PageDescription_Measure";
				switch (aSettings.Gradient.GradientType)
				{
					case GradientType.gtOneColor:
						lCaption = "ScatterPage_PageDescription_Gradient_OneColor";
						break;
					case GradientType.gtTwoColors:
						lCaption = "ScatterPage_PageDescription_Gradient_TwoColor";
						break;
					case GradientType.gtRainbow:
						lCaption = "ScatterPage_PageDescription_Gradient_Rainbow";
						break;
				}
				lSegment.Items.Add(new SegmentItem("ScatterPage_PageDescription_Gradient", lCaption,
					LocalizableType.ltBoth));
				lResult.Segments.Add(lSegment);
			}
			//Другие параметры: скрывать пустые страницы
			DescriptionSegment lSegmentOther = new DescriptionSegment(DescriptionSegmentName.dsnOtherParameters);
			if (aSettings.EmptyPagesHide)
			{
				lSegmentOther.Items.Add(new SegmentItem(
					"ScatterPage_PageDescription_EmptyPages",
					"ScatterPage_PageDescription_EmptyValue",
					Description.LocalizableType.ltBoth));
			}
			// The other-parameters segment is added only when it got an entry, which happens only
			// when empty pages are hidden.
			if (lSegmentOther.Items.Count > 0)
			{
				lResult.Segments.Add(lSegmentOther);
			}
			return lResult;
		}
		#endregion
		#endregion

        protected internal override bool PrintDataGet(out PrintData aPrintData, object aArgument)
        {
            // The method always succeeds and ignores aArgument. The print data comes from the
            // Scatter chart.
            aPrintData = Scatter.PrintData;
            return true;
        }

        /// <summary>
        /// Управляет получением  значений параметров
        /// </summary>
        public override void InitParamsGet()
        {
            // Each InitParams string is resolved to a hierarchy and matched against the controls
            // on the page. If none matches, a full selection of the hierarchy's first level is
            // offered. The dialog's selection is then written back into the matched controls, or
            // added to the context as new controls.
            List<InitParamsInfo> lInitParams = new List<InitParamsInfo>();
            foreach (string lStringParam in InitParams)
            {
                //Получаем имена Измерения и Иерархии
                int lPointIndex = lStringParam.IndexOf('.');
                // The dimension ID is the text before the first dot, and the hierarchy ID is the
                // whole string. For example, "D.H" gives dimension "D" and hierarchy "D.H", and
                // "D" gives "D" for both.
                string lDimensionID =  lPointIndex >= 0?lStringParam.Substring(0,lPointIndex):lDimensionID = lStringParam;
                string lHierarchyID = lStringParam;

                //Разбираемся, какой конкретно Hierarchy установлен сейчас на любом из контейнеров
                OlapHierarchyObjectBase lHierarchy = (OlapHierarchyObjectBase)Dimensions[lDimensionID].Children[lHierarchyID];
                bool lHierarchyIsSet = false;
                // The containers are searched in this order: pages, containerPages2, then context.
                // The first control of the hierarchy decides how the parameter is described.
                OlapDragableContainer[] lContainers = {scatterPages.OdcPages, containerPages2, containerRowsColumns};
                foreach (OlapDragableContainer lContainer in lContainers)
                {
                    if (lHierarchyIsSet)
                        break;
                    foreach (OlapDragableXmlControl lDController in lContainer.ItemControls)
                        if (((IOlapHierarchy)lDController.Item).Hierarchy == lHierarchyID)
                        {
                            lHierarchyIsSet = true;
                            
                            //Проверяем, сет это или элемент иерархии
                            bool lIsSet = lDController is SetDragableControl;
                            
                            //Если контрол лежит в области контекста, передаем иерархию
                            if (ReferenceEquals(lContainer, containerRowsColumns))
                            {
                                // A context control passes the hierarchy itself as the level to
                                // choose from.
                                lInitParams.Add(new InitParamsInfo(lDController.Item, lHierarchy,
                                                                   lDController.XmlConfiguration,lIsSet,false,false,false,false));
                                break;
                            }

                            //Если контрол лежит в области 'Время', устанавливаем бит-флаг IsTimeScale
                            if (ReferenceEquals(lContainer, containerPages2))
                            {
                                // A control in containerPages2 sets the flag that marks the time
                                // scale. A set passes its level, and any other control passes its
                                // item.
                                lInitParams.Add(new InitParamsInfo(lDController.Item,
                                                                   lIsSet
                                                                        ? ((SetDragableControl)lDController).Level
                                                                        : lDController.Item,
                                                                   lDController.XmlConfiguration,
                                                                   lIsSet,
                                                                   false,false,true,false));
                                break;
                            }

							lInitParams.Add(new InitParamsInfo(lDController.Item, lIsSet ? ((SetDragableControl)lDController).Level : lDController.Item, lDController.XmlConfiguration, lIsSet, false, false, false, false));
							break;
                        }
                }
                //Если нет ни одного контрола с соответствующей Hierarchy,
                //создаем его
                if (!lHierarchyIsSet)
                {
					// The default offer is the full selection XML of the hierarchy's first child
					// level.
					lInitParams.Add(new InitParamsInfo(lHierarchy, lHierarchy, OlapDragableXmlControl.FullLevelSelectXmlGet((OlapMetadataObjectBase)((IList)lHierarchy.Children)[0],
						Configuration.XmlDocument.DocumentElement)));
                }
            }
            if (lInitParams.Count > 0)
            {
                using (InitParamsGetForm lForm = new InitParamsGetForm(lInitParams, Configuration.XmlDocument.DocumentElement, CalculatedMembers, Dimensions, Measures, Properties))
                {
                    // Because of the short-circuit, the dialog is shown only when advanced
                    // navigation is allowed. Without it, the form's initial Selection is applied
                    // without asking the user.
                    if ((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) != DesignerAction.daAdvancedNavigation || lForm.ShowDialog(this) == DialogResult.OK)
                    {
                        //Перебираем каждый контрол параметра. Если нашли его, то подменяем его конфигурацию,
                        //если нет - создаем новый и добавляем в область контекста
                        foreach (Pair<OlapMetadataObjectBase, XmlNode> lSelectedInitParam in lForm.Selection)
                        {
                            string lHierarchyID = ((IOlapHierarchy)lSelectedInitParam.First).Hierarchy;
                            XmlNode lConfigurationNode = lSelectedInitParam.Second;
                            bool lParamSync = false;
                            OlapDragableContainer[] lContainers = { scatterPages.OdcPages, containerPages2, containerRowsColumns };
                            foreach (OlapDragableContainer lContainer in lContainers)
                            {
                                if (lParamSync)
                                   break;
                                foreach (OlapDragableXmlControl lDController in lContainer.ItemControls)
                                {
                                    if (((IOlapHierarchy)lDController.Item).Hierarchy == lHierarchyID)
                                    {
                                        // A context control matches any item of the hierarchy,
                                        // while controls in other containers must hold the same
                                        // item. A matching set control counts as synchronized, but
                                        // its configuration is not replaced.
                                        if (ReferenceEquals(lContainer, containerRowsColumns) || lDController.Item == lSelectedInitParam.First)
                                        {
                                            lParamSync = true;
                                            if(lDController is SetDragableControl)
                                                break;
                                            lDController.XmlConfiguration = lConfigurationNode;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!lParamSync)
                            {
                                // A selection with no matching control becomes a new dimension
                                // control in the context. It is locked against closing and
                                // dragging when structure changes are not allowed.
                                var lDragableControl = DimensionsDragableControlCreate(OlapMetadataObjectSink(lSelectedInitParam.First));
                                if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange)
                                {
                                    lDragableControl.CanClose = lDragableControl.CanDrag = false;
                                }
                                lDragableControl.XmlConfiguration = lConfigurationNode;
                                containerRowsColumns.DragableControlAdd(lDragableControl, false);
                            }
                        }
                        // The configuration is rebuilt only when the dialog was confirmed or
                        // skipped. Cancelling leaves the controls as they were.
                        ConfigurationPrepare();
                    }
                }
            }
            // The flag is cleared whatever the outcome: with no parameters, after cancelling, or
            // after applying.
            InitializeParameters = false;

        }

        public new ScatterPageConfiguration Configuration
        {
            get
            {
                // The cast throws if the base configuration is not a ScatterPageConfiguration.
                return (ScatterPageConfiguration)base.Configuration;
            }
        }
    }
}
