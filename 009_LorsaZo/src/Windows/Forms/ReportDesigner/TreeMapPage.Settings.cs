/*
 * Moves tree map page settings between a TreeMapReportPageSettings object and the designer's
 * drag-and-drop containers. SettingsGet reads the hierarchy, level and measure containers, group
 * count, gradient, format rules and the hide-empty-items action into the settings object.
 * SettingsLoad parses a settings string into ReportPage.TreeMapSettings and validates it. It then
 * clears each container and rebuilds its controls from the settings, all inside an update bracket.
 * SettingsValidatorGet builds the validator from the page's metadata collections, and GetLastLevel
 * finds the deepest level of a hierarchy.
 */
using System;
using System.Windows.Forms;
using LorsaZo.Windows.Forms.ReportDesigner.HelpDialog;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using System.Xml;
using LorsaZo.Business.Settings;
using LorsaZo.Windows.Forms.Validation;
using FormsFramework.Windows.Forms;
using LorsaZo.Olap.Designer;
using OlapFramework.Olap.Metadata;
using FormsFramework.Common.Actions;
using LorsaZo.Windows.Forms.TreeMap;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap;
using FrameworkBase.Collections;
using OlapFramework.Data;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class TreeMapPage : ReportPageBase, IDesignerPage, IUpdatable, IActionListener
    {
        private void TreeMapMeasureDragableControlAdd(string aName, OlapDragableContainer aContainer)
        {
            // A null name, as saved when no color or size measure was chosen, adds nothing.
            if (aName == null)
                return;

            object lMeasure;
            Measures.Find(aName, out lMeasure);
            aContainer.DragableControlAdd(MeasuresDragableControlCreate((OlapMetadataObjectBase)lMeasure), false);
        }

        /// <summary>
        /// Adds a level control for a non-set item; if the item resolves to no metadata object,
        /// nothing is added.
        /// </summary>
        private void TreeMapLevelDragableControlAdd(ItemSettings aItem, OlapDragableContainer aContainer)
        {
            OlapMetadataObjectBase lObject = OlapMetadataObjectSink(OlapMetadataObjectGet(aItem));
            if (lObject == null)
                return;

            // The fourth argument is true only when the target is the tree map levels container.
            RowsColumnsDragableControl lControl = new RowsColumnsDragableControl(lObject,
                Configuration.XmlDocument.DocumentElement,
                CalculatedMembers,
                object.Equals(aContainer, tmuc_TreeMapData.OdcLevels),
                Measures,
                Dimensions,
                Properties,
                true
                );
            // ImportNode makes a deep copy owned by the configuration document, so the saved XML
            // can be attached to the control.
            lControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(aItem.XmlConfiguration, true);
            // Closing, dragging and slice use are all allowed or denied together by
            // CanChangeStructure.
            lControl.CanClose = lControl.CanDrag = lControl.CanUseSlice = CanChangeStructure;
            aContainer.DragableControlAdd(lControl, false);
        }

        /// <summary>
        /// aSettings must be a TreeMapReportPageSettings, or the cast throws; it is filled in and
        /// returned as the same object.
        /// </summary>
        protected override ReportPageSettingsBase SettingsGet(object aSettings)
        {
            TreeMapReportPageSettings lResult = (TreeMapReportPageSettings)aSettings;
            lResult.InitParams = InitParams;
            lResult.Items = ItemsSettingsGet(olapDragableContainerHierarchy.ItemControls);
            lResult.TreeMapLevels = ItemsSettingsGet(tmuc_TreeMapData.OdcLevels.ItemControls);
            lResult.TreeMapGroupCount = tmuc_TreeMapData.GroupCount;
            // With no measure in the size or color container the saved name is null, which loading
            // then skips.
            lResult.TreeMapMeasureSize = tmpuc_TreeMapParameters.MeasureSize != null ? tmpuc_TreeMapParameters.MeasureSize.Memeber : null;
            lResult.TreeMapMeasureColor = tmpuc_TreeMapParameters.MeasureColor != null ? tmpuc_TreeMapParameters.MeasureColor.Memeber : null;
            lResult.TreeMapTextMeasures = tmpuc_TreeMapParameters.TextMeasures;
            lResult.TreeMapGradient = tmpuc_TreeMapParameters.Gradient;
            lResult.TreeMapMeasuresFormatRules = olapTreeMap.MeasuresFormatRules;
            lResult.EmptyItemsHide = Actions[ACTION_TREEMAP_EMPTY_ITEMS_HIDE].Selected;

            return lResult;
        }

        /// <summary>
        /// Saves into a fresh settings object, so nothing from earlier saves is carried over.
        /// </summary>
        public override ReportPageSettingsBase SettingsGet()
        {
            return SettingsGet(new TreeMapReportPageSettings());
        }

        public override void SettingsLoad(string aSettings, bool aThreadValidate)
        {
            ((IUpdatable)this).UpdateBegin();
            // UpdateCancel in the finally block ends update mode even when loading or validation
            // throws; the event after the block is then not raised.
            try
            {
                ReportPage.TreeMapSettings.Load(aSettings);
                // Validation runs before any container is cleared, so a validation exception
                // leaves the current controls unchanged.
                SettingsValidate(ReportPage.TreeMapSettings, aThreadValidate);
                InitParams = ReportPage.TreeMapSettings.InitParams;

                // Containers are cleared before refilling so that loaded items are not added on
                // top of existing ones.
                olapDragableContainerHierarchy.DragableControlsClear(false);
                tmuc_TreeMapData.OdcLevels.DragableControlsClear(false);

                foreach (ItemSettings lItem in ReportPage.TreeMapSettings.Items)
                {
                    // Set items get a set control; all other items are added as dimension
                    // controls.
                    if (lItem.IsSet)
                        SetDragableControlAdd(lItem, olapDragableContainerHierarchy);
                    else
                        DimensionsDragableControlAdd(lItem, olapDragableContainerHierarchy);
                }
                foreach (ItemSettings lItem in ReportPage.TreeMapSettings.TreeMapLevels)
                {
                    // Levels use the set overload with an extra true argument, or the level helper
                    // for non-set items.
                    if (lItem.IsSet)
                        SetDragableControlAdd(lItem, tmuc_TreeMapData.OdcLevels, true);
                    else
                        TreeMapLevelDragableControlAdd(lItem, tmuc_TreeMapData.OdcLevels);
                }

                tmuc_TreeMapData.StateUpdate();
                tmuc_TreeMapData.GroupCount = ReportPage.TreeMapSettings.TreeMapGroupCount;

                Actions.Selected(ACTION_TREEMAP_EMPTY_ITEMS_HIDE, ReportPage.TreeMapSettings.EmptyItemsHide);

                // The three measure containers are cleared before being refilled from the saved
                // measure names.
                tmpuc_TreeMapParameters.OdcColor.DragableControlsClear(false);
                tmpuc_TreeMapParameters.OdcSize.DragableControlsClear(false);
                tmpuc_TreeMapParameters.OdcText.DragableControlsClear(false);

                TreeMapMeasureDragableControlAdd(ReportPage.TreeMapSettings.TreeMapMeasureColor, tmpuc_TreeMapParameters.OdcColor);
                TreeMapMeasureDragableControlAdd(ReportPage.TreeMapSettings.TreeMapMeasureSize, tmpuc_TreeMapParameters.OdcSize);
                // Each saved text measure name gets its own control in the text container.
                foreach (string lName in ReportPage.TreeMapSettings.TreeMapTextMeasures)
                {
                    TreeMapMeasureDragableControlAdd(lName, tmpuc_TreeMapParameters.OdcText);
                }
                tmpuc_TreeMapParameters.Gradient = ReportPage.TreeMapSettings.TreeMapGradient;
                
                // The parameters control and the tree map both receive the loaded format rules.
                tmpuc_TreeMapParameters.FormatRules = olapTreeMap.MeasuresFormatRules = ReportPage.TreeMapSettings.TreeMapMeasuresFormatRules;
                tmpuc_TreeMapParameters.StateUpdate();
                // Highlight is enabled only when a color measure control was added.
                Actions.Enable("Highlight", tmpuc_TreeMapParameters.OdcColor.ItemControls.Count > 0);

                // Items visibility is touched only when structure change is not allowed but
                // advanced navigation is; then the action is shown only if the settings hold at
                // least one item.
                if ((MideLia.AllowedActions & (DesignerAction.daStructureChange)) != DesignerAction.daStructureChange && (MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation)
                    Actions.Visible("Items", ReportPage.TreeMapSettings.Items.Count > 0);

                PanelsVisibleUpdate();
            }
            finally
            {
                ((IUpdatable)this).UpdateCancel();
            }
            EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationSaved);
        }

        public override string SettingsSave()
        {
            return SettingsSave(new TreeMapReportPageSettings());
        }

        protected override ReportPageSettingsValidatorBase SettingsValidatorGet(ReportPageSettingsBase aSettings)
        {
            TreeMapReportPageSettings lSettings = (TreeMapReportPageSettings)aSettings;
            DesignerDimensionCollection lDimensions = Dimensions;
            

            return new TreeMapReportPageSettingsValidator(lSettings,
                lDimensions,
                Measures,
                Sets,
                CalculatedMembers,
                Properties,
                CalculatedMembersValidate
                );
        }

        /// <summary>
        /// The dimension name is the part before the first '.', e.g. "[Time].[Calendar]" gives
        /// "[Time]". The hierarchy is then looked up by the full unique name, and the ID of its
        /// level with the highest LevelNumber is returned. Equal numbers keep the first level seen,
        /// and a hierarchy without levels yields an empty string.
        /// </summary>
        private string GetLastLevel(object queryDesigner, string uniqueName)
        {
            string result = string.Empty;
            int level = int.MinValue;
            
            int index = uniqueName.IndexOf('.');
            string dimensionName = index >= 0 ? uniqueName.Substring(0, index) : uniqueName;

            foreach (OlapLevelObjectBase levelObject in Dimensions[dimensionName].Children[uniqueName].Children.Values)
            {
                if (levelObject.LevelNumber > level)
                {
                    result = levelObject.ID;
                    level = levelObject.LevelNumber;
                }
            }

            return result;
        }
    }
}
