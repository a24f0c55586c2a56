/*
 * The action collection for the designer tree. It is built either from a database, cube, action
 * type and coordinate scope, tagged with the designer action type constant, or from an XML node.
 */
using System.Xml;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;


namespace LorsaZo.Olap.Designer
{
	public class DesignerActionCollection : OlapActionCollectionBase
	{
		public DesignerActionCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, 
										string aCube, OlapActionType aActionType, 
										OlapCoordinateType aCoordinateType, string aCoordinate)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_DesignerActionObject, 
					aDatabase, aCube, aActionType, aCoordinateType, aCoordinate)
		{
		}

		public DesignerActionCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
			: base(aConnectionInfo, aXmlNode)
		{
		}
	}
}
