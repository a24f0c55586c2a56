/*
 * Base for one database metadata object, identified by the CATALOG_NAME column for both ID and
 * caption, with image index 1. Seen through IOlapDataBase, its database name is its own ID.
 */
namespace OlapFramework.Olap.Metadata
{
	using System.Xml;
	using OlapFramework.AdomdClient;
	using OlapFramework.Olap.Attributes;
	using OlapFramework.Olap.DataPortal;
	using OlapFramework.Olap.DataPortal.Parameters;
	using OlapFramework.Olap.Metadata.OlapInterfaces;

	[MetadataObject("CATALOG_NAME", "CATALOG_NAME", null)]
	public abstract class OlapDatabaseObjectBase : OlapMetadataObjectBase, IOlapDataBase
	{
		private const int IMAGE_INDEX_OFFSET = 1;

		public OlapDatabaseObjectBase(string aID, string aCaption) : base(aID, aCaption)
		{
		}

		/// <summary>
		/// Because this XML constructor is private, classes derived outside this type can only
		/// chain to the ID and caption constructor.
		/// </summary>
		private OlapDatabaseObjectBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
		}

		protected override string XmlNodeName => "Database";

		public override int ImageIndex => IMAGE_INDEX_OFFSET;

		string IOlapDataBase.Database => ID;
	}
}
