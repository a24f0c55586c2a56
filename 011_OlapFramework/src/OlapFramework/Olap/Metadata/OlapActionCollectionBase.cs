/*
 * Base for collections of action metadata fetched for one database and cube, filtered by action
 * type and a coordinate with its coordinate type. The first constructor stores these filter
 * values. FetchProcessBegin copies them into the request parameters under the orActions request
 * kind. The filters and an Action string are exposed read-only through the action, cube and
 * database interfaces.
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

	public abstract class OlapActionCollectionBase : OlapMetadataCollectionBase, IOlapAction, IOlapCube, IOlapDataBase
	{
		/// <summary>
		/// When the XML constructor is used, no filter value is assigned in this class, so these
		/// initializers apply: empty strings, oatAll and octCell.
		/// </summary>
		private string _Action = string.Empty;
		private OlapActionType _ActionType = OlapActionType.oatAll;
		private string _Coordinate = string.Empty;
		private OlapCoordinateType _CoordinateType = OlapCoordinateType.octCell;
		private string _Cube = string.Empty;
		private string _Database = string.Empty;

		public OlapActionCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType, string aDatabase, string aCube, OlapActionType aActionType, OlapCoordinateType aCoordinateType, string aCoordinate) : base(aConnectionInfo, aItemType)
		{
			this._Database = aDatabase;
			this._Cube = aCube;
			this._ActionType = aActionType;
			this._CoordinateType = aCoordinateType;
			this._Coordinate = aCoordinate;
		}

		public OlapActionCollectionBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
		}

		protected override OlapDataPortalParameterMetadata FetchProcessBegin()
		{
			// Builds on the base request and adds the five filter values by name. CoordinateType
			// is read through the property rather than the field, which gives the same value.
			OlapDataPortalParameterMetadata parameterMetadata = base.FetchProcessBegin();
			parameterMetadata.RequestKind = OlapRequestKind.orActions;
			parameterMetadata.Parameters.Add("Database", _Database);
			parameterMetadata.Parameters.Add("Cube", _Cube);
			parameterMetadata.Parameters.Add("ActionType", _ActionType);
			parameterMetadata.Parameters.Add("Coordinate", _Coordinate);
			parameterMetadata.Parameters.Add("CoordinateType", CoordinateType);
			return parameterMetadata;
		}

		protected override string XmlNodeName => "Actions";

		public string Action => this._Action;

		public OlapActionType ActionType => this._ActionType;

		public string Coordinate => this._Coordinate;

		public OlapCoordinateType CoordinateType => this._CoordinateType;

		public string Cube => this._Cube;

		public string Database => this._Database;
	}
}
