// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdUtils, the schema-rowset helper the executor calls.
namespace OlapFramework.AdomdClient
{
    using System.Collections.Specialized;
    using System.Data;

    /// <summary>Reads schema rowsets by their DISCOVER request type.</summary>
    internal static class AdomdUtils
    {
        /// <summary>The rows of the schema rowset (e.g. "MDSCHEMA_CUBES") under the restrictions (column name to value).</summary>
        internal static DataRowCollection GetRows(AdomdConnection connection, string schemaName, ListDictionary restrictions)
        {
            return connection.SchemaDataSetGet(schemaName, restrictions).Tables[0].Rows;
        }
    }
}
