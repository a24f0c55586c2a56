/*
 * The hierarchy collection for the designer tree. It is created for a database, cube and dimension
 * with the designer hierarchy type constant, or restored from XML.
 */
using System.Xml;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Designer
{
	public class DesignerHierarchyCollection : OlapHierarchyCollectionBase
	{
		public DesignerHierarchyCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_DesignerHierarchyObject, aDatabase, aCube, aDimension)
		{
		}

		public DesignerHierarchyCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
			: base(aConnectionInfo, aXmlNode)
		{
		}
	}
}
