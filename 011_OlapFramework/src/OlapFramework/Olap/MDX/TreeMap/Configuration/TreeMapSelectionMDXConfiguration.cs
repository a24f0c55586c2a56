using System;
using System.Xml;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    /// <summary>
    /// This is a configuration of hierarchy which has been selected by MDXStatement
    /// </summary>
    public class TreeMapSelectionMDXConfiguration : TreeMapXmlElementConfigurationBase
    {
        /// <summary>
        /// An MDX Statement
        /// </summary>
        string fMDXSet;

        /// <param name="aXmlNode">Node from axis configuration</param>
        public TreeMapSelectionMDXConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {
        }

        protected override void Load(XmlNode aXmlNode)
        {
            // InnerText joins the text of all descendants. Trimming drops the indentation and line
            // breaks around the set, so ToString returns just the set text.
            fMDXSet = aXmlNode.InnerText.Trim();
        }

        //Propperties
        /// <summary>
        /// An MDX Statement
        /// </summary>
        public string MDXSet { get { return fMDXSet; } }

        /// <summary>
        /// Returns an MDX Statement
        /// </summary>
        public override string ToString()
        {
            return fMDXSet;
        }
    }
}
