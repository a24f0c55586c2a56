using System.Xml;
using OlapFramework.Business.Filter;
using OlapFramework.Olap.MDX.Configuration;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    /// <summary>
    /// This class is a configuration of an Axis of OLAP querry
    /// </summary>
    public class TreeMapAxisConfiguration : TreeMapXmlElementConfigurationBase
    {
        /// <summary>
        /// This is a hierarchies configuration
        /// </summary>
        TreeMapHierarchiesConfiguration fHierarchies;

        /// <param name="aXmlNode">Node from report page configuration</param>
        public TreeMapAxisConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }

        /// <summary>
        /// Only the Hierarchies child is kept. Filters, SortOrders and any unknown element are
        /// skipped. If several Hierarchies nodes appear, the last one wins, and if none appears
        /// Hierarchies stays null.
        /// </summary>
        protected override void Load(XmlNode aXmlNode)
        {
            foreach (XmlNode node in aXmlNode)
            {
                if (node is XmlComment || node is XmlWhitespace)
                    continue;

                if (node.Name == "Hierarchies")
                {
                    fHierarchies = new TreeMapHierarchiesConfiguration(node);
                    continue;
                }
                // Filters and SortOrders are recognised here only so that they are skipped
                // explicitly.
                if (node.Name == "Filters")
                {
                    continue;
                }
                if (node.Name == "SortOrders")
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// This is hierarchy configuration
        /// </summary>
        public TreeMapHierarchiesConfiguration Hierarchies { get { return fHierarchies; } }
    }
}
