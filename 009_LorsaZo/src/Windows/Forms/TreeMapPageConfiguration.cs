/*
 * Rebuilds a tree map page's XML configuration in place from the current UI controls.
 * ConfigurationGet clears the document root, stamps version and page type, and writes report
 * parameters holding the cube ID and the hide-empty flag. It then writes the levels through
 * LevelsSet, the slice through the base SliceSet, and finally one Measure node per measure.
 */
using System.Collections;
using System.Collections.Generic;

using FrameworkBase.Utils;
using OlapFramework.Olap.Metadata.OlapInterfaces;

namespace LorsaZo.Windows.Forms
{
	public class TreeMapPageConfiguration : PageConfigurationBase
	{
		// Static methods
		private static void LevelsSet(System.Xml.XmlNode aRoot, string aNodeName, System.Collections.ICollection aLevels)
		{
			System.Xml.XmlNode LevelsNode = XmlUtils.ChildNodeAdd(aRoot, aNodeName);

			System.Xml.XmlNode HierarchiesNode = XmlUtils.ChildNodeAdd(LevelsNode, XML_HIERARCHIES);

			// Each element is cast to OlapDragableXmlControl, and its Item to IOlapDimension, so
			// other types throw InvalidCastException; controls without XmlConfiguration are
			// skipped.
			foreach (OlapDragableXmlControl DragControl in aLevels)
			{
				if (DragControl.XmlConfiguration != null)
				{
					// Set controls are converted by the base helper; others are cloned, so adding
					// DimensionID and appending never alters the control's own node.
					System.Xml.XmlNode HierarchyConfiguration =
						(DragControl is SetDragableControl) ?
							PageConfigurationBase.SetConfigurationGet(HierarchiesNode, DragControl.XmlConfiguration) :
							DragControl.XmlConfiguration.Clone();

					XmlUtils.AttributeValueSet(
						HierarchyConfiguration,
						"DimensionID",
						((IOlapDimension)(DragControl.Item)).Dimension
					);

					HierarchiesNode.AppendChild(HierarchyConfiguration);
				}
			}
		}

		// Constants
		public const string XML_LEVELS = "Levels";
		// Для усечения пустых результатов
		public const string XML_REPORTPARAMETERS_HIDEEMPTYITEMS = "HideEmptyItems";

		public const string XML_TREEMAP_NODE_MEASURE = "Measure";
		public const string XML_TREEMAP_NODE_MEASURES = "Measures";

		// Constructors
		public TreeMapPageConfiguration(string aCubeID)
			: base(aCubeID)
		{}

		// Methods
		public void ConfigurationGet(
			System.Collections.ICollection aLevels,
			System.Collections.ICollection aDimensions,
			IList<MeasuresDragableControl> aMeasures,
			bool aHideEmptyItems
		)
		{
			// RemoveAll drops the root's children and attributes, so calling this repeatedly
			// rewrites the page rather than accumulating nodes.
			System.Xml.XmlNode RootNode = XmlDocument.DocumentElement;

			// Clear root node
			RootNode.RemoveAll();

			// Set root node attributes
			XmlUtils.AttributeValueSet(RootNode, XML_PAGE_VERSION, "1.0");
			XmlUtils.AttributeValueSet(RootNode, XML_PAGETYPE, OlapFramework.PageType.TreeMap);

			// Set configuration
			System.Xml.XmlNode ReportParameters = XmlUtils.ChildNodeAdd(RootNode, XML_REPORTPARAMETERS);
			XmlUtils.AttributeValueSet(ReportParameters, XML_REPORTPARAMETERS_CUBE, CubeID);
			XmlUtils.AttributeValueSet(ReportParameters, XML_REPORTPARAMETERS_HIDEEMPTYITEMS, aHideEmptyItems);

			LevelsSet(RootNode, XML_LEVELS, aLevels);
			SliceSet(RootNode, aDimensions);

			// Save measures
			System.Xml.XmlNode MeasureNode = XmlUtils.ChildNodeAdd(RootNode, XML_TREEMAP_NODE_MEASURES);

			// Measures are written in list order, each into its own new Measure child.
			foreach (MeasuresDragableControl CurrentMeasure in aMeasures)
			{
				MeasureAdd(XmlUtils.ChildNodeAdd(MeasureNode, XML_TREEMAP_NODE_MEASURE), CurrentMeasure);
			}
		}
	}
}
