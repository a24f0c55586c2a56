using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    /// <summary>
    /// This is a configuration for a list of hierarchies loaded from an XML node
    /// </summary>
    public class TreeMapHierarchiesConfiguration : TreeMapXmlElementConfigurationBase, IEnumerable
    {
        /// <summary>
        /// This is a list of configuration of hierarchies
        /// </summary>
        List<TreeMapHierarchyConfiguration> fHierarchies = new List<TreeMapHierarchyConfiguration>();

        /// <param name="aXmlNode">Node from report page configuration</param>
        public TreeMapHierarchiesConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }

        /// <summary>
        /// Keeps Hierarchy elements in document order and ignores other names without error. That
        /// order drives the grouping in TreeMapDimensionsConfiguration. The list comes from a field
        /// initializer, which runs before the base constructor, so it already exists if Load is
        /// reached from there.
        /// </summary>
        protected override void Load(XmlNode aXmlNode)
        {
            foreach (XmlNode node in aXmlNode)
            {
                if (node is XmlComment || node is XmlWhitespace)
                    continue;

                if (node.Name == "Hierarchy")
                {
                    //Creation of hierarchy 
                    fHierarchies.Add(new TreeMapHierarchyConfiguration(node));
                }
            }
        }


        /// <summary>
        /// This is a count of loaded hierarchies
        /// </summary>
        public int Count { get { return fHierarchies.Count; } }

        /// <summary>
        /// This is a list of configuration of hierarchies
        /// </summary>
        public List<TreeMapHierarchyConfiguration> Hierarchies { get { return fHierarchies; } }

        /// <summary>
        /// This returns configuration of a hierarchy with a particular index in the list
        /// <param name="aIndex">Index of the hierarchy in the list of hierarchies</param>
        /// </summary>
        public TreeMapHierarchyConfiguration this[int aIndex]
        {
            get { return fHierarchies[aIndex]; }
            // Assigning replaces the entry in the same list that Hierarchies returns.
            set { fHierarchies[aIndex] = value; }
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return fHierarchies.GetEnumerator();
        }

        #endregion
    }
}
