/*
 * Checks a report page's stored settings against the cube metadata given at construction
 * (dimensions, measures, sets, calculated members and properties) and corrects them in place.
 * Entries that no longer resolve are dropped, and each drop is logged in a result collection that
 * is created on first use. Validate calls the derived class's _validateReportSettings, which uses
 * the protected helpers. InitParamsValidate and SliceValidate prune lists directly, while
 * LevelsValidate and CalculatedMembersValidate inspect one hierarchy's XML and return false when
 * the caller should drop the whole entry. CalculatedIDsValidate walks a hierarchy node's
 * Selection, Filter and Sorting children, recursing into hierarchy nodes nested under measure
 * conditions and sorts, and aEntryAdd decides whether removals are logged or only signalled
 * through aChanged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using FrameworkBase;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFramework.Business.Filter;
using OlapFramework.Business.Sorting;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;

namespace LorsaZo.Windows.Forms.Validation
{
    /// <summary>
    /// Base class for report page settings validators.
    /// </summary>
    public abstract class ReportPageSettingsValidatorBase
	{
		#region Fields

		private readonly SelectorCalculatedMemberCollection FCalculatedMembers;
		/// <summary>
		/// When false, selected calculated members are not checked against CalculatedMembers, but
		/// Calculation nodes are still dropped and filters and sorts are still pruned.
		/// </summary>
		private readonly bool FCalculatedMembersValidate;
		private readonly DesignerDimensionCollection FDimensions;
		private readonly DesignerMeasureCollection FMeasures;
		private readonly DesignerPropertyCollection FProperties;
		/// <summary>
		/// Not readonly because the ValidationResults getter creates it lazily, so it stays null
		/// until something reads that property.
		/// </summary>
		private ReportPageSettingsValidationResultCollection FValidationResults;
		private readonly DesignerSetCollection FSets;

		#endregion Fields

		#region Construction and Destruction

		/// <summary>
		/// Class initialization.
		/// </summary>
		/// <param name="aDimensions">Dimensions</param>
		/// <param name="aMeasures">Measures</param>
		/// <param name="aSets">Sets</param>
		/// <param name="aCalculatedMembers">Calculated members</param>
		/// <param name="aProperties">Properties</param>
		/// <param name="aCalculatedMembersValidate">Indicates, if calculated members should be validated</param>
		protected ReportPageSettingsValidatorBase(DesignerDimensionCollection aDimensions, DesignerMeasureCollection aMeasures, DesignerSetCollection aSets, SelectorCalculatedMemberCollection aCalculatedMembers, DesignerPropertyCollection aProperties, bool aCalculatedMembersValidate)
		{
			FDimensions = aDimensions;
			FMeasures = aMeasures;
			FSets = aSets;
			FCalculatedMembers = aCalculatedMembers;
			FProperties = aProperties;
			FCalculatedMembersValidate = aCalculatedMembersValidate;
		}
	
		#endregion Construction and Destruction

		#region Methods

		/// <summary>
		/// Checks the page settings against the cube and corrects them in place; what was removed is
		/// listed in ValidationResults.
		/// </summary>
		internal void Validate()
		{
			// Nothing here clears ValidationResults, so repeated calls on one instance add to the
			// same entries.
			_validateReportSettings();
		}

		/// <summary>
		/// The checks of the page kind.
		/// </summary>
		internal abstract void _validateReportSettings();

		/// <summary>
		/// Prunes the Element children of a selection node. A selected element whose MemberType
		/// marks it as calculated and whose MemberID is not in CalculatedMembers is removed, and
		/// logged when aEntryAdd is set. A missing Selected attribute counts as selected.
		/// </summary>
		private void CalculatedIDValidate(XmlNode e, ValidationLocation aLocation, bool aEntryAdd, ref bool aChanged)
		{
			// Iterates backwards so that RemoveChild only shifts nodes already visited. For
			// example, with three children, removing index 2 leaves indices 0 and 1 where they
			// were.
			for (int LIndex = e.ChildNodes.Count - 1; LIndex >= 0; LIndex--)
			{
				XmlNode i = e.ChildNodes[LIndex];
				if (i.Name == "Element")
				{
					bool LRemoved = false;
					bool LSelected = XmlUtils.AttributeBoolGet(i, "Selected", true);
					if (LSelected && IsCalculatedMember(i))
					{
						string LMemberID = XmlUtils.AttributeStringGet(i, "MemberID", String.Empty);
						if (!CalculatedMembers.Contains(LMemberID))
						{
							aChanged = true;
							if (aEntryAdd)
								ValidationResults.Add(LMemberID, ValidationObject.voCalculatedMember, ValidationAction.vaDeleted, aLocation);
							e.RemoveChild(i);
							LRemoved = true;
						}
					}
					if (!LRemoved)
					{
						// Recursion runs before the emptiness check, so an unselected parent whose
						// only descendants were invalid calculated members is pruned in the same
						// pass.
						CalculatedIDValidate(i, aLocation, aEntryAdd, ref aChanged);
						// An unselected element left with no children is removed, while a selected
						// element is kept even when it is empty.
						if (!LSelected && !i.HasChildNodes)
							e.RemoveChild(i);
					}
				}
			}
		}

		/// <summary>
		/// Returns false when the caller should discard the whole hierarchy node. Otherwise it
		/// prunes calculated members, filter conditions and sorts in place and returns true.
		/// </summary>
		private bool CalculatedIDsValidate(XmlNode e, ValidationLocation aLocation, bool aEntryAdd, ref bool aChanged)
		{
			XmlNode LSelection = XmlUtils.ChildNodeFind(e, "Selection");
			XmlNode LCalculation = XmlUtils.ChildNodeFind(e, "Calculation");
			// A Calculation child is always removed. Its presence then makes the node invalid if
			// there is no Selection, or if the Selection is empty and the kind is tree, which is
			// also the default when SelectionKind is missing.
			if (LCalculation != null)
			{
				e.RemoveChild(LCalculation);
				if (LSelection == null)
					return false;
				if (!LSelection.HasChildNodes && ((HierarchySelectionKindEnum)(XmlUtils.AttributeEnumGet(e, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree))) == HierarchySelectionKindEnum.skTree)
					return false;
			}
			// Only a non-empty selection is pruned, and only when the constructor enabled
			// calculated-member checks.
			if (FCalculatedMembersValidate && LSelection != null && LSelection.HasChildNodes)
			{
				CalculatedIDValidate(LSelection, aLocation, aEntryAdd, ref aChanged);
				// If pruning emptied a tree selection, nothing is left to select, so the node is
				// rejected. Other selection kinds keep an empty selection.
				if (!LSelection.HasChildNodes && ((HierarchySelectionKindEnum)(XmlUtils.AttributeEnumGet(e, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree))) == HierarchySelectionKindEnum.skTree)
					return false;
			}

			// Filter holds groups of conditions. Invalid conditions are removed, then emptied
			// groups, then the Filter node itself if no group is left.
			XmlNode LFilter = XmlUtils.ChildNodeFind(e, "Filter");
			if (LFilter != null)
			{
				string LHierarchyID = XmlUtils.AttributeStringGet(e, "ID", String.Empty);
				// The list is empty when the hierarchy ID is not found, so every condition naming
				// a level is then removed.
				List<string> LLevelIDs = GetLevelIDList(LHierarchyID);
				// Only properties left after this filter chain count as valid for the property
				// conditions below. Sorting builds its candidates with the same chain.
				DesignerPropertyCollection LProperties = Properties.FilterByHierarchy(LHierarchyID).FilterByPropertyType(1, 0).FilterIDsUnique().FilterNonQuerryableProperties().PropertiesSort(false, GetLevelIDList(LHierarchyID));
				for (int LGroupIndex = LFilter.ChildNodes.Count - 1; LGroupIndex >= 0; LGroupIndex--)
				{
					XmlNode LGroup = LFilter.ChildNodes[LGroupIndex];
					for (int LConditionIndex = LGroup.ChildNodes.Count - 1; LConditionIndex >= 0; LConditionIndex--)
					{
						XmlNode LCondition = LGroup.ChildNodes[LConditionIndex];
						// A missing or empty Level attribute skips the level check, so such
						// conditions go straight to the type check.
						string LLevelID = XmlUtils.AttributeStringGet(LCondition, "Level", null);
						if (!String.IsNullOrEmpty(LLevelID) && !LLevelIDs.Contains(LLevelID))
						{
							if (aEntryAdd)
								ValidationResults.Add(LLevelID, ValidationObject.voLevel, ValidationAction.vaDeleted, aLocation);
							LGroup.RemoveChild(LCondition);
							aChanged = true;
							continue;
						}
						// A missing ConditionType is treated as a measure-value condition. Types
						// other than the two handled here are kept unchecked.
						switch ((FilterConditionType)XmlUtils.AttributeEnumGet(LCondition, "ConditionType", typeof(FilterConditionType), FilterConditionType.fctMeasureValue))
						{
							case FilterConditionType.fctMeasureValue:
							{
								string LMeasureID = XmlUtils.AttributeStringGet(LCondition, "Measure", String.Empty);
								// An empty measure ID is not looked up, so such a condition
								// survives and only its nested hierarchies are checked.
								if (LMeasureID != String.Empty && !Measures.Contains(LMeasureID))
								{
									if (aEntryAdd)
										ValidationResults.Add(LMeasureID, ValidationObject.voMeasure, ValidationAction.vaDeleted, aLocation);
									LGroup.RemoveChild(LCondition);
									aChanged = true;
									break;
								}
								// Each nested hierarchy node is checked recursively and removed
								// when it returns false. The loop runs backwards so that removals
								// do not skip siblings.
								XmlNode LHierarchies = XmlUtils.ChildNodeFind(LCondition, "Hierarchies");
								if (LHierarchies != null)
									for (int LHierarchyIndex = LHierarchies.ChildNodes.Count - 1; LHierarchyIndex >= 0; LHierarchyIndex--)
										if (!CalculatedIDsValidate(LHierarchies.ChildNodes[LHierarchyIndex], aLocation, aEntryAdd, ref aChanged))
											LHierarchies.RemoveChild(LHierarchies.ChildNodes[LHierarchyIndex]);
								break;
							}
							case FilterConditionType.fctProperty:
							{
								string LPropertyID = XmlUtils.AttributeStringGet(LCondition, "Property", String.Empty);
								// Unlike the measure case, the property ID is always looked up,
								// with no exemption for an empty ID.
								if (!LProperties.Contains(LPropertyID))
								{
									if (aEntryAdd)
										ValidationResults.Add(LPropertyID, ValidationObject.voProperty, ValidationAction.vaDeleted, aLocation);
									LGroup.RemoveChild(LCondition);
									aChanged = true;
								}
								break;
							}
						}
					}
					// Checked after every condition of the group has been visited, so a group
					// emptied by removals is dropped here.
					if (!LGroup.HasChildNodes)
						LFilter.RemoveChild(LGroup);
				}
				if (!LFilter.HasChildNodes)
					e.RemoveChild(LFilter);
			}

			// Sorts are checked like filter conditions, except that a missing Type defaults to a
			// property sort rather than a measure sort.
			XmlNode LSorting = XmlUtils.ChildNodeFind(e, "Sorting");
			if (LSorting != null)
			{
				string LHierarchyID = XmlUtils.AttributeStringGet(e, "ID", String.Empty);
				List<string> LLevelIDs = GetLevelIDList(LHierarchyID);
				DesignerPropertyCollection LProperties = Properties.FilterByHierarchy(LHierarchyID).FilterByPropertyType(1, 0).FilterIDsUnique().FilterNonQuerryableProperties().PropertiesSort(false, LLevelIDs);
				for (int LSortIndex = LSorting.ChildNodes.Count - 1; LSortIndex >= 0; LSortIndex--)
				{
					XmlNode LSort = LSorting.ChildNodes[LSortIndex];
					string LLevelID = XmlUtils.AttributeStringGet(LSort, "Level", String.Empty);
					if (!String.IsNullOrEmpty(LLevelID) && !LLevelIDs.Contains(LLevelID))
					{
						if (aEntryAdd)
							ValidationResults.Add(LLevelID, ValidationObject.voLevel, ValidationAction.vaDeleted, aLocation);
						LSorting.RemoveChild(LSort);
						aChanged = true;
						continue;
					}
					switch ((SortOrderType)XmlUtils.AttributeEnumGet(LSort, "Type", typeof(SortOrderType), SortOrderType.sotProperty))
					{
						case SortOrderType.sotProperty:
						{
							string LPropertyID = XmlUtils.AttributeStringGet(LSort, "Property", String.Empty);
							if (!LProperties.Contains(LPropertyID))
							{
								if (aEntryAdd)
									ValidationResults.Add(LPropertyID, ValidationObject.voProperty, ValidationAction.vaDeleted, aLocation);
								LSorting.RemoveChild(LSort);
								aChanged = true;
								break;
							}
							// A sort without a level accepts any property in LProperties. A sort
							// with a level also requires that the property belongs to that level.
							if (String.IsNullOrEmpty(LLevelID))
								break;
							// Contains succeeded above, so the indexer finds the entry. It is cast
							// to reach its Level list.
							DesignerPropertyObject LProperty = (DesignerPropertyObject)LProperties[LPropertyID];
							if (!LProperty.Level.Contains(LLevelID))
							{
								if (aEntryAdd)
									ValidationResults.Add(LPropertyID, ValidationObject.voProperty, ValidationAction.vaDeleted, aLocation);
								LSorting.RemoveChild(LSort);
								aChanged = true;
							}
							break;
						}
						case SortOrderType.sotMeasure:
						{
							string LMeasureID = XmlUtils.AttributeStringGet(LSort, "Measure", String.Empty);
							if (LMeasureID != String.Empty && !Measures.Contains(LMeasureID))
							{
								if (aEntryAdd)
									ValidationResults.Add(LMeasureID, ValidationObject.voMeasure, ValidationAction.vaDeleted, aLocation);
								LSorting.RemoveChild(LSort);
								aChanged = true;
								break;
							}
							XmlNode LHierarchies = XmlUtils.ChildNodeFind(LSort, "Hierarchies");
							if (LHierarchies != null)
								for (int LHierarchyIndex = LHierarchies.ChildNodes.Count - 1; LHierarchyIndex >= 0; LHierarchyIndex--)
									if (!CalculatedIDsValidate(LHierarchies.ChildNodes[LHierarchyIndex], aLocation, aEntryAdd, ref aChanged))
										LHierarchies.RemoveChild(LHierarchies.ChildNodes[LHierarchyIndex]);
							break;
						}
					}
				}
				if (!LSorting.HasChildNodes)
					e.RemoveChild(LSorting);
			}
			// Returns true even after filters or sorts were removed. Those removals surface only
			// through aChanged and ValidationResults.
			return true;				
		}

		/// <summary>
		/// Exactly three member types count as calculated. A missing MemberType defaults to
		/// Regular, so the element is treated as a regular member.
		/// </summary>
		private static bool IsCalculatedMember(XmlNode e)
		{
			OlapMemberTypeEnum LMemberType = (OlapMemberTypeEnum)XmlUtils.AttributeEnumGet(e, "MemberType", typeof(OlapMemberTypeEnum), OlapMemberTypeEnum.Regular);
			return (LMemberType == OlapMemberTypeEnum.CalculatedMemberAdminCube) || (LMemberType == OlapMemberTypeEnum.CalculatedMemberAdminReport) || (LMemberType == OlapMemberTypeEnum.CalculatedMemberUserReport);
		}

		/// <summary>
		/// Searches every dimension's hierarchies for the first one whose ID matches, breaking out
		/// of both loops once found. Returns an empty list, not null, when nothing matches.
		/// </summary>
		private List<string> GetLevelIDList(string aHierarchyID)
		{
			OlapHierarchyObjectBase LOlapHierarchy = null;
			foreach (OlapDimensionObjectBase LDimension in Dimensions.Values)
			{
				foreach (OlapHierarchyObjectBase LHierarchy in LDimension.Children.Values)
					if (LHierarchy.ID == aHierarchyID)
					{
						LOlapHierarchy = LHierarchy;
						break;
					}
				if (LOlapHierarchy != null)
					break;
			}
			List<string> Result = new List<string>();
			if (LOlapHierarchy != null)
				foreach (OlapLevelObjectBase LLevel in LOlapHierarchy.Children.Values)
					Result.Add(LLevel.ID);
			return Result;
		}

		/// <summary>
		/// Checks depth-first. At each node only the first child's LevelID is looked up, but every
		/// child is recursed into. For example, with Selection &gt; A(L1) &gt; A1(L2) and a sibling
		/// B(L1), the checks are L1 on A, then L2 on A1, and B is only recursed into. Stops at the
		/// first unknown level and returns false, after logging when aEntryAdd is set.
		/// </summary>
		private bool HierarchyLevelsValidate(XmlNode e, OlapMetadataCollectionBase aLevels, bool aEntryAdd, ValidationLocation aLocation)
		{
			if (e.ChildNodes.Count > 0)
			{
				bool LFirstLevel = true;
				foreach (XmlNode LNode in e.ChildNodes)
				{
					if (LFirstLevel)
					{
						// Expects every first child to carry a LevelID attribute.
						string LLevelID = LNode.Attributes["LevelID"].Value;
						if (!aLevels.Contains(LLevelID))
						{
							if (aEntryAdd)
								ValidationResults.Add(LLevelID, ValidationObject.voLevel, ValidationAction.vaDeleted, aLocation);
							return false;
						}
						LFirstLevel = false;
					}
					if (!HierarchyLevelsValidate(LNode, aLevels, aEntryAdd, aLocation))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks if calculated members of set in configuration are valid.
		/// </summary>
		/// <param name="aNode">Configuration</param>
		/// <param name="aLocation">Validation location</param>
		/// <returns>Is valid</returns>
		protected bool CalculatedMembersValidate(XmlNode aNode, ValidationLocation aLocation)
		{
			// Changed is discarded. Removals are logged because aEntryAdd is true, and only the
			// returned validity matters to the caller.
			bool Changed = false;
			return CalculatedIDsValidate(aNode, aLocation, true, ref Changed);
		}

		/// <summary>
		/// Checks and eventually corrects calculated members of set in configuration.
		/// </summary>
		/// <param name="aNode">Configuration</param>
		/// <param name="aChanged">Indicates, if configuration was corrected</param>
		/// <returns>Is valid</returns>
		protected bool CalculatedMembersValidate(XmlNode aNode, ref bool aChanged)
		{
			// Nothing is logged, so the location is irrelevant. The caller learns of corrections
			// only through aChanged.
			return CalculatedIDsValidate(aNode, ValidationLocation.vlUnknown, false, ref aChanged);
		}

		/// <summary>
		/// Checks and eventually corrects init params.
		/// </summary>
		/// <param name="aInitParams">Init params</param>
		protected void InitParamsValidate(List<string> aInitParams)
		{
			// Each entry names a hierarchy whose dimension is the text before its first period.
			// For example, "Time.Calendar" checks dimension "Time" and then hierarchy
			// "Time.Calendar". With no period, or a period at index 0, the whole entry is used as
			// the dimension ID.
			int i = 0;
			// i advances only when an entry is kept, because RemoveAt shifts the next entry into
			// slot i.
			while (i < aInitParams.Count)
			{
				string LDimension, LHierarchy = aInitParams[i];
				int LPeriodPos = LHierarchy.IndexOf('.');
				LDimension = LPeriodPos > 0 ? LHierarchy.Substring(0, LPeriodPos) : LHierarchy;
				if (!Dimensions.Contains(LDimension))
				{
					ValidationResults.Add(LDimension, ValidationObject.voDimension, ValidationAction.vaDeleted, ValidationLocation.vlInitParams);
					aInitParams.RemoveAt(i);
				}
				else
				{
					if (!Dimensions[LDimension].Children.Contains(LHierarchy))
					{
						ValidationResults.Add(LHierarchy, ValidationObject.voHierarchy, ValidationAction.vaDeleted, ValidationLocation.vlInitParams);
						aInitParams.RemoveAt(i);
					}
					else
						i++;
				}
			}
		}

		/// <summary>
		/// Checks LevelID in configuration.
		/// </summary>
		/// <param name="aConfiguration">Configuration</param>
		/// <param name="aDimensionID">Dimension ID</param>
		/// <param name="aHierarchyID">Hierarchy ID</param>
		/// <returns>Is valid</returns>
		protected bool LevelsValidate(XmlNode aConfiguration, string aDimensionID, string aHierarchyID)
		{
			// This overload never logs, so the vlLevels location passed here is never recorded.
			return LevelsValidate(aConfiguration, aDimensionID, aHierarchyID, false, ValidationLocation.vlLevels);
		}

		/// <summary>
		/// Checks LevelIDs in configuration.
		/// </summary>
		/// <param name="aConfiguration">Configuration</param>
		/// <param name="aDimensionID">Dimension ID</param>
		/// <param name="aHierarchyID">Hierarchy ID</param>
		/// <param name="aEntryAdd">Indicates, if debug entry should be added</param>
		/// <param name="aLocation">Validation location</param>
		/// <returns>Is valid</returns>
		protected bool LevelsValidate(XmlNode aConfiguration, string aDimensionID, string aHierarchyID, bool aEntryAdd, ValidationLocation aLocation)
		{
			// For a Set node only its own LevelID attribute is checked, and a missing or empty one
			// passes. The dimension and hierarchy indexers below require that the caller has
			// already confirmed both IDs exist, as SliceValidate does.
			if (aConfiguration.Name == "Set")
			{
				OlapMetadataCollectionBase LLevels = FDimensions[aDimensionID].Children[aHierarchyID].Children;
				string LLevelID = XmlUtils.AttributeStringGet(aConfiguration, "LevelID", null);
				if (!String.IsNullOrEmpty(LLevelID) && !LLevels.Contains(LLevelID))
				{
					if (aEntryAdd)
						ValidationResults.Add(LLevelID, ValidationObject.voLevel, ValidationAction.vaDeleted, aLocation);
					return false;
				}
				return true;
			}
			XmlNode LSelection = XmlUtils.ChildNodeFind(aConfiguration, "Selection");
			if (LSelection != null)
			{
				// A missing SelectionKind is treated as a tree selection. Kinds other than tree
				// and tree branch pass without checks.
				HierarchySelectionKindEnum LSelectionKind = ((HierarchySelectionKindEnum)(XmlUtils.AttributeEnumGet(aConfiguration, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree)));
				if (LSelectionKind == HierarchySelectionKindEnum.skTree)
					return HierarchyLevelsValidate(LSelection, FDimensions[aDimensionID].Children[aHierarchyID].Children, aEntryAdd, aLocation);
				// For a tree branch the root level must exist, or the entry is invalid. An unknown
				// level in ParentChildLevels does not invalidate it: it is logged as a change
				// against the root, and the method still returns true.
				if (LSelectionKind == HierarchySelectionKindEnum.skTreeBranch)
				{
					OlapMetadataCollectionBase LLevels = FDimensions[aDimensionID].Children[aHierarchyID].Children;
					string LRootID = XmlUtils.AttributeStringGet(LSelection, "LevelID", String.Empty);
					if (!LLevels.Contains(LRootID))
					{
						if (aEntryAdd)
							ValidationResults.Add(LRootID, ValidationObject.voLevel, ValidationAction.vaDeleted, aLocation);
						return false;
					}
					XmlNode LChildLevels = XmlUtils.ChildNodeFind(LSelection, "ParentChildLevels");
					if (LChildLevels != null)
						foreach (XmlNode LChild in LChildLevels.ChildNodes)
						{
							string LChildID = XmlUtils.AttributeStringGet(LChild, "ID", String.Empty);
							if (!LLevels.Contains(LChildID))
							{
								// Without logging, the loop simply stops at the first unknown
								// child level, and the result is unaffected.
								if (!aEntryAdd)
									break;
								ValidationResults.Add(LRootID, ValidationObject.voLevel, ValidationAction.vaChanged, aLocation);
								break;
							}
						}
				}
			}
			return true;
		}

		/// <summary>
		/// Validates LevelID.
		/// </summary>
		/// <param name="aLevelID">Level ID</param>
		/// <returns>Is valid</returns>
		protected bool LevelValidate(string aLevelID)
		{
			// Level IDs nest their parents' IDs. For example, "Time.Calendar.Year" strips its last
			// segment to give hierarchy "Time.Calendar", which strips again to give dimension
			// "Time". Each step uses the whole string when there is no period past index 0, and
			// the level is looked up by its full ID.
			int LPeriodPos = aLevelID.LastIndexOf('.');
			string FLevelID = LPeriodPos > 0 ? aLevelID.Substring(0, LPeriodPos) : aLevelID;
			string LHierarchyID = FLevelID;
			LPeriodPos = LHierarchyID.LastIndexOf('.');
			string LDimensionID = LPeriodPos > 0 ? LHierarchyID.Substring(0, LPeriodPos) : LHierarchyID;
			return Dimensions.Contains(LDimensionID) && Dimensions[LDimensionID].Children.Contains(LHierarchyID) 
				&& Dimensions[LDimensionID].Children[LHierarchyID].Children.Contains(aLevelID);
		}

		/// <summary>
		/// Checks and eventually corrects slice.
		/// </summary>
		/// <param name="aItems">Slice</param>
		protected void SliceValidate(List<ItemSettings> aItems)
		{
			// LIndex advances only past kept items, because RemoveAt shifts the next item into the
			// current slot.
			int LIndex = 0;
			while (LIndex < aItems.Count)
			{
				ItemSettings LItem = aItems[LIndex];
				if (LItem.IsSet)
				{
					if (!Sets.Contains(LItem.ID))
					{
						ValidationResults.Add(LItem.ID, ValidationObject.voSet, ValidationAction.vaDeleted, ValidationLocation.vlSlice);
						aItems.RemoveAt(LIndex);
						continue;
					}
					// A set that now belongs to a different hierarchy is removed. It is logged
					// with the item's own hierarchy appended in parentheses so that the entry
					// shows the mismatch.
					if (LItem.Hierarchy != ((OlapSetObjectBase)Sets[LItem.ID]).Hierarchy)
					{
						ValidationResults.Add(LItem.ID + " (" + LItem.Hierarchy + ")", ValidationObject.voSet, ValidationAction.vaDeleted, ValidationLocation.vlSlice);
						aItems.RemoveAt(LIndex);
						continue;
					}
					LIndex++;
					continue;
				}
				if (!Dimensions.Contains(LItem.Dimension))
				{
					ValidationResults.Add(LItem.Dimension, ValidationObject.voDimension, ValidationAction.vaDeleted, ValidationLocation.vlSlice);
					aItems.RemoveAt(LIndex);
					continue;
				}
				if (!Dimensions[LItem.Dimension].Children.Contains(LItem.Hierarchy))
				{
					ValidationResults.Add(LItem.Hierarchy, ValidationObject.voHierarchy, ValidationAction.vaDeleted, ValidationLocation.vlSlice);
					aItems.RemoveAt(LIndex);
					continue;
				}
				// Both helpers log their own removals. Because of short-circuiting, calculated
				// members are pruned only when the levels are valid, and that pruning edits
				// XmlConfiguration in place even when the item is kept.
				if (!LevelsValidate(LItem.XmlConfiguration, LItem.Dimension, LItem.Hierarchy, true, ValidationLocation.vlSlice) || !CalculatedMembersValidate(LItem.XmlConfiguration, ValidationLocation.vlSlice))
				{
					aItems.RemoveAt(LIndex);
					continue;
				}
				LIndex++;
			}
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Calculated members.
		/// </summary>
		protected SelectorCalculatedMemberCollection CalculatedMembers
		{
			get { return FCalculatedMembers; }
		}

		/// <summary>
		/// Dimensions.
		/// </summary>
		protected DesignerDimensionCollection Dimensions
		{
			get { return FDimensions; }
		}

		/// <summary>
		/// Measures.
		/// </summary>
		protected DesignerMeasureCollection Measures
		{
			get { return FMeasures; }
		}

		/// <summary>
		/// Properties
		/// </summary>
		protected DesignerPropertyCollection Properties
		{
			get { return FProperties; }
		}

		/// <summary>
		/// Sets.
		/// </summary>
		protected DesignerSetCollection Sets
		{
			get { return FSets; }
		}

		/// <summary>
		/// Validation errors.
		/// </summary>
		internal ReportPageSettingsValidationResultCollection ValidationResults
		{
			get
			{
				// Created on first read and never reset in this class, so entries from every
				// helper call accumulate here.
				if (FValidationResults == null)
					FValidationResults = new ReportPageSettingsValidationResultCollection();
				return FValidationResults;
			}
		}
	
		/// <summary>
		/// Validation messages (the entries of ValidationResults).
		/// </summary>
		internal ReportPageSettingsValidationResultCollection Messages
		{
			// Returns the same instance as ValidationResults, not a copy.
			get { return ValidationResults; }
		}

		/// <summary>
		/// The entries of ValidationResults as errors to report to the user.
		/// </summary>
		internal ReportPageSettingsValidationErrorCollection ValidationErrorsCollection
		{
			// A new error collection is constructed from ValidationResults on each read.
			get { return new ReportPageSettingsValidationErrorCollection(ValidationResults); }
		}
	
		#endregion Properties
    }
}
