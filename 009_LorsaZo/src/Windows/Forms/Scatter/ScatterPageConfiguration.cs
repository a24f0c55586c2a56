/*
 * Writes a scatterplot page's state into the base configuration's XML document. ConfigurationGet
 * clears the root, then writes version, page type and play flag as attributes. It adds a
 * report-parameters node holding cube, empty-page hiding and color hierarchy. After that come a
 * Levels node built by HierarchySet, the slice from SliceSet and one Measure node per measures
 * control, in that order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using FrameworkBase.Utils;

using OlapFramework;
using OlapFramework.Olap.Metadata.OlapInterfaces;

namespace LorsaZo.Windows.Forms.Scatter
{
    /// <summary>
    /// Конфигурация Scatterplot-а.
    /// </summary>
    public class ScatterPageConfiguration : PageConfigurationBase
    {
        public const string XML_ATTRIBUTE_COLOR_HIERARCHY = "ColorHierarchy";
        public const string XML_ATTRIBUTE_IS_PLAY = "IsPlay";
        public const string XML_LEVELS = "Levels";
        public const string XML_NODE_MEASURE = "Measure";
        public const string XML_NODE_MEASURES = "Measures";
        
        public ScatterPageConfiguration(string aCubeID) : base(aCubeID)
        {
        }

        private static void HierarchySet(XmlNode aConfig, string aNodeName, ICollection aHierarchies)
        {
            // Builds an aNodeName node with an XML_HIERARCHIES child, then appends one node for
            // each control that has an XML configuration.
            var levelsNode = XmlUtils.ChildNodeAdd(aConfig, aNodeName);
            var hierarchiesNode = XmlUtils.ChildNodeAdd(levelsNode, XML_HIERARCHIES);

            foreach (OlapDragableXmlControl control in aHierarchies)
            {
                // Controls without an XML configuration are skipped, not written as empty nodes.
                if (control.XmlConfiguration == null)
                    continue;

                // Set controls go through the base SetConfigurationGet with the hierarchies node;
                // other controls are appended as a copy, so their own node is not moved.
                var xmlNode = control is SetDragableControl ? SetConfigurationGet(hierarchiesNode, control.XmlConfiguration) : control.XmlConfiguration.Clone();

                // Each node is tagged with its dimension, taken from the control's Item, which
                // must be an IOlapDimension.
                XmlUtils.AttributeValueSet(xmlNode, "DimensionID", ((IOlapDimension)control.Item).Dimension);

                hierarchiesNode.AppendChild(xmlNode);
            }
        }

        public void ConfigurationGet(ICollection aLevels, ICollection aDimensions, IList<MeasuresDragableControl> aMeasures, bool aHideEmptyPages, bool aIsPlay, string aColorHierarchy)
        {
            var config = XmlDocument.DocumentElement;

            // RemoveAll drops every child and attribute of the root, so each call rewrites the
            // configuration instead of adding to an earlier one.
            config.RemoveAll();

            XmlUtils.AttributeValueSet(config, XML_PAGE_VERSION, "1.0");
            XmlUtils.AttributeValueSet(config, XML_PAGETYPE, PageType.Scatter);
            XmlUtils.AttributeValueSet(config, XML_ATTRIBUTE_IS_PLAY, aIsPlay);

            var reportParamsNode = XmlUtils.ChildNodeAdd(config, XML_REPORTPARAMETERS);
            XmlUtils.AttributeValueSet(reportParamsNode, XML_REPORTPARAMETERS_CUBE, CubeID);
            XmlUtils.AttributeValueSet(reportParamsNode, XML_REPORTPARAMETERS_HIDEEMPTYPAGES, aHideEmptyPages);
            XmlUtils.AttributeValueSet(reportParamsNode, XML_ATTRIBUTE_COLOR_HIERARCHY, aColorHierarchy);

            HierarchySet(config, XML_LEVELS, aLevels);

            SliceSet(config, aDimensions);

            var measuresNode = XmlUtils.ChildNodeAdd(config, XML_NODE_MEASURES);

            // Each control gets its own Measure node filled by MeasureAdd; an empty list leaves an
            // empty Measures node.
            foreach (MeasuresDragableControl measuresControl in aMeasures)
            {
                MeasureAdd(XmlUtils.ChildNodeAdd(measuresNode, XML_NODE_MEASURE), measuresControl);
            }
        }
    }
}
