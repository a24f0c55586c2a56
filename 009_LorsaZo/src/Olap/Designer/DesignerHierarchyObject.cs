/*
 * A hierarchy node in the designer tree whose child collection is a DesignerLevelCollection scoped
 * to its database, cube, dimension and own ID. Levels can also be attached directly through
 * ChildLevelAdd.
 */
using System.Xml;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;

namespace LorsaZo.Olap.Designer
{
	public class DesignerHierarchyObject : OlapHierarchyObjectBase
	{
		public DesignerHierarchyObject(string aID, string aCaption)   : base(aID, aCaption) { }

		public DesignerHierarchyObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
		}

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			return new DesignerLevelCollection(ConnectionInfo, Database, Cube, Dimension, ID);
		}
    }
}
