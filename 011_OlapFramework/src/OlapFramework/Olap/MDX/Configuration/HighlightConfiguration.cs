/*
 * Collects the ID attribute of each Measure child of the given element into a list, in document
 * order, skipping comments, whitespace and other element names.
 */
using System.Collections;
using System.Xml;

using FrameworkBase.Utils;

namespace OlapFramework.Olap.MDX.Configuration
{

   
    #region Класс HighlightConfiguration
    /// <summary>
    /// Класс задаёт список идентификаторов мер, выделяемых в отчёте.
    /// </summary>
    public class HighlightConfiguration : XmlElementConfigurationBase
    {
        public HighlightConfiguration(XmlNode aXmlNode)
            : base(aXmlNode)
        {            
        }

        readonly ArrayList _configurations = new ArrayList();

        protected override void Load(XmlNode aXmlNode)
        {
            foreach(XmlNode _node in aXmlNode.ChildNodes)
                if (!(_node is System.Xml.XmlComment) && !(_node is System.Xml.XmlWhitespace))
                {
                    if (_node.Name == "Measure")
                    {
                            // A Measure without an ID attribute adds null rather than being
                            // skipped, so list entries can be null.
                            string _id = XmlUtils.AttributeStringGet(_node, "ID", null);
                            _configurations.Add(_id);
                    }
                }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by a caller alter this
        /// configuration.
        /// </summary>
        public ArrayList Measures
        {
            get { return _configurations; }
        }
    }
    #endregion
}
