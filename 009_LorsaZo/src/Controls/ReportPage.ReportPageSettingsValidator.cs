/*
 * Checks a scatter report page's settings against the dimensions, measures, sets and calculated
 * members given to the base class, and repairs the settings in place by dropping or resetting
 * whatever no longer resolves. Each dropped set, dimension, hierarchy, level, measure or format
 * rule is recorded in ValidationResults with its object kind and location. _validateReportSettings
 * fixes the order: init parameters, page item, detail items, slice items, chart measures, format
 * rules and finally the selection.
 */
using System;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Res;
using LorsaZo.Windows.Forms.Validation;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using FrameworkBase.Collections;
using System.Collections.Generic;
using LorsaZo.Olap.Selector;
using OlapFormsFramework.Windows.Forms;

namespace LorsaZo.Controls
{
    #region scatter

    /// <summary>
    /// Validator for scatter pages: the base class receives the metadata collections and the
    /// runtime flag, and this class keeps only the settings it edits.
    /// </summary>
    internal sealed class myScatterReportPageSettingsValidator : ReportPageSettingsValidatorBase
    {
        /// <summary>
        /// Settings read and changed by every validation step below.
        /// </summary>
        private ScatterReportPageSettings _settings;

        #region constructors

        public myScatterReportPageSettingsValidator(ScatterReportPageSettings settings, DesignerDimensionCollection dimensions, DesignerMeasureCollection measures, DesignerSetCollection sets, SelectorCalculatedMemberCollection calcMembers, DesignerPropertyCollection properties,bool runtimePage)
            : base(dimensions, measures, sets, calcMembers, properties, runtimePage) 
        {
            _settings = settings;
        }

        #endregion constructors

        #region overrides

        internal override void _validateReportSettings()
        {
            InitParamsValidate(_settings.InitParams);

            // An invalid page item is dropped and the page selection falls back to the scatter
            // defaults.
            if (_settings.PagesItem != null && !ValidateItem(_settings.PagesItem, ValidationLocation.vlPages))
            {
                _settings.PagesItem = null;
                _settings.Selection.SelectedPageID = ScatterReportPageSettings.SCATTER_PAGEID_DEFAULT;

                // Start page IDs are overwritten one by one, so the list keeps its length and only
                // its values change.
                for (int i = 0; i < _settings.Selection.SelectionStartPageIDs.Count; i++)
                {
                    _settings.Selection.SelectionStartPageIDs[i] = ScatterReportPageSettings.SCATTER_ITEM_SELECTIONSTARTPAGEID_DEFAULT;
                }
            }

            // Details are pruned by validateVisualItems here, while Items go to the base slice
            // check.
            validateVisualItems(_settings.Details);
            SliceValidate(_settings.Items);

            _validateChartProperties(_settings);
            _validateFormatRules(_settings.ScatterMeasuresFormatRules.Rules);
            // Runs last, so it may clear the SelectionStartPageIDs that the page-item step above
            // reset to defaults.
            _validateSelection(_settings.Selection);
        }

        #endregion overrides

        #region private methods

