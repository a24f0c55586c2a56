/*
 * Reads one element's report-level attributes: the cube name and three flags for hiding empty
 * columns, hiding empty rows and visual totals.
 */
using System.Xml;
using FrameworkBase.Utils;

namespace OlapFramework.Olap.MDX.Configuration
{
    public class ReportParametersConfiguration:XmlElementConfigurationBase
    {        
        private string _cubeName;
        private bool _hideEmptyColumns;
        private bool _hideEmptyRows;
        private bool _visualTotals;

        public ReportParametersConfiguration(XmlNode aXmlNode) : base(aXmlNode)
        {
            
        }
        protected override void Load(XmlNode aXmlNode)
        {           
            // Absent attributes give an empty cube name rather than null and false for every flag,
            // so a bare element switches all three options off.
            _cubeName= XmlUtils.AttributeStringGet(aXmlNode,"Cube",string.Empty) ;
            _hideEmptyColumns = XmlUtils.AttributeBoolGet(aXmlNode, "HideEmptyColumns", false);
            _hideEmptyRows = XmlUtils.AttributeBoolGet(aXmlNode, "HideEmptyRows", false);
            _visualTotals = XmlUtils.AttributeBoolGet(aXmlNode, "VisualTotals", false);
        }

        #region Properties
        public string CubeName
        {
            get { return _cubeName; }
        }
        public bool HideEmptyColumns
        {
            get { return _hideEmptyColumns;}
        }
        public bool HideEmptyRows
        {
            get { return _hideEmptyRows; }
        }
        public bool VisualTotals
        {
            get { return _visualTotals; }
        }        
        #endregion
    }
}
