using System.Collections.Generic;
using System.Xml;
using OlapFramework.Olap.MDX.Configuration;
using FrameworkBase.Exceptions;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    /// <summary>
    /// This is a configuration of all measures from an XML node
    /// </summary>
    public class TreeMapMeasuresConfiguration : TreeMapXmlElementConfigurationBase
    {
        /// <summary>
        /// List of hierarchies which represents measures
        /// </summary>
        List<TreeMapHierarchyConfiguration> fMeasures;

        /// <param name="aXmlNode">Node from report page configuration</param>
        public TreeMapMeasuresConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }

        /// <summary>
        /// The list is recreated on every Load. Every child that is not a comment or whitespace
        /// must be named Measure, otherwise an exception is thrown. A Measure without children adds
        /// null, so consumers must allow null entries. Only the first child of a Measure is read as
        /// its hierarchy, and further children are ignored.
        /// </summary>
        protected override void Load(XmlNode aXmlNode)
        {
            fMeasures = new List<TreeMapHierarchyConfiguration>();
            foreach (XmlNode node in aXmlNode)
            {
                if (node is XmlComment || node is XmlWhitespace)
                    continue;

                XmlNode cnode = node.ChildNodes[0];
                if (node.Name == "Measure")
                    fMeasures.Add(node.ChildNodes.Count == 0 ? null : new TreeMapHierarchyConfiguration(cnode));
                else
                    throw new ExceptionFramework(string.Format("Wrong child node name(\"{0}\") in <Measures> node", node.Name), ExceptionKind.BadMethodCalling);
            }
        }

        /// <summary>
        /// List of hierarchies which represents measures
        /// </summary>
        public List<TreeMapHierarchyConfiguration> Measures { get { return fMeasures; } }
    }
}
