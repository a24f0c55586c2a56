// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdSchemaGuid, the GUIDs that name the schema rowsets.
namespace OlapFramework.AdomdClient
{
    using System;

    /// <summary>The GUIDs of the schema rowsets, and the DISCOVER request types and restrictions they stand for.</summary>
    public sealed class AdomdSchemaGuid
    {
        /// <summary>DBSCHEMA_CATALOGS: the databases of the server.</summary>
        public static readonly Guid Catalogs = new Guid("c8b52211-5cf3-11ce-ade5-00aa0044773d");

        private AdomdSchemaGuid()
        {
        }

        /// <summary>The DISCOVER request type of the schema GUID.</summary>
        internal static string RequestTypeGet(Guid schema)
        {
            if (schema == Catalogs)
            {
                return "DBSCHEMA_CATALOGS";
            }
            throw new ArgumentException("Unknown schema rowset " + schema.ToString() + ".", "schema");
        }

        /// <summary>The restriction columns of the request type, in their order.</summary>
        internal static string[] RestrictionsGet(string requestType)
        {
            return requestType == "DBSCHEMA_CATALOGS" ? new string[] { "CATALOG_NAME" } : new string[0];
        }
    }
}
