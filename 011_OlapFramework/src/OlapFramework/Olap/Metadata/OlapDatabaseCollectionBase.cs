/*
 * Base for the collection of database metadata. It adds no parameters; it only sets the
 * orDatabases request kind on the base request and uses the XML node name Databases.
 */
namespace OlapFramework.Olap.Metadata
{
	using System;
	using OlapFramework.AdomdClient;
	using OlapFramework.Olap.DataPortal;
	using OlapFramework.Olap.DataPortal.Parameters;

	public abstract class OlapDatabaseCollectionBase : OlapMetadataCollectionBase
	{
		public OlapDatabaseCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType) : base(aConnectionInfo, aItemType)
		{
		}

		protected override OlapDataPortalParameterMetadata FetchProcessBegin()
		{
			OlapDataPortalParameterMetadata parameterMetadata = base.FetchProcessBegin();
			parameterMetadata.RequestKind = OlapRequestKind.orDatabases;
			return parameterMetadata;
		}

		protected override string XmlNodeName => "Databases";
	}
}
