/*
 * Converts the scatter report page between its on-screen state and a ScatterReportPageSettings
 * object. SettingsGet reads the rows/columns, details, pages, color, size, X and Y containers and
 * the scatter parameters into a settings object. SettingsLoad does the reverse: it parses the text
 * into ReportPage.ScatterSettings and validates it before touching any container. It then clears
 * and rebuilds the drag controls and refreshes configuration, colors and panel visibility.
 * SettingsValidatorGet builds the validator from the page's current dimensions, measures, sets,
 * calculated members and properties.
 */
using System.Xml;
using System.Windows.Forms;

using LorsaZo.Business.Settings;
using LorsaZo.Windows.Forms.Validation;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using DevExpress.XtraCharts;
using OlapFramework.Olap;
using LorsaZo.Olap.Designer;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Common;
using LorsaZo.Windows.Forms.Scatter;
using LorsaZo.Olap.Selector;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class ScatterPage : LorsaZo.Windows.Forms.ReportDesigner.ReportPageBase
    {
        /// <summary>
        /// The loop returns on its first pass, so only the first item control counts. An empty
        /// container gives null, which SettingsGet stores as "no item" for that slot.
        /// </summary>
        private static LorsaZo.Business.Settings.ItemSettings FirstItemSettingsGet(OlapFormsFramework.Windows.Forms.OlapDragableContainer aContainer)
        {
            foreach (OlapDragableXmlControl b in aContainer.ItemControls)
            {
                return ItemSettingsGet(b);
            }
            return null;
        }
        /// <summary>
        /// Null settings are skipped, so an absent item leaves its container empty after
        /// SettingsLoad has cleared it.
        /// </summary>
        private void MeasureItemAdd(LorsaZo.Business.Settings.ItemSettings aItemSettings, OlapFormsFramework.Windows.Forms.OlapDragableContainer aContainer)
        {
            if (aItemSettings != null)
            {
                aContainer.DragableControlAdd(MeasuresDragableControlCreate(OlapMetadataObjectGet(aItemSettings)), false);
            }
        }
        /// <summary>
        /// Rebuilds one dimension control from saved settings and drops the item if
        /// OlapMetadataObjectSink returns null. The two flags go straight to the constructor:
        /// details pass true/true, pages pass true/false, and color passes false/false.
        /// </summary>
        private void DimensionItemAdd(LorsaZo.Business.Settings.ItemSettings aItemSettings, OlapFormsFramework.Windows.Forms.OlapDragableContainer aContainer, bool aFirstOption, bool aSecondOption)
        {
            OlapMetadataObjectBase olapMetadataObjectBase = OlapMetadataObjectSink(OlapMetadataObjectGet(aItemSettings));
            if (olapMetadataObjectBase == null)
            {
                return;
            }
            RowsColumnsDragableControl rowsColumnsDragableControl = new RowsColumnsDragableControl(olapMetadataObjectBase, Configuration.XmlDocument.DocumentElement, CalculatedMembers, true, aFirstOption, Measures, Dimensions, Properties, true, aSecondOption);
            // Dragging, slicing and closing all follow CanChangeStructure, so a page locked
            // against structure changes shows fixed items.
            rowsColumnsDragableControl.CanDrag = (rowsColumnsDragableControl.CanUseSlice = (rowsColumnsDragableControl.CanClose = CanChangeStructure));
            // ImportNode makes a deep copy owned by Configuration's document, because a node from
            // another XmlDocument cannot be attached there directly.
            rowsColumnsDragableControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(aItemSettings.XmlConfiguration, true);
            aContainer.DragableControlAdd(rowsColumnsDragableControl, false);
        }
        /// <summary>
        /// aSettings must be a ScatterReportPageSettings, or the cast throws. Rows/columns and
        /// details are stored as full lists, while pages, color, size, X and Y each keep only their
        /// first control.
        /// </summary>
        protected override LorsaZo.Business.Settings.ReportPageSettingsBase SettingsGet(object aSettings)
        {
            LorsaZo.Business.Settings.ScatterReportPageSettings scatterReportPageSettings = (LorsaZo.Business.Settings.ScatterReportPageSettings)aSettings;
            scatterReportPageSettings.InitParams = InitParams;
            scatterReportPageSettings.Items = ItemsSettingsGet(containerRowsColumns.ItemControls);
            scatterReportPageSettings.Details = ItemsSettingsGet(containerPages2.ItemControls);
            scatterReportPageSettings.PagesItem = FirstItemSettingsGet(scatterPages.OdcPages);
            scatterReportPageSettings.ColorItem = FirstItemSettingsGet(scatterParameters.OdcColor);
            scatterReportPageSettings.SizeItem = FirstItemSettingsGet(scatterParameters.OdcSize);
            scatterReportPageSettings.XItem = FirstItemSettingsGet(scatter.OdcMeasureX);
            scatterReportPageSettings.YItem = FirstItemSettingsGet(scatter.OdcMeasureY);
            scatterReportPageSettings.Gradient = scatterParameters.Gradient;
            scatterReportPageSettings.MaxSize = scatterParameters.MaxSize;
            scatterReportPageSettings.MinSize = scatterParameters.MinSize;
            scatterReportPageSettings.SingleSize = scatterParameters.SingleSize;
            scatterReportPageSettings.Selection = selection;
            scatterReportPageSettings.ScatterMeasuresFormatRules = scatter.MeasuresFormatRules;
            // Stored as the current selected state of the hide-empty-pages action.
            scatterReportPageSettings.EmptyPagesHide = Actions[ACTION_SCATTER_EMPTY_PAGES_HIDE].Selected;
            return scatterReportPageSettings;
        }
        /// <summary>
        /// Starts from a fresh settings object, so nothing from earlier loads carries over.
        /// </summary>
        public override LorsaZo.Business.Settings.ReportPageSettingsBase SettingsGet()
        {
            return SettingsGet(new LorsaZo.Business.Settings.ScatterReportPageSettings());
        }
        /// <summary>
        /// Validation runs right after parsing, before any container is cleared. UpdateCancel sits
        /// in the finally block, so the update bracket closes even if loading throws.
        /// </summary>
        public override void SettingsLoad(string aSettings, bool aThreadValidate)
        {
            ((LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable)this).UpdateBegin();
            try
            {
                ReportPage.ScatterSettings.Load(aSettings);
                SettingsValidate(ReportPage.ScatterSettings, aThreadValidate);
                InitParams = ReportPage.ScatterSettings.InitParams;
                // Emptied first so the load replaces the current layout instead of appending to
                // it.
                containerRowsColumns.DragableControlsClear(false);
                containerPages2.DragableControlsClear(false);
                scatterPages.OdcPages.DragableControlsClear(false);
                // Set items become set controls. Other rows/columns items go through
                // DimensionsDragableControlAdd, whereas details use DimensionItemAdd with both
                // options true.
                foreach (LorsaZo.Business.Settings.ItemSettings itemSettings in ReportPage.ScatterSettings.Items)
                {
                    if (itemSettings.IsSet)
                    {
                        SetDragableControlAdd(itemSettings, containerRowsColumns);
                    }
                    else
                    {
                        DimensionsDragableControlAdd(itemSettings, containerRowsColumns);
                    }
                }
                foreach (LorsaZo.Business.Settings.ItemSettings itemSettings in ReportPage.ScatterSettings.Details)
                {
                    if (itemSettings.IsSet)
                    {
                        SetDragableControlAdd(itemSettings, containerPages2, true);
                    }
                    else
                    {
                        DimensionItemAdd(itemSettings, containerPages2, true, true);
                    }
                }
                // The pages slot holds at most one item. A dimension there passes false as the
                // second option, unlike details.
                if (ReportPage.ScatterSettings.PagesItem != null)
                {
                    if (ReportPage.ScatterSettings.PagesItem.IsSet)
                    {
                        SetDragableControlAdd(ReportPage.ScatterSettings.PagesItem, scatterPages.OdcPages, true);
                    }
                    else
                    {
                        DimensionItemAdd(ReportPage.ScatterSettings.PagesItem, scatterPages.OdcPages, true, false);
                    }
                }
                Actions.Selected(ACTION_SCATTER_EMPTY_PAGES_HIDE, ReportPage.ScatterSettings.EmptyPagesHide);
                // These four containers are cleared here, after the action state is restored, and
                // are refilled just below.
                scatterParameters.OdcColor.DragableControlsClear(false);
                scatterParameters.OdcSize.DragableControlsClear(false);
                scatter.OdcMeasureX.DragableControlsClear(false);
                scatter.OdcMeasureY.DragableControlsClear(false);
                // Color may be either a measure or a dimension. A dimension is added with both
                // options false.
                if (ReportPage.ScatterSettings.ColorItem != null)
                {
                    if (ReportPage.ScatterSettings.ColorItem.IsMeasure)
                    {
                        MeasureItemAdd(ReportPage.ScatterSettings.ColorItem, scatterParameters.OdcColor);
                    }
                    else
                    {
                        DimensionItemAdd(ReportPage.ScatterSettings.ColorItem, scatterParameters.OdcColor, false, false);
                    }
                }
                // Size and X are always treated as measures, and a null item is skipped inside
                // MeasureItemAdd.
                MeasureItemAdd(ReportPage.ScatterSettings.SizeItem, scatterParameters.OdcSize);
                MeasureItemAdd(ReportPage.ScatterSettings.XItem, scatter.OdcMeasureX);
                // Y uses a vertical measure control built inline. Only close and drag follow
                // CanChangeStructure; no slice flag is set.
                if (ReportPage.ScatterSettings.YItem != null)
                {
                    MeasuresDragableControlVertical measuresDragableControlVertical = new MeasuresDragableControlVertical(OlapMetadataObjectGet(ReportPage.ScatterSettings.YItem), Configuration.XmlDocument.DocumentElement);
                    measuresDragableControlVertical.CanClose = (measuresDragableControlVertical.CanDrag = CanChangeStructure);
                    scatter.OdcMeasureY.DragableControlAdd(measuresDragableControlVertical, false);
                }
                scatterParameters.Gradient = ReportPage.ScatterSettings.Gradient;
                // The last argument is true when no size measure is set; for example, a null
                // SizeItem passes true.
                scatterParameters.MinMaxValuesSet(ReportPage.ScatterSettings.MinSize, ReportPage.ScatterSettings.MaxSize, ReportPage.ScatterSettings.SingleSize, ReportPage.ScatterSettings.SizeItem == null);
                // Both controls receive the same format-rules object from the settings.
                scatterParameters.FormatRules = (scatter.MeasuresFormatRules = ReportPage.ScatterSettings.ScatterMeasuresFormatRules);
                Selection = ReportPage.ScatterSettings.Selection;
                // This applies when structure changes are not allowed but advanced navigation is.
                // In that case the "Items" action stays visible only if at least one rows/columns
                // item exists, so with zero items it is hidden.
                if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange && (MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation)
                {
                    Actions.Visible("Items", ReportPage.ScatterSettings.Items.Count > 0);
                }
                // Runs after every container is filled, so configuration, color controls and
                // panels reflect the loaded items.
                ConfigurationPrepare();
                ColorControlsUpdate();
                PanelsVisibleUpdate();
            }
            finally
            {
                ((LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable)this).UpdateCancel();
            }
            // Raised after the finally block, so it fires only when loading finished without an
            // exception.
            EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationSaved);
        }
        /// <summary>
        /// Delegates to the base overload with a fresh ScatterReportPageSettings, which lets it
        /// fill the object through SettingsGet(object).
        /// </summary>
        public override string SettingsSave()
        {
            return SettingsSave(new LorsaZo.Business.Settings.ScatterReportPageSettings());
        }
        /// <summary>
        /// The cast throws for any settings type other than scatter. The validator receives the
        /// page's current collections, plus CalculatedMembersValidate.
        /// </summary>
        protected override ReportPageSettingsValidatorBase SettingsValidatorGet(LorsaZo.Business.Settings.ReportPageSettingsBase aSettings)
        {

            LorsaZo.Business.Settings.ScatterReportPageSettings settings = (LorsaZo.Business.Settings.ScatterReportPageSettings)aSettings;
            DesignerDimensionCollection dimensionCollection = Dimensions;
            DesignerMeasureCollection measureCollection = Measures;
            SelectorCalculatedMemberCollection calcMemberCollection = CalculatedMembers;
            DesignerSetCollection setCollection = Sets;
            
            return new LorsaZo.Controls.myScatterReportPageSettingsValidator(settings, dimensionCollection, measureCollection, setCollection, calcMemberCollection, Properties, CalculatedMembersValidate);
        }
    }
}
