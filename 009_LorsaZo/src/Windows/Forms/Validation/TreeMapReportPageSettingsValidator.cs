/*
 * Checks a tree map report page's settings against the dimensions, measures, sets and calculated
 * members now available. Entries that no longer resolve are deleted from the settings, and each
 * deletion is recorded in ValidationResults. _validateReportSettings runs the passes in a fixed
 * order: init parameters, tree map levels, slice items, the size, color and text measures, then
 * the measure format rules. The level pass also keeps TreeMapGroupCount in line with the shortened
 * level list. Every pass edits the settings object held by the validator in place.
 */
using System;
using System.Collections.Generic;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;

namespace LorsaZo.Windows.Forms.Validation
{
    internal sealed class TreeMapReportPageSettingsValidator : ReportPageSettingsValidatorBase
    {
        /// <summary>
        /// Settings object that _validateReportSettings edits in place.
        /// </summary>
        private readonly TreeMapReportPageSettings m_TreeMapPageSettings;

        public TreeMapReportPageSettingsValidator(TreeMapReportPageSettings aTreeMapPageSettings, DesignerDimensionCollection aDimensions, DesignerMeasureCollection aMeasures, DesignerSetCollection aSets, SelectorCalculatedMemberCollection aCalculatedMembers, DesignerPropertyCollection aProperties, bool aIsPublished)
            : base(aDimensions, aMeasures, aSets, aCalculatedMembers, aProperties, aIsPublished)
        {
            m_TreeMapPageSettings = aTreeMapPageSettings;
        }

        private void SliceLevelsValidate(TreeMapReportPageSettings aTreeMapPageSettings)
        {
            // i advances only when the current level is kept. After RemoveAt the next level slides
            // into position i and is examined without incrementing.
            for (int i = 0; i < aTreeMapPageSettings.TreeMapLevels.Count; )
            {
                List<ItemSettings> xAxis = aTreeMapPageSettings.TreeMapLevels;
                ItemSettings xItemSettings = xAxis[i];

                if (xItemSettings.IsSet)
                {
                    // A set level is dropped when its ID is no longer a known set, or when the
                    // set's hierarchy now differs from the one recorded.
                    if (!Sets.Contains(xItemSettings.ID))
                    {
                        ValidationResults.Add(xItemSettings.ID, ValidationObject.voSet, ValidationAction.vaDeleted, ValidationLocation.vlLevels);
                        aTreeMapPageSettings.TreeMapLevels.RemoveAt(i);
                        // When the removed position is below TreeMapGroupCount, the count drops by
                        // one to cover the same surviving levels. Example: four levels, count 2;
                        // removing level 1 gives count 1, removing level 3 keeps 2.
                        if (aTreeMapPageSettings.TreeMapGroupCount > i)
                        {
                            --aTreeMapPageSettings.TreeMapGroupCount;
                        }
                        continue;
                    }
                    else if (xItemSettings.Hierarchy != ((OlapFramework.Olap.Metadata.OlapSetObjectBase)Sets[xItemSettings.ID]).Hierarchy)
                    {
                        // The recorded hierarchy is appended in parentheses, which separates this
                        // entry from the missing-set case.
                        ValidationResults.Add(xItemSettings.ID + " (" + xItemSettings.Hierarchy + ")", ValidationObject.voSet, ValidationAction.vaDeleted, ValidationLocation.vlLevels);
                        aTreeMapPageSettings.TreeMapLevels.RemoveAt(i);
                        if (aTreeMapPageSettings.TreeMapGroupCount > i)
                        {
                            --aTreeMapPageSettings.TreeMapGroupCount;
                        }
                        continue;
                    }
                    else
                    {
                        ++i;
                    }
                }
                else if (!Dimensions.Contains(xItemSettings.Dimension))
                {
                    // Non-set levels are checked from the outside in: dimension, then hierarchy,
                    // then level ID together with LevelsValidate. The deletion is reported under
                    // the first part that fails.
                    ValidationResults.Add(xItemSettings.Dimension, ValidationObject.voDimension, ValidationAction.vaDeleted, ValidationLocation.vlLevels);
                    aTreeMapPageSettings.TreeMapLevels.RemoveAt(i);
                    if (aTreeMapPageSettings.TreeMapGroupCount > i)
                    {
                        --aTreeMapPageSettings.TreeMapGroupCount;
                    }
                }
                else if (!Dimensions[xItemSettings.Dimension].Children.Contains(xItemSettings.Hierarchy))
                {
                    ValidationResults.Add(xItemSettings.Hierarchy, ValidationObject.voHierarchy, ValidationAction.vaDeleted, ValidationLocation.vlLevels);
                    aTreeMapPageSettings.TreeMapLevels.RemoveAt(i);
                    if (aTreeMapPageSettings.TreeMapGroupCount > i)
                    {
                        --aTreeMapPageSettings.TreeMapGroupCount;
                    }
                }
                else if (!Dimensions[xItemSettings.Dimension].Children[xItemSettings.Hierarchy].Children.Contains(xItemSettings.ID) || !LevelsValidate(xItemSettings.XmlConfiguration, xItemSettings.Dimension, xItemSettings.Hierarchy))
                {
                    ValidationResults.Add(xItemSettings.ID, ValidationObject.voLevel, ValidationAction.vaDeleted, ValidationLocation.vlLevels);
                    aTreeMapPageSettings.TreeMapLevels.RemoveAt(i);
                    if (aTreeMapPageSettings.TreeMapGroupCount > i)
                    {
                        --aTreeMapPageSettings.TreeMapGroupCount;
                    }
                }
                else if(!CalculatedMembersValidate(xItemSettings.XmlConfiguration, ValidationLocation.vlLevels))
                {
                    // Unlike the other branches, this one adds no ValidationResults entry of its
                    // own.
                    aTreeMapPageSettings.TreeMapLevels.RemoveAt(i);
                    if(aTreeMapPageSettings.TreeMapGroupCount > i)
                    {
                        --aTreeMapPageSettings.TreeMapGroupCount;
                    }               
                }
                else
                {
                    ++i;
                }
            }
        }

