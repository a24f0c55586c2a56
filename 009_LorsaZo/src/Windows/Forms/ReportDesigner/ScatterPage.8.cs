using System.Xml;
using System.Windows.Forms;

using LorsaZo.Business.Provider;
using LorsaZo.Business.Controller;
using LorsaZo.Business.Controller.BatchMode;
using LorsaZo.Business.Settings;
using FormsFramework.Windows.Forms.Tree;
using LorsaZo.Windows.Forms.Validation;
using OlapFramework.CrossJoin;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using DevExpress.XtraCharts;
using OlapFramework.Olap;
using LorsaZo.Olap.Designer;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Common;
using LorsaZo.Windows.Forms.Scatter;
using LorsaZo.Windows.Forms.Tables;
using OlapFormsFramework.Windows.Forms.TreeNode;
using FormsFramework.Windows.Forms.Tree.TreeNodes;
using FrameworkBase.Enums;
using LorsaZo.Document;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class ScatterPage : LorsaZo.Windows.Forms.ReportDesigner.ReportPageBase
    {
        /// <summary>
        /// Returns the settings of the first control in the container, or null when the container
        /// is empty. Any controls after the first are ignored.
        /// </summary>
        private static LorsaZo.Business.Settings.ItemSettings FirstItemSettingsGet(OlapFormsFramework.Windows.Forms.OlapDragableContainer aContainer)
        {
            foreach (OlapDragableXmlControl b in aContainer.ItemControls)
            {
                return ItemSettingsGet(b);
            }
            return null;
        }
        private void MeasureItemAdd(LorsaZo.Business.Settings.ItemSettings aItemSettings, OlapFormsFramework.Windows.Forms.OlapDragableContainer aContainer)
        {
            // A null item adds nothing, so an unset size or X measure leaves its container empty.
            if (aItemSettings != null)
            {
                aContainer.DragableControlAdd(MeasuresDragableControlCreate(OlapMetadataObjectGet(aItemSettings)), false);
            }
        }
        private void DimensionItemAdd(LorsaZo.Business.Settings.ItemSettings aItemSettings, OlapFormsFramework.Windows.Forms.OlapDragableContainer aContainer, bool aFirstOption, bool aSecondOption)
        {
            // If the object cannot be resolved, the item is dropped from the layout without any
            // message.
            OlapMetadataObjectBase olapMetadataObjectBase = OlapMetadataObjectSink(OlapMetadataObjectGet(aItemSettings));
            if (olapMetadataObjectBase == null)
            {
                return;
            }
            RowsColumnsDragableControl rowsColumnsDragableControl = new RowsColumnsDragableControl(olapMetadataObjectBase, Configuration.XmlDocument.DocumentElement, CalculatedMembers, true, aFirstOption, Measures, Dimensions, Properties, true, aSecondOption);
            // Dragging, slicing and closing all follow CanChangeStructure, so a read-only layout
            // cannot be rearranged.
            rowsColumnsDragableControl.CanDrag = (rowsColumnsDragableControl.CanUseSlice = (rowsColumnsDragableControl.CanClose = CanChangeStructure));
            // ImportNode makes a deep copy owned by Configuration.XmlDocument, because the
            // settings node belongs to another document and cannot be attached there directly.
            rowsColumnsDragableControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(aItemSettings.XmlConfiguration, true);
            aContainer.DragableControlAdd(rowsColumnsDragableControl, false);
        }
        protected override LorsaZo.Business.Settings.ReportPageSettingsBase SettingsGet(object aSettings)
        {
            // The cast throws if settings of another page type are passed in.
            LorsaZo.Business.Settings.ScatterReportPageSettings scatterReportPageSettings = (LorsaZo.Business.Settings.ScatterReportPageSettings)aSettings;
            scatterReportPageSettings.InitParams = InitParams;
            scatterReportPageSettings.Items = ItemsSettingsGet(evi.ItemControls);
            scatterReportPageSettings.Details = ItemsSettingsGet(evh.ItemControls);
            scatterReportPageSettings.PagesItem = FirstItemSettingsGet(evq.OdcPages);
            scatterReportPageSettings.ColorItem = FirstItemSettingsGet(evp.OdcColor);
            scatterReportPageSettings.SizeItem = FirstItemSettingsGet(evp.OdcSize);
            scatterReportPageSettings.XItem = FirstItemSettingsGet(evr.OdcMeasureX);
            scatterReportPageSettings.YItem = FirstItemSettingsGet(evr.OdcMeasureY);
            scatterReportPageSettings.Gradient = evp.Gradient;
            scatterReportPageSettings.MaxSize = evp.MaxSize;
            scatterReportPageSettings.MinSize = evp.MinSize;
            scatterReportPageSettings.SingleSize = evp.SingleSize;
            scatterReportPageSettings.Selection = euu;
            scatterReportPageSettings.ScatterMeasuresFormatRules = evr.MeasuresFormatRules;
            scatterReportPageSettings.EmptyPagesHide = Actions[ACTION_SCATTER_EMPTY_PAGES_HIDE].Selected;
            return scatterReportPageSettings;
        }
        public override LorsaZo.Business.Settings.ReportPageSettingsBase SettingsGet()
        {
            return SettingsGet(new LorsaZo.Business.Settings.ScatterReportPageSettings());
        }
        public override void SettingsLoad(string aSettings, bool aThreadValidate)
        {
            ((LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable)this).UpdateBegin();
            try
            {
                // Settings are loaded and validated before any container reads them.
                ReportPage.ScatterSettings.Load(aSettings);
                SettingsValidate(ReportPage.ScatterSettings, aThreadValidate);
                InitParams = ReportPage.ScatterSettings.InitParams;
                // Containers are cleared before they are refilled, so a repeated load does not
                // duplicate items.
                evi.DragableControlsClear(false);
                evh.DragableControlsClear(false);
                evq.OdcPages.DragableControlsClear(false);
                foreach (LorsaZo.Business.Settings.ItemSettings itemSettings in ReportPage.ScatterSettings.Items)
                {
                    if (itemSettings.IsSet)
                    {
                        SetDragableControlAdd(itemSettings, evi);
                    }
                    else
                    {
                        // Row items go through DimensionsDragableControlAdd. Details, pages and
                        // colour use DimensionItemAdd with their own option flags.
                        DimensionsDragableControlAdd(itemSettings, evi);
                    }
                }
                foreach (LorsaZo.Business.Settings.ItemSettings itemSettings in ReportPage.ScatterSettings.Details)
                {
                    if (itemSettings.IsSet)
                    {
                        SetDragableControlAdd(itemSettings, evh, true);
                    }
                    else
                    {
                        DimensionItemAdd(itemSettings, evh, true, true);
                    }
                }
                if (ReportPage.ScatterSettings.PagesItem != null)
                {
                    if (ReportPage.ScatterSettings.PagesItem.IsSet)
                    {
                        SetDragableControlAdd(ReportPage.ScatterSettings.PagesItem, evq.OdcPages, true);
                    }
                    else
                    {
                        DimensionItemAdd(ReportPage.ScatterSettings.PagesItem, evq.OdcPages, true, false);
                    }
                }
                Actions.Selected(ACTION_SCATTER_EMPTY_PAGES_HIDE, ReportPage.ScatterSettings.EmptyPagesHide);
                evp.OdcColor.DragableControlsClear(false);
                evp.OdcSize.DragableControlsClear(false);
                evr.OdcMeasureX.DragableControlsClear(false);
                evr.OdcMeasureY.DragableControlsClear(false);
                // Colour may hold a measure or a dimension, while size and X take only measures.
                if (ReportPage.ScatterSettings.ColorItem != null)
                {
                    if (ReportPage.ScatterSettings.ColorItem.IsMeasure)
                    {
                        MeasureItemAdd(ReportPage.ScatterSettings.ColorItem, evp.OdcColor);
                    }
                    else
                    {
                        DimensionItemAdd(ReportPage.ScatterSettings.ColorItem, evp.OdcColor, false, false);
                    }
                }
                MeasureItemAdd(ReportPage.ScatterSettings.SizeItem, evp.OdcSize);
                MeasureItemAdd(ReportPage.ScatterSettings.XItem, evr.OdcMeasureX);
                if (ReportPage.ScatterSettings.YItem != null)
                {
                    // Y uses the vertical measure control, unlike X.
                    MeasuresDragableControlVertical measuresDragableControlVertical = new MeasuresDragableControlVertical(OlapMetadataObjectGet(ReportPage.ScatterSettings.YItem), Configuration.XmlDocument.DocumentElement);
                    measuresDragableControlVertical.CanClose = (measuresDragableControlVertical.CanDrag = CanChangeStructure);
                    evr.OdcMeasureY.DragableControlAdd(measuresDragableControlVertical, false);
                }
                evp.Gradient = ReportPage.ScatterSettings.Gradient;
                // The last argument is true only when no size measure is set.
                evp.MinMaxValuesSet(ReportPage.ScatterSettings.MinSize, ReportPage.ScatterSettings.MaxSize, ReportPage.ScatterSettings.SingleSize, ReportPage.ScatterSettings.SizeItem == null);
                // The colour/size panel and the measure panel share one rule list.
                evp.FormatRules = (evr.MeasuresFormatRules = ReportPage.ScatterSettings.ScatterMeasuresFormatRules);
                Selection = ReportPage.ScatterSettings.Selection;
                // The Items action is toggled only when structure changes are denied and advanced
                // navigation is allowed. It is then shown only if row items exist; otherwise its
                // visibility is left as it was.
                if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange && (MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation)
                {
                    Actions.Visible("Items", ReportPage.ScatterSettings.Items.Count > 0);
                }
                evz();
                exn();
                PanelsVisibleUpdate();
            }
            finally
            {
                ((LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable)this).UpdateCancel();
            }
            // This is raised after update mode ends, and only when the load did not throw.
            EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationSaved);
        }
        public override string SettingsSave()
        {
            return SettingsSave(new LorsaZo.Business.Settings.ScatterReportPageSettings());
        }
        protected override ReportPageSettingsValidatorBase SettingsValidatorGet(LorsaZo.Business.Settings.ReportPageSettingsBase aSettings)
        {

            LorsaZo.Business.Settings.ScatterReportPageSettings settings = (LorsaZo.Business.Settings.ScatterReportPageSettings)aSettings;
            DesignerDimensionCollection dimensionCollection = Dimensions;
            DesignerMeasureCollection measureCollection = Measures;
            DesignerCalculatedMemberCollection calcMemberCollection = CalculatedMembers;
            DesignerOlapSetCollection setCollection = Sets;
            
            // The validator checks the settings against the page's current dimensions, measures,
            // sets, calculated members and properties.
            return new global::ScatterPageSettingsValidator(settings, dimensionCollection, measureCollection, setCollection, calcMemberCollection, Properties, CalculatedMembersValidate);
        }
    }
}
