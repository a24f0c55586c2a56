/*
 * A plain measure node in the designer tree, built from an ID and caption or from XML. It adds
 * nothing to OlapMeasureObjectBase and is the base of DesignerCalculationObject.
 */
using System.Xml;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap;

namespace LorsaZo.Olap.Designer
{
	public class DesignerMeasureObject : OlapMeasureObjectBase
	{
        public DesignerMeasureObject(string aID, string aCaption)
            : base(aID, aCaption)
        {
        }

        public DesignerMeasureObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
            : base(aConnectionInfo, aXmlNode)
        {
        }
	}
}
