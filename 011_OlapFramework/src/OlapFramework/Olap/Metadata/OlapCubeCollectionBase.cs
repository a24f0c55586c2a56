/*
 * Base for a collection of cube metadata scoped to one database. The database name given at
 * construction is sent as the Database parameter of an orCubes request built on the base request,
 * and is also exposed through IOlapDataBase.
 */
namespace OlapFramework.Olap.Metadata
{
	using System;
	using OlapFramework.AdomdClient;
	using OlapFramework.Olap.DataPortal;
	using OlapFramework.Olap.DataPortal.Parameters;
	using OlapFramework.Olap.Metadata.OlapInterfaces;

	public abstract class OlapCubeCollectionBase : OlapMetadataCollectionBase, IOlapDataBase
	{
		private string _Database;

		public OlapCubeCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType, string aDatabase) : base(aConnectionInfo, aItemType)
		{
			_Database = aDatabase;
		}

		protected override OlapDataPortalParameterMetadata FetchProcessBegin()
		{
			OlapDataPortalParameterMetadata parameterMetadata = base.FetchProcessBegin();
			parameterMetadata.RequestKind = OlapRequestKind.orCubes;
			parameterMetadata.Parameters.Add("Database", _Database);
			return parameterMetadata;
		}

		protected override string XmlNodeName => "Cubes";

		public string Database => _Database;
	}
}
