// Stand-in for an Analysis Services server: LocalServer, the in-process seam the ADOMD client and the AMO core call (the server itself is not written yet).
namespace OlapFramework.AdomdClient.Server
{
    using System.Collections;
    using System.Data;

    /// <summary>
    /// The in-process server behind the ADOMD client and AMO's Server. A session is opened on a data source
    /// (a file of the sample-data folder, or a .cub path); requests name the session. XMLA errors come back
    /// as AdomdErrorResponseException, an unknown data source as AdomdConnectionException.
    /// </summary>
    internal static class LocalServer
    {
        #region Constants
        /// <summary>The message when no server answers.</summary>
        internal const string ServerNotAvailable = "server not available";
        #endregion

        #region Sessions
        /// <summary>Opens a session on the data source, with the catalog as current database; returns its ID.</summary>
        internal static string SessionOpen(string dataSource, string catalog)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }

        /// <summary>Closes the session, dropping what its open transaction wrote.</summary>
        internal static void SessionClose(string sessionId)
        {
        }

        /// <summary>The version the server reports, e.g. "10.50.1600.1".</summary>
        internal static string ServerVersionGet(string sessionId)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }
        #endregion

        #region Requests
        /// <summary>Answers the schema rowset (DISCOVER request type) with the restrictions (column name to value).</summary>
        internal static DataTable Discover(string sessionId, string catalog, string requestType, IDictionary restrictions)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }

        /// <summary>Executes the statement (MDX or XMLA command) and returns the answer as MDDataSet XML (empty root for a command).</summary>
        internal static string Execute(string sessionId, string catalog, string statement)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }

        /// <summary>Begins a transaction on the session.</summary>
        internal static void TransactionBegin(string sessionId)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }

        /// <summary>Keeps what the session's transaction wrote.</summary>
        internal static void TransactionCommit(string sessionId)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }

        /// <summary>Drops what the session's transaction wrote.</summary>
        internal static void TransactionRollback(string sessionId)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }
        #endregion

        #region AMO
        /// <summary>Reads the databases of the data source into the AMO server.</summary>
        internal static void AmoServerLoad(Microsoft.AnalysisServices.Server server, string dataSource)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }

        /// <summary>Keeps the AMO object's definition (e.g. a role changed through Update) in the data file.</summary>
        internal static void AmoObjectSave(Microsoft.AnalysisServices.MajorObject obj)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }

        /// <summary>Executes an XMLA command sent through AMO; returns the XMLA answer.</summary>
        internal static string AmoExecute(string dataSource, string command)
        {
            throw new AdomdConnectionException(ServerNotAvailable);
        }
        #endregion
    }
}
