/*
 * Reads a tree map page from an XML element. Each recognised child node builds its own
 * sub-configuration, and the PageType and IsPlay attributes set the scatter flags. Children with
 * other names are skipped, and any section whose node is absent stays null.
 */
using System;
using System.Xml;
using OlapFramework;
using FrameworkBase.Utils;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    public class TreeMapPageConfiguration : TreeMapXmlElementConfigurationBase
    {
        bool fIsScatterPage;
        bool fIsScatterPlay;
        TreeMapReportParametersConfiguration fReportParameters;
        TreeMapAxisConfiguration fRows;
        TreeMapAxisConfiguration fSlice;
        TreeMapMeasuresConfiguration fMeasures;

        public TreeMapPageConfiguration(XmlElement aXmlElement)
            : base(aXmlElement)
        {
        }

        protected override void Load(XmlNode aXmlNode)
        {
            // If a name appears twice, the later node replaces the configuration built from the
            // earlier one.
            foreach (XmlNode node in aXmlNode)
            {
                if (node is XmlComment || node is XmlWhitespace)
                    continue;

                if (node.Name == "ReportParameters")
                {
                    fReportParameters = new TreeMapReportParametersConfiguration(node);
                    continue;
                }
                if (node.Name == "Slice")
                {
                    fSlice = new TreeMapAxisConfiguration(node);
                    continue;
                }
                // The Levels node fills the Rows axis and is parsed by the same class as Slice.
                if (node.Name == "Levels")
                {
                    fRows = new TreeMapAxisConfiguration(node);
                    continue;
                }
                if (node.Name == "Measures")
                {
                    fMeasures = new TreeMapMeasuresConfiguration(node);
                    continue;
                }
            }

            XmlAttribute pageTyp = aXmlNode.Attributes["PageType"];
            // The value is matched to PageType ignoring case, and a missing attribute gives false.
            // A value that names no PageType member makes Enum.Parse throw.
            fIsScatterPage = pageTyp == null ? false : (PageType)Enum.Parse(typeof(PageType), pageTyp.Value, true) == PageType.Scatter;
            fIsScatterPlay = XmlUtils.AttributeBoolGet(aXmlNode, "IsPlay", false);
        }



        public bool IsScatterPage { get { return fIsScatterPage; } }
        public bool IsScatterPlay { get { return fIsScatterPlay; } }

        public TreeMapReportParametersConfiguration ReportParameters { get { return fReportParameters; } }
        public TreeMapAxisConfiguration Rows { get { return fRows; } }
        public TreeMapAxisConfiguration Slice { get { return fSlice; } }
        public TreeMapMeasuresConfiguration Measures { get { return fMeasures; } }
    }
}