        private void TreeMapMeasureValidate(TreeMapReportPageSettings aTreeMapPageSettings)
        {
            // A null size or color measure means unset and is left alone; a missing one is
            // reported and cleared to null.
            if (aTreeMapPageSettings.TreeMapMeasureSize != null && !Measures.Contains(aTreeMapPageSettings.TreeMapMeasureSize))
            {
                ValidationResults.Add(aTreeMapPageSettings.TreeMapMeasureSize, ValidationObject.voMeasure, ValidationAction.vaDeleted, ValidationLocation.vlMeasures);
                aTreeMapPageSettings.TreeMapMeasureSize = null;
            }

            if (aTreeMapPageSettings.TreeMapMeasureColor != null && !Measures.Contains(aTreeMapPageSettings.TreeMapMeasureColor))
            {
                ValidationResults.Add(aTreeMapPageSettings.TreeMapMeasureColor, ValidationObject.voMeasure, ValidationAction.vaDeleted, ValidationLocation.vlMeasures);
                aTreeMapPageSettings.TreeMapMeasureColor = null;
            }

            // Same in-place removal pattern as the level loop: i moves only past measures that
            // still exist.
            for (int i = 0; i < aTreeMapPageSettings.TreeMapTextMeasures.Count; )
            {
                var measureName = aTreeMapPageSettings.TreeMapTextMeasures[i];
                if (!Measures.Contains(measureName))
                {
                    ValidationResults.Add(measureName, ValidationObject.voMeasure, ValidationAction.vaDeleted, ValidationLocation.vlMeasures);
                    aTreeMapPageSettings.TreeMapTextMeasures.RemoveAt(i);
                    continue;
                }
                else
                {
                    ++i;
                }
            }            
        }

        private void FormatRulesValidate(List<FormatRuleClass> treeMapMeasuresFormatRules)
        {
            for (int i = 0; i < treeMapMeasuresFormatRules.Count; )
            {
                FormatRuleClass formatRule = treeMapMeasuresFormatRules[i];
                // Rules with an empty ItemID are kept without a Measures check.
                if (formatRule.ItemID != string.Empty && !Measures.Contains(formatRule.ItemID))
                {
                    ValidationResults.Add(formatRule.ItemID, ValidationObject.voFormatRule, ValidationAction.vaDeleted, ValidationLocation.vlFormat);
                    treeMapMeasuresFormatRules.RemoveAt(i);
                }
                else
                {
                    ++i;
                }

            }
        }
        internal override void _validateReportSettings()
        {
            // Each pass sees the removals made by the earlier ones, because they all share
            // m_TreeMapPageSettings. InitParamsValidate, SliceValidate, LevelsValidate and
            // CalculatedMembersValidate are inherited.
            InitParamsValidate(m_TreeMapPageSettings.InitParams);
            SliceLevelsValidate(m_TreeMapPageSettings);
            SliceValidate(m_TreeMapPageSettings.Items);
            TreeMapMeasureValidate(m_TreeMapPageSettings);
            FormatRulesValidate(m_TreeMapPageSettings.TreeMapMeasuresFormatRules.Rules);
        }
    }
}
