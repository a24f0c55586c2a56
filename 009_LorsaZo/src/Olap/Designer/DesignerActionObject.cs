/*
 * An action node in the designer tree, built from an ID and caption or from XML.
 * ChildCollectionCreate returns null and EstimatedChildrenCount is fixed at zero.
 */
using System.Xml;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Designer
{
	public class DesignerActionObject : OlapActionObjectBase
	{
		#region Constructors

		public DesignerActionObject(string aID, string aCaption)
			: base(aID, aCaption)
		{
		}

		public DesignerActionObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
			: base(aConnectionInfo, aXmlNode)
		{
		}

		#endregion
		
		#region Protected Methods

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			return null;
		}

		#endregion

		#region Public Properties

		public override int EstimatedChildrenCount
		{
			get
			{
				return 0;
			}
		}

		#endregion
	}
}
