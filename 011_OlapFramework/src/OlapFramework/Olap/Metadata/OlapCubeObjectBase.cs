/*
 * Base for one cube metadata object. Description, IsPerspective and LastDataUpdate are read from
 * result columns, and Database is taken from the owning collection. It parents dimension objects:
 * ChildDimensionAdd attaches a dimension and stamps it with this cube's ID and database. Seen
 * through IOlapCube, the cube name is the ID.
 */
namespace OlapFramework.Olap.Metadata
{
	using System;
	using System.Xml;
	using OlapFramework.AdomdClient;
	using OlapFramework.Olap.Attributes;
	using OlapFramework.Olap.DataPortal;
	using OlapFramework.Olap.DataPortal.Parameters;
	using OlapFramework.Olap.MDX;
	using OlapFramework.Olap.Metadata.OlapInterfaces;

	[MetadataObject("CUBE_NAME", "CUBE_NAME", "CUBE_CHILDREN_COUNT_NOTXMLA")]
	public abstract class OlapCubeObjectBase : OlapMetadataObjectBase, IOlapCube, IOlapDataBase
	{
		private const int IMAGE_INDEX_OFFSET = 2;

		private string _Database;
		private string _Description;
		private bool _IsPerspective;
		private DateTime _LastDataUpdate;

		public OlapCubeObjectBase(string aID, string aCaption) : base(aID, aCaption)
		{
		}

		public OlapCubeObjectBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
		}

		protected override string XmlNodeName => "Cube";

		public void ChildDimensionAdd(OlapDimensionObjectBase aDimension)
		{
			ChildAdd(aDimension);
			// Cube and database are copied once, after ChildAdd. Reassigning this cube's Database
			// later does not change dimensions that were already added.
			aDimension.Cube = ID;
			aDimension.Database = Database;
		}

		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Database")]
		public string Database
		{
			get => _Database; 
			set => _Database = value;
		}

		[MetadataObjectProperty(InitSource.srcDataPortalResult, "DESCRIPTION")]
		public string Description
		{
			get => _Description; 
			set => _Description = value;
		}

		public override int ImageIndex => IMAGE_INDEX_OFFSET;

		[MetadataObjectProperty(InitSource.srcDataPortalResult, "CUBE_IS_PERSPECTIVE")]
		public bool IsPerspective
		{
			get => _IsPerspective;
			set => _IsPerspective = value;
		}

		[MetadataObjectProperty(InitSource.srcDataPortalResult, "LAST_DATA_UPDATE")]
		public DateTime LastDataUpdate
		{
			get => _LastDataUpdate;
			set => _LastDataUpdate = value;
		}

		string IOlapCube.Cube => ID;
	}
}
