/*
 * Checks a table page's settings against the designer's current dimensions, measures and sets, and
 * edits the settings lists in place. Every entry it drops is first added to ValidationResults with
 * its object kind and location. _validateReportSettings runs the checks in a fixed order: init
 * parameters, row, column and detail items, the slice, and then highlight rules and the three
 * format rule lists.
 */
using System.Collections.Generic;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;

namespace LorsaZo.Windows.Forms.Validation
{
	/// <summary>
	/// Checks a table page against the current cube and strips, in place, whatever no longer exists:
	/// row and column items, slice, parameters, highlight and format rules of deleted measures.
	/// </summary>
	internal sealed class ReportPageSettingsValidator : ReportPageSettingsValidatorBase
	{
		#region Variables
		private readonly ReportPageSettings _Settings;
		#endregion

		#region Constructor
		public ReportPageSettingsValidator(ReportPageSettings aSettings, DesignerDimensionCollection aDimensions, DesignerMeasureCollection aMeasures, DesignerSetCollection aSets, SelectorCalculatedMemberCollection aCalculatedMembers, DesignerPropertyCollection aProperties, bool aCalculatedMembersValidate)
			: base(aDimensions, aMeasures, aSets, aCalculatedMembers, aProperties, aCalculatedMembersValidate)
		{
			_Settings = aSettings;
		}
		#endregion

		#region Overrides
		internal override void _validateReportSettings()
		{
			InitParamsValidate(_Settings.InitParams);
			// Parameters are checked as items, but their entries are tagged vlDetails rather than
			// with a location of their own.
			ItemsValidate(_Settings.Rows, ValidationLocation.vlRows);
			ItemsValidate(_Settings.Columns, ValidationLocation.vlColumns);
			ItemsValidate(_Settings.Parameters, ValidationLocation.vlDetails);
			SliceValidate(_Settings.Items);
			HighlightRulesValidate(_Settings.HighlightRules);
			FormatRulesValidate(_Settings.DataFormatRules);
			FormatRulesValidate(_Settings.RowFormatRules);
			FormatRulesValidate(_Settings.ColumnFormatRules);
		}
		#endregion

		#region Private Methods
		/// <summary>Removes the items whose set, dimension, hierarchy, level or calculated members are gone.</summary>
		private void ItemsValidate(List<ItemSettings> aItems, ValidationLocation aLocation)
		{
			if (aItems == null)
				return;
			// The index only advances when an item is kept, because RemoveAt shifts the next item
			// into slot i. For example, with items [A, B, C] where B is invalid, the checks run on
			// A, then B (removed), then C at index 1.
			for (int i = 0; i < aItems.Count; )
				if (ItemValidate(aItems[i], aLocation))
					i++;
				else
					aItems.RemoveAt(i);
		}

		private bool ItemValidate(ItemSettings aItem, ValidationLocation aLocation)
		{
			// Measure items only have their calculated members checked, and entries found there
			// are tagged vlMeasures whatever aLocation is.
			if (aItem.IsMeasure)
				return CalculatedMembersValidate(aItem.XmlConfiguration, ValidationLocation.vlMeasures);
			if (aItem.IsSet)
			{
				if (!Sets.Contains(aItem.ID))
				{
					ValidationResults.Add(aItem.ID, ValidationObject.voSet, ValidationAction.vaDeleted, aLocation);
					return false;
				}
				// A set that still exists but now belongs to a different hierarchy is also
				// reported as deleted. Its entry reads like "MySet (MyHierarchy)", which tells it
				// apart from a set that is missing.
				if (aItem.Hierarchy != ((OlapFramework.Olap.Metadata.OlapSetObjectBase)Sets[aItem.ID]).Hierarchy)
				{
					ValidationResults.Add(aItem.ID + " (" + aItem.Hierarchy + ")", ValidationObject.voSet, ValidationAction.vaDeleted, aLocation);
					return false;
				}
				return true;
			}
			if (!Dimensions.Contains(aItem.Dimension))
			{
				ValidationResults.Add(aItem.Dimension, ValidationObject.voDimension, ValidationAction.vaDeleted, aLocation);
				return false;
			}
			// The hierarchy is looked up only among the children of the item's own dimension, so a
			// hierarchy of the same name under another dimension does not count.
			if (!Dimensions[aItem.Dimension].Children.Contains(aItem.Hierarchy))
			{
				ValidationResults.Add(aItem.Hierarchy, ValidationObject.voHierarchy, ValidationAction.vaDeleted, aLocation);
				return false;
			}
			// Levels are checked before calculated members, so an item that fails the level check
			// never has its calculated members checked or reported.
			if (!LevelsValidate(aItem.XmlConfiguration, aItem.Dimension, aItem.Hierarchy, true, aLocation))
				return false;
			return CalculatedMembersValidate(aItem.XmlConfiguration, aLocation);
		}

		/// <summary>Removes the highlight rules of deleted measures.</summary>
		private void HighlightRulesValidate(List<HighlightRuleClass> aRules)
		{
			if (aRules == null)
				return;
			for (int i = 0; i < aRules.Count; )
			{
				string lMeasureID = aRules[i].MeasureID;
				// Rules with an empty or null MeasureID are kept; only rules that name a measure
				// missing from Measures are removed.
				if (!string.IsNullOrEmpty(lMeasureID) && !Measures.Contains(lMeasureID))
				{
					ValidationResults.Add(lMeasureID, ValidationObject.voHighlightRule, ValidationAction.vaDeleted, ValidationLocation.vlHighlight);
					aRules.RemoveAt(i);
				}
				else
					i++;
			}
		}

		/// <summary>Removes the format rules of deleted measures.</summary>
		private void FormatRulesValidate(FormatRulesClass aRules)
		{
			if (aRules == null)
				return;
			for (int i = 0; i < aRules.Rules.Count; )
			{
				FormatRuleClass lRule = aRules.Rules[i];
				// As with highlight rules, a format rule without an ItemID stays, and the loop
				// only moves forward when nothing is removed.
				if (!string.IsNullOrEmpty(lRule.ItemID) && !Measures.Contains(lRule.ItemID))
				{
					ValidationResults.Add(lRule.ItemID, ValidationObject.voFormatRule, ValidationAction.vaDeleted, ValidationLocation.vlFormat);
					aRules.Rules.RemoveAt(i);
				}
				else
					i++;
			}
		}
		#endregion
	}
}
