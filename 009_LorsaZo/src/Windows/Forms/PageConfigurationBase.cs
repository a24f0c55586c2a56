/*
 * Builds the XML page configuration for an OLAP view. The constructor creates a document holding
 * one Page root element, and the static helpers append Hierarchy nodes under a parent node the
 * caller supplies. MeasureAdd wraps a measure's configuration in a Measures hierarchy. SliceSet
 * builds a Slice/Hierarchies block from draggable dimension and set controls, and calls
 * SetConfigurationGet to turn a set's configuration into a Hierarchy flagged as a set. The
 * constants are the element and attribute names these helpers share.
 */
using System;
using System.Xml;
using System.Collections;

using FrameworkBase.Utils;
using OlapFramework.Olap.MDX.Configuration;

namespace LorsaZo.Windows.Forms
{
	public class PageConfigurationBase
	{
		public const string MEASURES_HIERARCHY_ID = "[Measures]";
		/// <summary>
		/// Level ID that SetConfigurationGet writes when the set configuration's LevelID is missing
		/// or empty.
		/// </summary>
		public const string SET_LEVEL_ID = "[SetLevel]";
		public const string XML_CALCULATION = "Calculation";
		public const string XML_CAPTION = "Caption";
		public const string XML_COLUMNS = "Columns";
		public const string XML_CONDITION_TYPE = "ConditionType";
		public const string XML_ELEMENT = "Element";
		public const string XML_FILTER = "Filter";
		public const string XML_FILTERS = "Filters";
		public const string XML_FUNCTION = "Function";
		public const string XML_HAS_CHILD_NODES = "HasChildNodes";
		public const string XML_HIERARCHIES = "Hierarchies";
		public const string XML_HIERARCHY = "Hierarchy";
		public const string XML_HIERARCHY_ID = "HierarchyID";
		public const string XML_HIGHLIGHT = "Highlight";
		public const string XML_ID = "ID";
		public const string XML_IS_SET = "IsSet";
		public const string XML_IS_PARENT_CHILD = "IsParentChild";
		public const string XML_KIND = "Kind";
		public const string XML_LEVEL_ID = "LevelID";
		public const string XML_MEASURE = "Measure";
		public const string XML_MEMBER_ID = "MemberID";
		public const string XML_MEMBER_TYPE = "MemberType";
		public const string XML_METHOD = "Method";
		public const string XML_OFFLINE_MODE = "OfflineMode";
		public const string XML_PAGE = "Page";
		public const string XML_PAGE_VERSION = "Version";
		public const string XML_PAGETYPE = "PageType";
		public const string XML_PARAMETER1 = "Parameter1";
		public const string XML_PARAMETER2 = "Parameter2";
		public const string XML_PARENTS_IDS = "ParentsIDs";
		public const string XML_PROPERTY = "Property";
		public const string XML_REPORTPARAMETERS = "ReportParameters";
		public const string XML_REPORTPARAMETERS_CUBE = "Cube";
		public const string XML_REPORTPARAMETERS_HIDEEMPTYPAGES = "HideEmptyItems";
		public const string XML_ROWS = "Rows";
		public const string XML_SELECTED = "Selected";
		public const string XML_SELECTION = "Selection";
		public const string XML_SELECTION_KIND = "SelectionKind";
		public const string XML_SET = "Set";
		public const string XML_SLICE = "Slice";
		public const string XML_SORTORDER = "SortOrder";
		public const string XML_SORTORDERS = "SortOrders";

		private readonly string mCubeID;
		/// <summary>
		/// Created with the instance and given its Page root in the constructor; the XmlDocument
		/// property exposes it so callers fill the same document.
		/// </summary>
		private readonly XmlDocument mXmlDocument = new XmlDocument();

		public PageConfigurationBase(string aCubeID)
		{
			mCubeID = aCubeID;
			mXmlDocument.AppendChild(mXmlDocument.CreateElement(XML_PAGE));
		}

