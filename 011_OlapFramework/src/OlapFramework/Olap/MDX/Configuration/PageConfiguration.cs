/*
 * Splits a page element into its parts: each child named ReportParameters, Highlight, Columns,
 * Rows or Slice goes to its own configuration class, and other children are ignored. A repeated
 * child replaces the earlier one, so the last occurrence wins. An absent child leaves its property
 * null. The three axes share AxisConfiguration and differ only in which field receives them.
 */
using System.Xml;

namespace OlapFramework.Olap.MDX.Configuration
{
    public class PageConfiguration : XmlElementConfigurationBase
    {        
        private AxisConfiguration _columnsConfiguration;
        private HighlightConfiguration _HighlightConfiguration;
        private ReportParametersConfiguration _reportParametersConfiguration;
        private AxisConfiguration _rowsConfiguration;
        private AxisConfiguration _sliceConfiguration;

        public PageConfiguration(XmlElement aXmlElement) : base(aXmlElement)
        {           
        }
        protected override void Load(XmlNode aXmlNode)
        {
            // Only nodes whose name matches a case are cast to XmlElement; text nodes are named
            // #text and so fall through without a cast.
            foreach (XmlNode _node in aXmlNode)
                if (!(_node is System.Xml.XmlComment) && !(_node is System.Xml.XmlWhitespace))
                {
                    switch (_node.Name)
                    {
                        case "ReportParameters":
                            _reportParametersConfiguration = new ReportParametersConfiguration((XmlElement)_node);
                            break;
                        case "Highlight":
                            _HighlightConfiguration = new HighlightConfiguration((XmlElement)_node);
                            break;
                        case "Columns":
                            _columnsConfiguration = new AxisConfiguration((XmlElement)_node);
                            break;
                        case "Rows":
                            _rowsConfiguration = new AxisConfiguration((XmlElement)_node);
                            break;
                        case "Slice":
                            _sliceConfiguration = new AxisConfiguration((XmlElement)_node);
                            break;
                    }
                }
        }

        #region Properties
        public AxisConfiguration Columns
        {
            get { return _columnsConfiguration; }
        }
        public HighlightConfiguration Highlight
        {
            get { return _HighlightConfiguration; }
        }
        public ReportParametersConfiguration ReportParameters
        {
            get { return _reportParametersConfiguration; }
        }
        public AxisConfiguration Rows
        {
            get { return _rowsConfiguration; }
        }
        public AxisConfiguration Slice
        {
            get { return _sliceConfiguration; }
        }        
        #endregion
    }
}
