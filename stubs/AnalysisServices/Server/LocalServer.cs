// Stand-in for an Analysis Services server: LocalServer, the in-process server the ADOMD client and the AMO core call; it reads its databases from XML data files.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// The in-process server behind the ADOMD client and AMO's Server. A session is opened on a data source
    /// (a file of the sample-data folder, or a .cub path); requests name the session. XMLA errors come back
    /// as AdomdErrorResponseException, an unknown data source as AdomdConnectionException.
    /// </summary>
    internal static class LocalServer
    {
        #region Constants
        /// <summary>The message when no server answers.</summary>
        internal const string ServerNotAvailable = "A connection cannot be made. Ensure that the server is running.";
        /// <summary>The appSettings key and environment variable naming the folder of data files.</summary>
        internal const string DataFolderSetting = "OLAP_STANDIN_DATA";
        /// <summary>The version reported when the data file names none: Analysis Services 2005 SP2.</summary>
        internal const string DefaultVersion = "9.00.3042.00";
        private const int ErrorCode = unchecked((int)0x80040E14);
        private const string EmptyAnswer = "<root xmlns=\"urn:schemas-microsoft-com:xml-analysis:empty\" />";
        #endregion

        #region Fields
        private static readonly object sync = new object();
        private static readonly Dictionary<string, List<ServerDatabase>> files = new Dictionary<string, List<ServerDatabase>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, XmlDocument> documents = new Dictionary<string, XmlDocument>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, ServerSession> sessions = new Dictionary<string, ServerSession>();
        #endregion

        #region Sessions
        /// <summary>Opens a session on the data source, with the catalog as current database; returns its ID.</summary>
        internal static string SessionOpen(string dataSource, string catalog)
        {
            lock (sync)
            {
                string file = FileGet(dataSource);
                List<ServerDatabase> databases = DatabasesLoad(file);
                if (!string.IsNullOrEmpty(catalog) && databases.Find(delegate(ServerDatabase d) { return string.Equals(d.Name, catalog, StringComparison.OrdinalIgnoreCase); }) == null)
                {
                    throw ErrorCreate("Either the user does not have access to the " + catalog + " database, or the database does not exist.");
                }
                string id = Guid.NewGuid().ToString().ToUpperInvariant();
                sessions[id] = new ServerSession { File = file, Catalog = catalog };
                return id;
            }
        }

        /// <summary>Closes the session, dropping what its open transaction wrote.</summary>
        internal static void SessionClose(string sessionId)
        {
            lock (sync)
            {
                ServerSession session;
                if (sessionId != null && sessions.TryGetValue(sessionId, out session))
                {
                    if (session.Undo != null)
                    {
                        TransactionRollback(sessionId);
                    }
                    sessions.Remove(sessionId);
                }
            }
        }

        /// <summary>The version the server reports, e.g. "9.00.3042.00".</summary>
        internal static string ServerVersionGet(string sessionId)
        {
            lock (sync)
            {
                string version = documents[SessionGet(sessionId).File].DocumentElement.GetAttribute("Version");
                return string.IsNullOrEmpty(version) ? DefaultVersion : version;
            }
        }
        #endregion

        #region Requests
        /// <summary>Answers the schema rowset (DISCOVER request type) with the restrictions (column name to value).</summary>
        internal static DataTable Discover(string sessionId, string catalog, string requestType, IDictionary restrictions)
        {
            lock (sync)
            {
                ServerSession session = SessionGet(sessionId);
                return ServerRowsets.RowsetGet(files[session.File], catalog ?? session.Catalog, ServerVersionGet(sessionId), requestType, restrictions);
            }
        }

        /// <summary>Executes the statement (MDX SELECT, DRILLTHROUGH or UPDATE CUBE, or on a .cub the XMLA batch that creates it) and returns the answer as MDDataSet XML (a rowset for DRILLTHROUGH, an empty root for UPDATE CUBE and a batch).</summary>
        internal static string Execute(string sessionId, string catalog, string statement)
        {
            lock (sync)
            {
                ServerSession session = SessionGet(sessionId);
                try
                {
                    return ExecutePrivate(session, catalog, statement);
                }
                catch (Exception exception)
                {
                    if (exception is AdomdException)
                    {
                        throw;
                    }
                    throw new AdomdErrorResponseException("The server could not evaluate the statement: " + exception.Message, ErrorCode, "Analysis Services stand-in");
                }
            }
        }

        private static string ExecutePrivate(ServerSession session, string catalog, string statement)
        {
            if (statement != null && statement.TrimStart().StartsWith("<"))
            {
                if (!session.File.EndsWith(".cub", StringComparison.OrdinalIgnoreCase))
                {
                    throw ErrorCreate("The server runs XMLA batches only to create a local cube.");
                }
                ServerLocalCube.BatchRun(session.File, statement);
                files.Remove(session.File);
                documents.Remove(session.File);
                return EmptyAnswer;
            }
            {
                MdxQuery query = MdxParser.QueryParse(statement ?? string.Empty);
                ServerDatabase database = DatabaseGet(session.File, catalog ?? session.Catalog);
                ServerCube cube = database.CubeFind(query.Cube);
                if (cube == null)
                {
                    throw ErrorCreate("Query (MDX): The cube either does not exist or has not been processed: " + query.Cube + ".");
                }
                MdxEvaluator evaluator = new MdxEvaluator(cube);
                switch (query.Kind)
                {
                    case "DRILLTHROUGH":
                        return evaluator.DrillthroughRun(query);
                    case "UPDATE":
                        List<KeyValuePair<ServerFact, double[]>> undo = session.Undo ?? new List<KeyValuePair<ServerFact, double[]>>();
                        int start = undo.Count;
                        try
                        {
                            evaluator.UpdateRun(query, undo);
                        }
                        catch
                        {
                            UndoApply(session.File, undo, start);
                            throw;
                        }
                        return EmptyAnswer;
                    default:
                        return evaluator.SelectRun(query);
                }
            }
        }

        /// <summary>Begins a transaction on the session.</summary>
        internal static void TransactionBegin(string sessionId)
        {
            lock (sync)
            {
                ServerSession session = SessionGet(sessionId);
                if (session.Undo != null)
                {
                    throw ErrorCreate("A transaction is already open in the session.");
                }
                session.Undo = new List<KeyValuePair<ServerFact, double[]>>();
            }
        }

        /// <summary>Keeps what the session's transaction wrote.</summary>
        internal static void TransactionCommit(string sessionId)
        {
            lock (sync)
            {
                TransactionCheck(SessionGet(sessionId)).Undo = null;
            }
        }

        /// <summary>Drops what the session's transaction wrote.</summary>
        internal static void TransactionRollback(string sessionId)
        {
            lock (sync)
            {
                ServerSession session = TransactionCheck(SessionGet(sessionId));
                UndoApply(session.File, session.Undo, 0);
                session.Undo = null;
            }
        }
        #endregion

        #region Model
        /// <summary>The databases of the data source, as read from its data file (the read API for AMO's Server.Connect).</summary>
        internal static List<ServerDatabase> DatabasesGet(string dataSource)
        {
            lock (sync)
            {
                return DatabasesLoad(FileGet(dataSource));
            }
        }

        /// <summary>Replaces the roles of the database and writes them back to the data file.</summary>
        internal static void RolesSave(string dataSource, string database, List<ServerRole> roles)
        {
            lock (sync)
            {
                string file = FileGet(dataSource);
                ServerDatabase db = DatabaseGet(file, database);
                db.Roles.Clear();
                db.Roles.AddRange(roles);
                db.RolesWrite();
                documents[file].Save(file);
            }
        }
        #endregion

        #region AMO
        /// <summary>Reads the databases and the version of the data source into the AMO server.</summary>
        internal static void AmoServerLoad(Microsoft.AnalysisServices.Server server, string dataSource)
        {
            lock (sync)
            {
                ServerAmo.ServerLoad(server, DatabasesGet(dataSource));
                string version = documents[FileGet(dataSource)].DocumentElement.GetAttribute("Version");
                server.version = string.IsNullOrEmpty(version) ? DefaultVersion : version;
            }
        }

        /// <summary>Keeps the roles of the AMO object's database (e.g. after a role or permission Update) in the data file.</summary>
        internal static void AmoObjectSave(Microsoft.AnalysisServices.MajorObject obj)
        {
            Microsoft.AnalysisServices.IMajorObject major = (Microsoft.AnalysisServices.IMajorObject)obj;
            Microsoft.AnalysisServices.Database db = obj as Microsoft.AnalysisServices.Database ?? major.ParentDatabase;
            if (db == null || major.ParentServer == null)
            {
                throw ErrorCreate("The server keeps only the definitions of database objects.");
            }
            RolesSave(major.ParentServer.DataSource, db.Name, ServerAmo.RolesRead(db));
        }

        /// <summary>Executes an XMLA command sent through AMO: a Statement runs as MDX, Delete is accepted (AMO's Drop then keeps the roles left); returns the XMLA answer.</summary>
        internal static string AmoExecute(string dataSource, string command)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(command);
            XmlElement root = document.DocumentElement;
            string answer;
            try
            {
                if (root.LocalName == "Statement")
                {
                    string session = SessionOpen(dataSource, null);
                    try
                    {
                        answer = Execute(session, null, root.InnerText);
                    }
                    finally
                    {
                        SessionClose(session);
                    }
                }
                else if (root.LocalName == "Delete")
                {
                    DatabasesGet(dataSource);
                    answer = EmptyAnswer;
                }
                else
                {
                    throw ErrorCreate("The " + root.LocalName + " command is not supported by the server.");
                }
            }
            catch (AdomdException exception)
            {
                answer = "<root xmlns=\"urn:schemas-microsoft-com:xml-analysis:empty\"><Exception xmlns=\"urn:schemas-microsoft-com:xml-analysis:exception\" /><Messages xmlns=\"urn:schemas-microsoft-com:xml-analysis:exception\"><Error ErrorCode=\"" + ErrorCode + "\" Description=\"" + System.Security.SecurityElement.Escape(exception.Message) + "\" Source=\"Analysis Services stand-in\" /></Messages></root>";
            }
            return "<return xmlns=\"urn:schemas-microsoft-com:xml-analysis\">" + answer + "</return>";
        }
        #endregion

        #region Helpers
        /// <summary>The XMLA error raised for a request the server cannot answer.</summary>
        internal static AdomdErrorResponseException ErrorCreate(string message)
        {
            return new AdomdErrorResponseException(message, ErrorCode, "Analysis Services stand-in");
        }

        /// <summary>The folder of data files: the OLAP_STANDIN_DATA setting (appSettings, then environment), else Data beside this assembly.</summary>
        internal static string DataFolderGet()
        {
            string folder = ConfigurationManager.AppSettings[DataFolderSetting];
            if (string.IsNullOrEmpty(folder))
            {
                folder = Environment.GetEnvironmentVariable(DataFolderSetting);
            }
            return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetDirectoryName(typeof(LocalServer).Assembly.Location), "Data") : folder;
        }

        /// <summary>The data file of the data source: the .cub path itself, or "name.xml" in the data folder.</summary>
        internal static string FileGet(string dataSource)
        {
            if (string.IsNullOrEmpty(dataSource))
            {
                throw new AdomdConnectionException(ServerNotAvailable);
            }
            if (dataSource.EndsWith(".cub", StringComparison.OrdinalIgnoreCase))
            {
                return Path.GetFullPath(dataSource);
            }
            string name = dataSource.Trim();
            if (name == "." || string.Equals(name, "(local)", StringComparison.OrdinalIgnoreCase))
            {
                name = "localhost";
            }
            string file = name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 ? Path.Combine(DataFolderGet(), name + ".xml") : null;
            if (file == null || !File.Exists(file))
            {
                throw new AdomdConnectionException(ServerNotAvailable);
            }
            return file;
        }

        /// <summary>The databases of the data file, read once; a .cub file that does not exist yet holds none.</summary>
        private static List<ServerDatabase> DatabasesLoad(string file)
        {
            List<ServerDatabase> databases;
            if (files.TryGetValue(file, out databases))
            {
                return databases;
            }
            XmlDocument document = new XmlDocument();
            databases = new List<ServerDatabase>();
            try
            {
                if (File.Exists(file))
                {
                    document.Load(file);
                }
                else
                {
                    document.LoadXml("<Server Version=\"" + DefaultVersion + "\" />");
                }
                foreach (XmlElement d in document.DocumentElement.SelectNodes("Database"))
                {
                    databases.Add(ServerDatabase.Load(d, File.Exists(file) ? File.GetLastWriteTime(file) : DateTime.Now));
                }
            }
            catch (Exception exception)
            {
                if (exception is AdomdErrorResponseException)
                {
                    throw;
                }
                throw new AdomdConnectionException("The data file " + file + " cannot be read: " + exception.Message, exception);
            }
            files[file] = databases;
            documents[file] = document;
            return databases;
        }

        internal static ServerDatabase DatabaseGet(string file, string catalog)
        {
            List<ServerDatabase> databases = DatabasesLoad(file);
            ServerDatabase database = string.IsNullOrEmpty(catalog) ? (databases.Count > 0 ? databases[0] : null)
                : databases.Find(delegate(ServerDatabase d) { return string.Equals(d.Name, catalog, StringComparison.OrdinalIgnoreCase); });
            if (database == null)
            {
                throw ErrorCreate("Either the user does not have access to the " + catalog + " database, or the database does not exist.");
            }
            return database;
        }

        private static ServerSession SessionGet(string sessionId)
        {
            ServerSession session;
            if (sessionId == null || !sessions.TryGetValue(sessionId, out session))
            {
                throw ErrorCreate("The session " + sessionId + " does not exist; it may have been closed.");
            }
            return session;
        }

        private static ServerSession TransactionCheck(ServerSession session)
        {
            if (session.Undo == null)
            {
                throw ErrorCreate("There is no open transaction in the session.");
            }
            return session;
        }

        /// <summary>Restores the fact values saved in the undo log from the position on, newest first; rows the log added are removed.</summary>
        private static void UndoApply(string file, List<KeyValuePair<ServerFact, double[]>> undo, int start)
        {
            for (int i = undo.Count - 1; i >= start; i--)
            {
                if (undo[i].Value != null)
                {
                    undo[i].Value.CopyTo(undo[i].Key.Values, 0);
                    continue;
                }
                foreach (ServerDatabase database in files[file])
                {
                    database.Cubes.ForEach(delegate(ServerCube c) { c.Facts.Remove(undo[i].Key); });
                }
            }
            undo.RemoveRange(start, undo.Count - start);
        }
        #endregion
    }
}