		/// <summary>
		/// Adds a Measures hierarchy with a Selection child; a null measure adds nothing.
		/// </summary>
		protected static void MeasureAdd(XmlNode aParentNode, IXmlConfiguration aMeasure)
		{
			if (aMeasure == null)
			{
				return;
			}

			XmlNode tItem = XmlUtils.ChildNodeAdd(aParentNode, XML_HIERARCHY);
			XmlUtils.AttributeValueSet(tItem, XML_ID, MEASURES_HIERARCHY_ID);
			XmlUtils.AttributeValueSet(tItem, XML_KIND, HierarchyKindEnum.hkMeasures);
			XmlUtils.AttributeValueSet(tItem, XML_SELECTION_KIND, HierarchySelectionKindEnum.skTree);
			XmlNode tSelection = XmlUtils.ChildNodeCreate(tItem, XML_SELECTION);
			tItem.AppendChild(tSelection);

			// A measure without configuration still leaves the hierarchy with an empty Selection.
			if (aMeasure.XmlConfiguration != null)
			{
				// AppendChild rejects a node owned by a different XmlDocument, so the
				// configuration must come from the parent's document.
				tSelection.AppendChild(aMeasure.XmlConfiguration);
			}
		}

		/// <summary>
		/// Example: HierarchyID="[H]", ID="[M]" and no LevelID yield Hierarchy ID="[H]" IsSet=true
		/// holding Selection/Element LevelID="[SetLevel]" MemberID="[M]". SliceSet appends the
		/// returned node itself.
		/// </summary>
		protected static XmlNode SetConfigurationGet(XmlNode aParentNode, XmlNode aConfiguration)
		{
			XmlNode tItem = XmlUtils.ChildNodeCreate(aParentNode, XML_HIERARCHY);
			XmlUtils.AttributeValueSet(tItem, XML_ID, XmlUtils.AttributeStringGet(aConfiguration, XML_HIERARCHY_ID, string.Empty));
			XmlUtils.AttributeValueSet(tItem, XML_KIND, HierarchyKindEnum.hkRegular);
			XmlUtils.AttributeValueSet(tItem, XML_SELECTION_KIND, HierarchySelectionKindEnum.skTree);
			XmlUtils.AttributeValueSet(tItem, XML_IS_SET, true);

			XmlNode tSelection = XmlUtils.ChildNodeAdd(tItem, XML_SELECTION);
			XmlNode tElement = XmlUtils.ChildNodeAdd(tSelection, XML_ELEMENT);
			// A null default lets missing and empty LevelID take the same fallback below.
			string tLevelID = XmlUtils.AttributeStringGet(aConfiguration, XML_LEVEL_ID, (string)null);
			XmlUtils.AttributeValueSet(tElement, XML_LEVEL_ID, !string.IsNullOrEmpty(tLevelID) ? tLevelID : SET_LEVEL_ID);
			XmlUtils.AttributeValueSet(tElement, XML_MEMBER_ID, XmlUtils.AttributeStringGet(aConfiguration, XML_ID, string.Empty));
			return tItem;
		}

		/// <summary>
		/// Each item is cast to OlapDragableXmlControl by the foreach, so another element type
		/// throws InvalidCastException. Controls with no configuration are skipped, and subclasses
		/// other than the two tested add nothing.
		/// </summary>
		protected static XmlNode SliceSet(XmlNode aParentNode, ICollection aDimensions)
		{
			XmlNode tItem = XmlUtils.ChildNodeAdd(aParentNode, XML_SLICE);
			XmlNode tHierarchies = XmlUtils.ChildNodeAdd(tItem, XML_HIERARCHIES);

			foreach (OlapDragableXmlControl tDimension in aDimensions)
			{
				if (tDimension.XmlConfiguration != null)
				{
					if (tDimension is DimensionsDragableControl)
					{
						// Non-custom dimension controls are left out of the slice.
						if (tDimension.IsCustom)
						{
							tHierarchies.AppendChild(tDimension.XmlConfiguration);
						}
					}
					else if (tDimension is SetDragableControl)
					{
						tHierarchies.AppendChild(SetConfigurationGet(tHierarchies, tDimension.XmlConfiguration));
					}
				}
			}

			// Returns the Hierarchies node rather than Slice, so callers can add more hierarchies
			// directly.
			return tHierarchies;
		}

		#region properties
		public string CubeID
		{
			get { return mCubeID; }
		}

		public XmlDocument XmlDocument
		{
			get { return mXmlDocument; }
		}
		#endregion
	}
}