        /// <summary>
        /// Removes in place each detail item that ValidateItem rejects; the entry for it is
        /// recorded there.
        /// </summary>
        private void validateVisualItems(List<ItemSettings> items)
        {
            // The index moves only when an item is kept, because RemoveAt shifts the next item
            // into slot i; for [a, bad, c] the loop checks a, removes bad, then checks c at index
            // 1.
            for (int i = 0; i < items.Count; )
            {
                if (!ValidateItem(items[i], ValidationLocation.vlDetails))
                {
                    items.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Drops format rules bound to a measure that is no longer in Measures; a rule with an
        /// empty ItemID is kept as it is.
        /// </summary>
        private void _validateFormatRules(List<FormatRuleClass> rules)
        {
            // Same in-place pattern as validateVisualItems: fr advances only when the rule stays.
            for (int fr = 0; fr < rules.Count;)
            {
                FormatRuleClass fRule = rules[fr];
                if (fRule.ItemID != string.Empty && !Measures.Contains(fRule.ItemID))
                {
                    ValidationResults.Add(fRule.ItemID, ValidationObject.voFormatRule, ValidationAction.vaDeleted,
                        ValidationLocation.vlFormat);
                    rules.RemoveAt(fr);
                }
                else
                {
                    fr++;
                }
            }
        }

        //Unspecified items will not be displayed in chart
        private bool ValidateItem(ItemSettings item, ValidationLocation location)
        {
            // Returns false at the first failed check and records one entry for it: a set must
            // exist and still belong to the item's hierarchy; otherwise the dimension, the
            // hierarchy and the level named by item.ID must exist in turn, and the stored levels
            // and calculated members must pass the base checks.
            if (item.IsSet)
            {
                if (!Sets.Contains(item.ID))
                {
                    ValidationResults.Add(item.ID, ValidationObject.voSet, ValidationAction.vaDeleted, location);
                    return false;
                }
                // The set's current hierarchy is compared with the one saved on the item, and the
                // entry text then carries both as "ID (hierarchy)".
                if (item.Hierarchy != ((OlapSetObjectBase)Sets[item.ID]).Hierarchy)
                {
                    ValidationResults.Add(item.ID + " (" + item.Hierarchy + ")", ValidationObject.voSet, ValidationAction.vaDeleted, location);
                    return false;
                }
            }
            else
            {
                //dimension and hierarchy are always validated, item (or selected set) is not
                if (!Dimensions.Contains(item.Dimension))
                {
                    ValidationResults.Add(item.Dimension, ValidationObject.voDimension, ValidationAction.vaDeleted, location);
                    return false;
                }
                // Each indexer lookup runs only after the Contains check before it has passed, so
                // only known names reach it.
                if (!Dimensions[item.Dimension].Children.Contains(item.Hierarchy))
                {
                    ValidationResults.Add(item.Hierarchy, ValidationObject.voHierarchy, ValidationAction.vaDeleted, location);
                    return false;
                }
                if (!Dimensions[item.Dimension].Children[item.Hierarchy].Children.Contains(item.ID) ||
                    !LevelsValidate(item.XmlConfiguration, item.Dimension, item.Hierarchy))
                {
                    ValidationResults.Add(item.ID, ValidationObject.voLevel, ValidationAction.vaDeleted, location);
                    return false;
                }
                // No entry is added in this method when this check fails; false is simply
                // returned.
                if(!CalculatedMembersValidate(item.XmlConfiguration, location))
                {
                    return false;
                }
            }
            return true;
        }

        private void _validateSelection(OlapScatterSelection selection)
        {
            // notExistingLevels counts the details that LevelValidate accepts, and that count
            // sizes the new array.
            int notExistingLevels = 0, j = 0;

            for (int i = 0; i < selection.Details.Length; i++)
            {
                if (LevelValidate(selection.Details[i]))
                {
                    notExistingLevels++;
                }
            }

            // Nothing changes when every detail passes, including an empty array (0 equals 0), and
            // the group level is then not checked either; with three details and one rejected, the
            // count is 2 and a two-element array replaces the old one.
            if (notExistingLevels != selection.Details.Length)
            {
                string[] newDetails = new string[notExistingLevels];

                for (int i = 0; i < selection.Details.Length; i++)
                {
                    if (LevelValidate(selection.Details[i]))
                    {
                        newDetails[j++] = selection.Details[i];
                    }
                }

                selection.Details = newDetails;
                // Selected items, hint shifts and start page IDs are cleared outright rather than
                // mapped onto the shorter detail list.
                selection.SelectedItems.Clear();
                selection.HintsLocationShift.Clear();
                selection.SelectionStartPageIDs.Clear();

                // The group level and its selected groups are cleared only inside this branch.
                if (!LevelValidate(selection.GroupSelectionLevelID))
                {
                    selection.GroupSelectionLevelID = string.Empty;
                    selection.SelectedGroups.Clear();
                }
            }
        }

        /// <summary>
        /// X, Y and size items must be measures; the color item may be a measure, a set or a level,
        /// and each failing item is recorded and set to null.
        /// </summary>
        private void _validateChartProperties(ScatterReportPageSettings settings)
        {
            #region scatter measures

            if (settings.XItem != null && !Measures.Contains(settings.XItem.ID))
            {
                ValidationResults.Add(settings.XItem.ID, ValidationObject.voMeasure, ValidationAction.vaDeleted, ValidationLocation.vlMeasures);
                settings.XItem = null;
            }

            if (settings.YItem != null && !Measures.Contains(settings.YItem.ID))
            {
                ValidationResults.Add(settings.YItem.ID, ValidationObject.voMeasure, ValidationAction.vaDeleted, ValidationLocation.vlMeasures);
                settings.YItem = null;
            }

            if (settings.ColorItem != null)
            {
                if (settings.ColorItem.IsMeasure)
                {
                    if (!Measures.Contains(settings.ColorItem.ID))
                    {
                        ValidationResults.Add(settings.ColorItem.ID, ValidationObject.voMeasure, ValidationAction.vaDeleted, ValidationLocation.vlMeasures);
                        settings.ColorItem = null;
                    }
                }
                else if (settings.ColorItem.IsSet)
                {
                    // A set color item is checked only for existence; its hierarchy is not
                    // compared as ValidateItem does.
                    if (!Sets.Contains(settings.ColorItem.ID))
                    {
                        ValidationResults.Add(settings.ColorItem.ID, ValidationObject.voSet, ValidationAction.vaDeleted, ValidationLocation.vlDetails);
                        settings.ColorItem = null;
                    }
                }
                else if (!ValidateItem(settings.ColorItem, ValidationLocation.vlDetails))
                {
                    ValidationResults.Add(settings.ColorItem.ID, ValidationObject.voLevel, ValidationAction.vaDeleted, ValidationLocation.vlDetails);
                    settings.ColorItem = null;
                }
            }

            if (settings.SizeItem != null && !Measures.Contains(settings.SizeItem.ID))
            {
                ValidationResults.Add(settings.SizeItem.ID, ValidationObject.voMeasure, ValidationAction.vaDeleted, ValidationLocation.vlMeasures);
                settings.SizeItem = null;
            }

            #endregion scatter measures
        }

        #endregion private methods
    }

    #endregion scatter

}
