/*
 * Converts the settings of a tree-map or scatter report page into a plain table ReportPageSettings
 * and returns the saved result as a string. TransformToTable fills two static fields for the
 * length of one call, and every helper reads them: dimension metadata and a scratch XML root for
 * new nodes. Scatter pages turn their X, Y, size and colour measures into parameters and columns.
 * Tree maps first merge levels that share a hierarchy into one selection node through
 * createXmlParameter and mergeSelection, then split the levels between columns and rows by the
 * group count. A colour measure becomes a highlight rule, and measure format rules are cloned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using LorsaZo.Windows.Forms.ReportDesigner;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX.Configuration;

namespace LorsaZo.Business.Settings
{
	public static class ReportPageSettingsTransformUtils
	{
		/// <summary>
		/// Hierarchy metadata searched by ID. It is set only while TransformToTable runs and is
		/// null outside it.
		/// </summary>
		private static OlapDimensionCollectionBase Dimensions;
		/// <summary>
		/// Parent used to create every scratch node. It is reset to null when TransformToTable
		/// finishes.
		/// </summary>
		private static XmlNode XmlRoot;

		/// <summary>
		/// Builds new rules from the XML that the source rules save, then gives any transparent
		/// background the window colour. ToArgb compares the colour value alone and ignores how the
		/// Color was created.
		/// </summary>
		private static FormatRulesClass cloneFormatRules(FormatRulesClass aRules)
		{
			var tRules = new FormatRulesClass(aRules.Save(XmlRoot.ChildNodeCreate("Data")));
			foreach (var tRule in tRules.Rules)
			{
				if (tRule.Font.ColorBack.ToArgb() == Color.Transparent.ToArgb())
					tRule.Font.ColorBack = SystemColors.Window;
			}

			return tRules;
		}

		/// <summary>
		/// Searches the hierarchies of every dimension; an unknown ID gives false.
		/// </summary>
		private static bool getHierarchyIsParentChild(string aHierarchyID)
		{
			foreach (OlapDimensionObjectBase tDimension in Dimensions.Values)
			{
				foreach (OlapHierarchyObjectBase tHierarchy in tDimension.Children.Values)
				{
					if (tHierarchy.ID == aHierarchyID)
						return tHierarchy.IsParentChild;
				}
			}
			return false;
		}

		/// <summary>
		/// Builds a regular Hierarchy node with tree selection and merges the selection of every
		/// item into its single Selection child. Returns null when nothing was merged, and
		/// getTreeMapRows then drops the group.
		/// </summary>
		private static XmlNode createXmlParameter(string aHierarchyID, List<ItemSettings> aItems)
		{
			var tHierarchyConfig = XmlRoot.ChildNodeCreate("Hierarchy");
			tHierarchyConfig.AttributeValueSet("ID", aHierarchyID);
			tHierarchyConfig.AttributeValueSet("Kind", HierarchyKindEnum.hkRegular);
			tHierarchyConfig.AttributeValueSet("SelectionKind", HierarchySelectionKindEnum.skTree);
			if (getHierarchyIsParentChild(aHierarchyID))
				tHierarchyConfig.AttributeValueSet("IsParentChild", true);
			var tDimensionSelection = tHierarchyConfig.ChildNodeAdd("Selection");
			foreach (var tParameter in aItems)
			{
				XmlNode tSelection;
				if (tParameter.IsSet)
				{
					var tLevelID = tParameter.XmlConfiguration.AttributeStringGet("LevelID");
					// A set item stands for a whole level, so it is rebuilt as a chain of level
					// sets down to its LevelID.
					tSelection = createXmlSet(aHierarchyID, tLevelID);
				}
				else
				{
					tSelection = tParameter.XmlConfiguration.ChildNodeFind("Selection");
					if (tSelection != null)
					{
						// Works on a clone because mergeSelection can rewrite the children of its
						// source node.
						tSelection = tSelection.Clone();
						var tDim1Kind = (HierarchySelectionKindEnum)tParameter.XmlConfiguration.
							AttributeEnumGet("SelectionKind", typeof(HierarchySelectionKindEnum),
								HierarchySelectionKindEnum.skTree);
						if (tDim1Kind == HierarchySelectionKindEnum.skKeyRange)
						{
							var tLevelID = tSelection.AttributeStringGet("LevelID");
							// A key-range selection is replaced by a level set built from its
							// LevelID.
							tSelection = createXmlSet(aHierarchyID, tLevelID);
						}
					}
				}

				if (tSelection != null)
				{
					// Empty selections are skipped because the later branches of mergeSelection
					// read aFrom.FirstChild.
					if (tSelection.HasChildNodes)
						mergeSelection(tDimensionSelection, tSelection);
				}
			}

			if (!tDimensionSelection.HasChildNodes) return null;
			return tHierarchyConfig;
		}

		private static IList<string> getLevelNames(string aHierarchyID)
		{
			// Keeps the first hierarchy whose ID matches. It returns its level IDs in child order,
			// or an empty list if there is no match.
			OlapHierarchyObjectBase tHierarchy = null;
			foreach (OlapDimensionObjectBase tDimension in Dimensions.Values)
			{
				foreach (OlapHierarchyObjectBase tH in tDimension.Children.Values)
				{
					if (tH.ID == aHierarchyID)
					{
						tHierarchy = tH;
						break;
					}
				}
				if (tHierarchy != null)
					break;
			}

			var tList = new List<string>();
			if (tHierarchy != null)
			{
				foreach (OlapLevelObjectBase tLevel in tHierarchy.Children.Values)
				{
					tList.Add(tLevel.ID);
				}
			}

			return tList;
		}

		/// <summary>
		/// Once Selected is removed, the reads in mergeSelection, which default to true, see the
		/// node as selected.
		/// </summary>
		private static void clearSet(XmlNode aSet)
		{
			var tSelected = aSet.Attributes["Selected"];
			if (tSelected != null)
				aSet.Attributes.Remove(tSelected);
		}

		/// <summary>
		/// Intersects two selection trees in place on aTo. A "Set" first child covers a whole
		/// level, and other children are members matched by MemberID. When one side is a set, the
		/// member nodes of the other side are kept, cleared if the set is selected, and merged with
		/// the set's children. Otherwise only the members found in both sides survive.
		/// </summary>
		private static XmlNode mergeSelection(XmlNode aTo, XmlNode aFrom)
		{
			if (aTo.FirstChild == null)
			{
				//no selection in aTo
				aTo.InnerXml = aFrom.InnerXml;
			}
			else if (aFrom.FirstChild.Name == "Set")
			{
				var selectedFrom = aFrom.FirstChild.AttributeBoolGet("Selected", true);
				if (aTo.FirstChild.Name == "Set")
				{
					if (selectedFrom)
						clearSet(aTo.FirstChild);
					if (aFrom.FirstChild.HasChildNodes)
						mergeSelection(aTo.FirstChild, aFrom.FirstChild);
				}
				else
				{
					foreach (XmlNode tNodeTo in aTo.ChildNodes)
					{
						if (selectedFrom)
							clearSet(tNodeTo);
						if (aFrom.FirstChild.HasChildNodes)
							mergeSelection(tNodeTo, aFrom.FirstChild);
					}
				}
			}
			else if (aTo.FirstChild.Name == "Set")
			{
				// aTo holds a set but aFrom lists members, so aFrom's members are adjusted and
				// then copied into aTo.
				var selectedTo = aTo.FirstChild.AttributeBoolGet("Selected", true);
				foreach (XmlNode tNodeFrom in aFrom.ChildNodes)
				{
					if (selectedTo)
						clearSet(tNodeFrom);
					if (aTo.FirstChild.HasChildNodes)
						mergeSelection(tNodeFrom, aTo.FirstChild);
				}
				aTo.InnerXml = aFrom.InnerXml;
			}
			else
			{
				var selectedFrom = aFrom.FirstChild.AttributeBoolGet("Selected", true);
				// Walks backwards so that RemoveChild does not shift nodes not yet visited.
				// Example: aTo has A, B, C and aFrom has B, so A and C are removed and B is merged
				// recursively.
				for (var i = aTo.ChildNodes.Count - 1; i >= 0; i--)
				{
					var tNodeTo = aTo.ChildNodes[i];
					var tFound = false;
					// A member with no MemberID never matches and is removed.
					var tMemberID = tNodeTo.AttributeStringGet("MemberID");
					if (!string.IsNullOrEmpty(tMemberID))
					{
						foreach (XmlNode tNodeFrom in aFrom.ChildNodes)
						{
							if (tNodeFrom.AttributeStringGet("MemberID") == tMemberID)
							{
								tFound = true;
								if (selectedFrom)
									clearSet(tNodeTo);
								if (tNodeFrom.HasChildNodes)
									mergeSelection(tNodeTo, tNodeFrom);
								break;
							}
						}
					}
					if (!tFound)
					{
						aTo.RemoveChild(tNodeTo);
					}
				}
			}

			return aTo;
		}

		private static ItemSettings createXmlParameters(string aID)
		{
			// Wraps a measure ID as a member Element on the measures level.
			var tXml = XmlRoot.ChildNodeCreate("Element");
			tXml.AttributeValueSet("LevelID", "[Measures].[MeasuresLevel]");
			tXml.AttributeValueSet("MemberID", aID);
			return new ItemSettings(aID, tXml);
		}

		/// <summary>
		/// Chains one set node per level, each nested in the one before, and stops at aLevelID. The
		/// fifth argument is true only for that level. Example: levels L1, L2, L3 with aLevelID L2
		/// give L1 holding L2, with no L3. An unknown level chains all of them.
		/// </summary>
		private static XmlNode createXmlSet(string aHierarchyID, string aLevelID)
		{
			var tSet = XmlRoot.ChildNodeCreate("Selection");

			var tLevelsList = getLevelNames(aHierarchyID);
			var tParent = tSet;
			for (var i = 0; i < tLevelsList.Count; i++)
			{
				var tLevel = tLevelsList[i];
				var tChild = OlapConfiguratorBase.SetConfigurationAdd(tParent, tLevel, tLevel, i < tLevelsList.Count - 1, tLevel == aLevelID, false);
				if (tLevel == aLevelID)
					break;
				tParent = tChild;
			}

			return tSet;
		}

		/// <summary>
		/// A null aFirst counts as empty. aSecond is added only when it holds two or more items, so
		/// a single measure is left out of the columns.
		/// </summary>
		private static List<ItemSettings> mergeParameters(List<ItemSettings> aFirst, List<ItemSettings> aSecond)
		{
			var tResult = new List<ItemSettings>();
			if (aFirst != null)
				tResult.AddRange(aFirst);
			if (aSecond.Count > 1)
			{
				foreach (var tParameter in aSecond)
				{
					tResult.Add(tParameter);
				}
			}
			return tResult;
		}

		private static List<HighlightRuleClass> createHighlightRules(string aMeasureID, GradientKindClass aGradientKind)
		{
			// A single rule named after the measure, with IsHighlight false, that carries the
			// gradient.
			var tResult = new List<HighlightRuleClass>(1);
			var tRule = new HighlightRuleClass();
			tRule.Name = String.Format("Highlight '{0}'", aMeasureID);
			tRule.IsHighlight = false;
			tRule.MeasureID = aMeasureID;
			tRule.Measures = new List<string>(new[] { aMeasureID });
			tRule.GradientKind = aGradientKind;
			tResult.Add(tRule);
			return tResult;
		}

		private static List<ItemSettings> getScatterParameters(ScatterReportPageSettings aSettings)
		{
			// Adds X, Y, size and colour in that order and skips any ID already added. Colour
			// counts only when it is a measure.
			var tList = new List<ItemSettings>(4);
			var tMeasureIDs = new List<string>(3);
			if (aSettings.XItem != null)
			{
				tList.Add(aSettings.XItem);
				tMeasureIDs.Add(aSettings.XItem.ID);
			}

			if (aSettings.YItem != null && !tMeasureIDs.Contains(aSettings.YItem.ID))
			{
				tList.Add(aSettings.YItem);
				tMeasureIDs.Add(aSettings.YItem.ID);
			}

			if (aSettings.SizeItem != null && !tMeasureIDs.Contains(aSettings.SizeItem.ID))
			{
				tList.Add(aSettings.SizeItem);
				tMeasureIDs.Add(aSettings.SizeItem.ID);
			}

			if (aSettings.ColorItem != null && aSettings.ColorItem.IsMeasure && !tMeasureIDs.Contains(aSettings.ColorItem.ID))
			{
				tList.Add(aSettings.ColorItem);
			}

			return tList;
		}

		private static List<ItemSettings> getTreeMapParameters(TreeMapReportPageSettings aSettings)
		{
			// Adds size, then colour unless it equals size, then any text measures that are
			// neither of those two. Each becomes a measures-level element.
			var tList = new List<ItemSettings>();
			var tMeasureIDs = new List<string>(2);
			if (!string.IsNullOrEmpty(aSettings.TreeMapMeasureSize))
			{
				tList.Add(createXmlParameters(aSettings.TreeMapMeasureSize));
				tMeasureIDs.Add(aSettings.TreeMapMeasureSize);
			}

			if (!string.IsNullOrEmpty(aSettings.TreeMapMeasureColor) &&
				aSettings.TreeMapMeasureColor != aSettings.TreeMapMeasureSize)
			{
				tList.Add(createXmlParameters(aSettings.TreeMapMeasureColor));
				tMeasureIDs.Add(aSettings.TreeMapMeasureColor);
			}

			if (aSettings.TreeMapTextMeasures != null)
			{
				foreach (var tMeasureID in aSettings.TreeMapTextMeasures)
				{
					if (!tMeasureIDs.Contains(tMeasureID))
						tList.Add(createXmlParameters(tMeasureID));
				}
			}

			return tList;
		}

		private static List<ItemSettings> getPageRows(ItemSettings aPagesItem)
		{
			var tResult = new List<ItemSettings>(1);
			if (aPagesItem != null)
				tResult.Add(aPagesItem);
			return tResult;
		}

		private static List<ItemSettings> getTreeMapRows(List<ItemSettings> aPagesItems, ref int aGroupCount)
		{
			// Collapses items that share a hierarchy into one merged item at the position of the
			// first. aGroupCount is lowered so that it still counts the same leading groups.
			// Example: A(h1), B(h2), C(h1) with count 3 removes C (2 < 3, so count 2) and gives
			// [A+C, B].
			var tResult = new List<ItemSettings>(aPagesItems.Count);
			if (aPagesItems.Count == 1)
				tResult.Add(aPagesItems[0]);
			else if (aPagesItems.Count > 1)
			{
				var tList = new List<ItemSettings>(aPagesItems.Count);
				tList.AddRange(aPagesItems);
				for (var i = 0; i < tList.Count; i++)
				{
					var tParameter = tList[i];
					var tHierarchy = tParameter.Hierarchy;
					var tParams = new List<ItemSettings>(tList.Count) { tParameter };
					// Scans backwards so that Remove does not shift the indices still to be
					// checked.
					for (var j = tList.Count - 1; j >= i + 1; j--)
					{
						if (tList[j].Hierarchy == tHierarchy)
						{
							tParams.Add(tList[j]);
							tList.Remove(tList[j]);

							if (j < aGroupCount)
								aGroupCount--;
						}
					}
					if (tParams.Count > 1)
					{
						tList.Remove(tParameter);
						var tXml = createXmlParameter(tHierarchy, tParams);
						if (tXml != null)
						{
							var tNewParameter = new ItemSettings(tParameter.Dimension, tHierarchy, tParameter.ID, tXml);
							tList.Insert(i, tNewParameter);
						}
						else if (i < aGroupCount)
							aGroupCount--;
					}
				}
				tResult.AddRange(tList);
			}

			return tResult;
		}

		static private ReportPageSettings transformScatter(ScatterReportPageSettings aSettings)
		{
			var tSettings = new ReportPageSettings();
			{
				tSettings.Load(null);
				tSettings.InitParams = aSettings.InitParams;
				tSettings.Items = aSettings.Items;
				tSettings.Parameters = getScatterParameters(aSettings);
				tSettings.Rows = getPageRows(aSettings.PagesItem);
				// Details are always kept. The measure parameters join them only when there are
				// two or more.
				tSettings.Columns = mergeParameters(aSettings.Details, tSettings.Parameters);
				if (aSettings.ColorItem != null && aSettings.ColorItem.IsMeasure)
				{
					tSettings.HighlightRules = createHighlightRules(aSettings.ColorItem.ID, aSettings.Gradient);
				}
				if (aSettings.ScatterMeasuresFormatRules != null)
				{
					tSettings.DataFormatRules = cloneFormatRules(aSettings.ScatterMeasuresFormatRules);
				}
				// One page flag drives both the row and the column emptiness options.
				tSettings.EmptyRowsHide = aSettings.EmptyPagesHide;
				tSettings.EmptyColumnsHide = aSettings.EmptyPagesHide;
			}
			return tSettings;
		}

		static private ReportPageSettings transformTreeMap(TreeMapReportPageSettings aSettings)
		{
			var tSettings = new ReportPageSettings();
			{
				tSettings.Load(null);
				tSettings.InitParams = aSettings.InitParams;
				tSettings.Items = aSettings.Items;
				tSettings.Parameters = getTreeMapParameters(aSettings);
				var tGroupCount = aSettings.TreeMapGroupCount;
				// tGroupCount returns lowered for each merged or dropped leading group.
				var tTreeMapRows = getTreeMapRows(aSettings.TreeMapLevels, ref tGroupCount);
				var tTreeMapColumns = new List<ItemSettings>();
				if (tTreeMapRows.Count == 1)
					tSettings.Rows = tTreeMapRows;
				else if (tTreeMapRows.Count > 1)
				{
					var tList = new List<ItemSettings>(tTreeMapRows.Count - 1);
					// Example with three levels: a count of 1 (or 0) puts L1 in columns and L2, L3
					// in rows, because index 0 always goes to columns. A count of 3 or more puts
					// L1 and L2 in columns and L3 in rows.
					if (tGroupCount < tTreeMapRows.Count)
					{
						var i = 0;
						foreach (var tRow in tTreeMapRows)
						{
							if ((i == 0) || (i < tGroupCount))
								tTreeMapColumns.Add(tRow);
							else
								tList.Add(tRow);
							i++;
						}
					}
					else
					{
						var tLastRow = tTreeMapRows[tTreeMapRows.Count - 1];
						tTreeMapRows.Remove(tLastRow);
						tTreeMapColumns.AddRange(tTreeMapRows);
						tList.Add(tLastRow);
					}
					tSettings.Rows = tList;
				}

				// Several measures always join the columns. A single measure is used only when no
				// level went to the columns, which happens when there were zero or one levels.
				if (tSettings.Parameters.Count > 1)
				{
					foreach (var tParameter in tSettings.Parameters)
					{
						tTreeMapColumns.Add(tParameter);
					}
				}
				else if ((tSettings.Parameters.Count == 1) && tTreeMapColumns.Count == 0)
				{
					tTreeMapColumns.Add(tSettings.Parameters[0]);
				}

				tSettings.Columns = tTreeMapColumns;
				if (!string.IsNullOrEmpty(aSettings.TreeMapMeasureColor))
				{
					tSettings.HighlightRules = createHighlightRules(aSettings.TreeMapMeasureColor, aSettings.TreeMapGradient);
				}
				if (aSettings.TreeMapMeasuresFormatRules != null)
				{
					tSettings.DataFormatRules = cloneFormatRules(aSettings.TreeMapMeasuresFormatRules);
				}
				tSettings.EmptyRowsHide = aSettings.EmptyItemsHide;
				tSettings.EmptyColumnsHide = aSettings.EmptyItemsHide;
			}
			return tSettings;
		}

		/// <summary>
		/// Stores the dimensions and a root element of a new XmlDocument in the static fields, then
		/// dispatches on the runtime type, testing for a tree map first. Any other page type
		/// throws. The finally block clears both fields, even when a transform throws.
		/// </summary>
		static public String TransformToTable(ReportPageSettingsBase aSettings, OlapDimensionCollectionBase aDimensions)
		{
			Dimensions = aDimensions;
			var tXmlDoc = new XmlDocument();
			XmlRoot = tXmlDoc.CreateElement("root");
			try
			{
				if (aSettings is TreeMapReportPageSettings)
					return transformTreeMap((TreeMapReportPageSettings)aSettings).Save();
				if (aSettings is ScatterReportPageSettings)
					return transformScatter((ScatterReportPageSettings)aSettings).Save();
				throw new ExceptionFramework("PageType not implemented", ExceptionKind.Error);
			}
			finally
			{
				Dimensions = null;
				XmlRoot = null;
			}
		}
	}
}
