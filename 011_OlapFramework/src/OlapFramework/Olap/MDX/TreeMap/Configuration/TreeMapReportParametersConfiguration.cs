/*
 * Holds page-wide report settings read from attributes of one XML node: the cube name, the color
 * hierarchy and whether empty items are hidden.
 */
using System;
using System.Xml;
using FrameworkBase.Utils;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    public class TreeMapReportParametersConfiguration : TreeMapXmlElementConfigurationBase
    {
        string fColorHierarchy;
        string fCubeName;
        bool fHideEmptyItems;
        public TreeMapReportParametersConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }

        protected override void Load(XmlNode aXmlNode)
        {
            fCubeName = XmlUtils.AttributeStringGet(aXmlNode, "Cube", String.Empty);

            fHideEmptyItems = XmlUtils.AttributeBoolGet(aXmlNode, "HideEmptyItems", false);

            // Unlike Cube, a missing ColorHierarchy gives null rather than an empty string.
            fColorHierarchy = XmlUtils.AttributeStringGet(aXmlNode, "ColorHierarchy", null);
        }

        public string ColorHierarchy { get { return fColorHierarchy; } }
        public string CubeName { get { return fCubeName; } }
        public bool HideEmptyItems { get { return fHideEmptyItems; } }
    }
}
