/*
 * A dimension node in the designer tree, built from an ID and caption or from XML. Its children
 * are a DesignerHierarchyCollection scoped to this dimension's ID within the same database and
 * cube.
 */
using System.Xml;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap;

namespace LorsaZo.Olap.Designer
{
	public class DesignerDimensionObject : OlapDimensionObjectBase
	{
		public DesignerDimensionObject(string aID, string aCaption)  : base(aID, aCaption)  { }
		public DesignerDimensionObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode) { }

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			return new DesignerHierarchyCollection(ConnectionInfo, Database, Cube, ID);
		}
	}
}
