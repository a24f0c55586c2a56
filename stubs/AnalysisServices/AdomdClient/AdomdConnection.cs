// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdConnection, a session with an Analysis Services server (here the in-process LocalServer).
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Data;
    using System.Data.Common;
    using OlapFramework.AdomdClient.Server;

    /// <summary>A connection to the server named by "Data Source"; "Catalog" (or "Initial Catalog") names the current database.</summary>
    public sealed class AdomdConnection : IDisposable
    {
        #region Fields
        private string connectionString;
        private string catalog;
        private string sessionId;
        private ConnectionState state = ConnectionState.Closed;
        private AdomdTransaction transaction;
        #endregion

        #region Constructors
        /// <summary>Creates a closed connection.</summary>
        public AdomdConnection()
        {
        }

        /// <summary>Creates a closed connection with the connection string.</summary>
        public AdomdConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }
        #endregion

        #region Properties
        /// <summary>The connection string; it may be set only while the connection is closed.</summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set
            {
                if (state != ConnectionState.Closed)
                {
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                }
                connectionString = value;
                catalog = PropertyGet("Catalog") ?? PropertyGet("Initial Catalog");
            }
        }

        /// <summary>The current database: the one given in the connection string or by ChangeDatabase.</summary>
        public string Database
        {
            get { return catalog; }
        }

        /// <summary>The Catalog of the connection string, as changed by ChangeDatabase.</summary>
        internal string CatalogConnectionStringProperty
        {
            get { return catalog; }
        }

        /// <summary>The Data Source of the connection string.</summary>
        internal string DataSource
        {
            get { return PropertyGet("Data Source") ?? PropertyGet("DataSource"); }
        }

        /// <summary>The state of the connection.</summary>
        public ConnectionState State
        {
            get { return state; }
        }

        /// <summary>The version the server reports.</summary>
        public string ServerVersion
        {
            get
            {
                OpenCheck();
                return LocalServer.ServerVersionGet(sessionId);
            }
        }

        /// <summary>The session on the server.</summary>
        internal string SessionID
        {
            get { return sessionId; }
        }
        #endregion

        #region Methods
        /// <summary>Opens a session on the server.</summary>
        public void Open()
        {
            if (state == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            sessionId = LocalServer.SessionOpen(DataSource, catalog);
            state = ConnectionState.Open;
        }

        /// <summary>Closes the session; an open transaction is rolled back.</summary>
        public void Close()
        {
            if (state == ConnectionState.Closed)
            {
                return;
            }
            transaction = null;
            LocalServer.SessionClose(sessionId);
            sessionId = null;
            state = ConnectionState.Closed;
        }

        /// <summary>Makes the database current; an unknown database is an error of the server.</summary>
        public void ChangeDatabase(string database)
        {
            OpenCheck();
            ListDictionary restrictions = new ListDictionary();
            restrictions.Add("CATALOG_NAME", database);
            if (LocalServer.Discover(sessionId, null, "DBSCHEMA_CATALOGS", restrictions).Rows.Count == 0)
            {
                throw new AdomdErrorResponseException("Database '" + database + "' does not exist.");
            }
            catalog = database;
        }

        /// <summary>Begins a transaction; commands run in it until Commit or Rollback.</summary>
        public AdomdTransaction BeginTransaction()
        {
            OpenCheck();
            if (transaction != null && !transaction.IsCompleted)
            {
                throw new InvalidOperationException("A transaction is already open on the connection.");
            }
            LocalServer.TransactionBegin(sessionId);
            transaction = new AdomdTransaction(this);
            return transaction;
        }

        /// <summary>The schema rowset with the restrictions (in the order of the rowset's restriction columns), as a one-table DataSet.</summary>
        public DataSet GetSchemaDataSet(Guid schema, object[] restrictions)
        {
            OpenCheck();
            string requestType = AdomdSchemaGuid.RequestTypeGet(schema);
            ListDictionary list = new ListDictionary();
            string[] names = AdomdSchemaGuid.RestrictionsGet(requestType);
            for (int i = 0; restrictions != null && i < restrictions.Length && i < names.Length; i++)
            {
                if (restrictions[i] != null)
                {
                    list.Add(names[i], restrictions[i]);
                }
            }
            return SchemaDataSetGet(requestType, list);
        }

        /// <summary>The schema rowset named by its DISCOVER request type, as a one-table DataSet.</summary>
        internal DataSet SchemaDataSetGet(string requestType, IDictionary restrictions)
        {
            OpenCheck();
            DataTable table = LocalServer.Discover(sessionId, catalog, requestType, restrictions);
            DataSet result = new DataSet();
            result.Tables.Add(table);
            return result;
        }

        /// <summary>Tells whether the server is later than Analysis Services 2005 (version 10 or later).</summary>
        internal bool IsPostYukonProvider()
        {
            Version version = new Version(ServerVersion);
            return version.Major >= 10;
        }

        /// <summary>Ends the transaction the connection runs in.</summary>
        internal void TransactionEnd(AdomdTransaction ended)
        {
            if (transaction == ended)
            {
                transaction = null;
            }
        }

        /// <summary>Throws when the connection is not open.</summary>
        internal void OpenCheck()
        {
            if (state != ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
        }

        /// <summary>The value of the connection string property, or null.</summary>
        private string PropertyGet(string name)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString ?? string.Empty;
            object value;
            return builder.TryGetValue(name, out value) ? Convert.ToString(value) : null;
        }

        /// <summary>Closes the connection.</summary>
        public void Dispose()
        {
            Close();
        }
        #endregion
    }
}
