/*
 * Base for one action metadata object whose properties come from two sources named in their
 * attributes. ACTION_TYPE, CONTENT and DESCRIPTION come from the data portal result row.
 * Coordinate, CoordinateType, Cube and Database come from the owning collection. The class
 * attribute lists ACTION_NAME and ACTION_CAPTION. The image index is fixed at 0.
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

	[MetadataObject("ACTION_NAME", "ACTION_CAPTION")]
	public abstract class OlapActionObjectBase : OlapMetadataObjectBase, IOlapAction, IOlapCube, IOlapDataBase
	{
		private const int IMAGE_INDEX_OFFSET = 0;

		private OlapActionType _ActionType;
		private OlapCoordinateType _CoordinateType;
		private string _Content = string.Empty;
		private string _Coordinate = string.Empty;
		private string _Cube = string.Empty;
		private string _Database = string.Empty;
		private string _Description = string.Empty;

		public OlapActionObjectBase(string aID, string aCaption) : base(aID, aCaption)
		{
		}

		public OlapActionObjectBase(OlapConnectionInfo aConnection, XmlNode aXmlNode) : base(aConnection, aXmlNode)
		{
		}

		protected override string XmlNodeName => "Action";

		[MetadataObjectProperty(InitSource.srcDataPortalResult, "ACTION_TYPE")]
		public OlapActionType ActionType
		{
			get => _ActionType; 
			set => _ActionType = value;
		}

		[MetadataObjectProperty(InitSource.srcDataPortalResult, "CONTENT")]
		public string Content
		{
			get => _Content;
			set => _Content = value;
		}

		/// <summary>
		/// The owner-collection key matches a property of the same name on
		/// OlapActionCollectionBase, which holds the filter values that were sent with the fetch.
		/// </summary>
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Coordinate")]
		public string Coordinate
		{
			get => _Coordinate; 
			set => _Coordinate = value;
		}

		[MetadataObjectProperty(InitSource.srcOwnerCollection, "CoordinateType")]
		public OlapCoordinateType CoordinateType
		{
			get => _CoordinateType;
			set => _CoordinateType = value;
		}

		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Cube")]
		public string Cube
		{
			get => _Cube; 
			set => _Cube = value;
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

		/// <summary>
		/// Explicit interface member: seen through IOlapAction, the action name of a single object
		/// is its ID, whereas OlapActionCollectionBase returns its own Action field.
		/// </summary>
		string IOlapAction.Action => ID;
	}
}
