/*
 * A level node in the designer tree, built from an ID and caption or from XML.
 * ChildCollectionCreate returns null and EstimatedChildrenCount is fixed at zero.
 */
using System.Xml;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap;

namespace LorsaZo.Olap.Designer
{
	public class DesignerLevelObject : OlapLevelObjectBase
	{
		public DesignerLevelObject(string aID, string aCaption) : base(aID, aCaption)
		{
		}

		public DesignerLevelObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
		}

		public override int EstimatedChildrenCount
		{
			get
			{
				return 0;
			}
		}

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			return null;
		}
	}
}
