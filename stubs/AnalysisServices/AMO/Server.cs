// Stand-in for the AMO core (Microsoft.AnalysisServices): Server, an Analysis Services server, here the in-process LocalServer.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data.Common;
    using System.Xml;
    using System.Xml.Serialization;
    using OlapFramework.AdomdClient.Server;

    /// <summary>
    /// The server named by the connection string's Data Source (or by the string itself). Connect reads its
    /// databases from the in-process server; Update keeps an object's definition there, Drop and Execute send
    /// XMLA commands to it.
    /// </summary>
    public sealed class Server : MajorObject, IMajorObject, ICloneable
    {
        #region Fields
        private const string EngineNamespace = "http://schemas.microsoft.com/analysisservices/2003/engine";
        private string connectionString;
        private bool connected;
        internal string version;
        private readonly DatabaseCollection databases;
        private readonly RoleCollection roles;
        #endregion

        /// <summary>Creates a server that is not connected.</summary>
        public Server()
        {
            databases = new DatabaseCollection(this);
            roles = new RoleCollection(this);
        }

        #region Properties
        /// <summary>The connection string given to Connect.</summary>
        [Browsable(false), XmlIgnore]
        public string ConnectionString
        {
            get { return connectionString; }
        }

        /// <summary>Tells whether Connect has succeeded and Disconnect has not been called since.</summary>
        [Browsable(false), XmlIgnore]
        public bool Connected
        {
            get { return connected; }
        }

        /// <summary>The version the server reports (set when Connect reads the server).</summary>
        [Browsable(false), XmlIgnore]
        public string Version
        {
            get { return version; }
        }

        /// <summary>The databases of the server.</summary>
        public DatabaseCollection Databases
        {
            get { return databases; }
        }

        /// <summary>The server roles.</summary>
        public RoleCollection Roles
        {
            get { return roles; }
        }

        /// <summary>The data source: the Data Source of the connection string, or the string itself when it names only a server.</summary>
        internal string DataSource
        {
            get
            {
                if (connectionString == null || connectionString.IndexOf('=') < 0)
                {
                    return connectionString;
                }
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = connectionString;
                object value;
                return builder.TryGetValue("Data Source", out value) ? Convert.ToString(value) : null;
            }
        }
        #endregion

        #region Methods
        /// <summary>Connects to the server and reads its databases.</summary>
        public void Connect(string connectionString)
        {
            this.connectionString = connectionString;
            databases.Clear();
            roles.Clear();
            string dataSource = DataSource;
            Name = ID = dataSource;
            LocalServer.AmoServerLoad(this, dataSource);
            connected = true;
        }

        /// <summary>Ends the connection.</summary>
        public void Disconnect()
        {
            connected = false;
        }

        /// <summary>Ends the connection; the session flag makes no difference to the in-process server.</summary>
        public void Disconnect(bool endSession)
        {
            Disconnect();
        }

        /// <summary>Sends the XMLA command (e.g. a Statement) and returns the server's results.</summary>
        public XmlaResultCollection Execute(string command)
        {
            ConnectedCheck();
            return XmlaResultCollection.Parse(LocalServer.AmoExecute(DataSource, command));
        }

        /// <summary>Merges the source partitions into the target on the server.</summary>
        internal void MergePartitions(IEnumerable sources, Partition target)
        {
            CommandSend("MergePartitions", delegate(XmlWriter writer)
            {
                writer.WriteStartElement("Sources");
                foreach (Partition source in sources)
                {
                    writer.WriteStartElement("Source");
                    ((IMajorObject)source).WriteRef(writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteStartElement("Target");
                ((IMajorObject)target).WriteRef(writer);
                writer.WriteEndElement();
            });
        }

        /// <summary>Keeps the object's definition on the server.</summary>
        internal void ObjectUpdate(MajorObject obj)
        {
            ConnectedCheck();
            LocalServer.AmoObjectSave(obj);
        }

        /// <summary>Drops the object on the server and removes it from its collection; the roles of its database are kept in the data file.</summary>
        internal void ObjectDrop(MajorObject obj, DropOptions options)
        {
            Database database = obj is Database ? null : ((IMajorObject)obj).ParentDatabase;
            CommandSend("Delete", delegate(XmlWriter writer)
            {
                writer.WriteStartElement("Object");
                ((IMajorObject)obj).WriteRef(writer);
                writer.WriteEndElement();
                if (options == DropOptions.IgnoreFailures)
                {
                    writer.WriteElementString("IgnoreFailures", "true");
                }
            });
            if (obj.ParentCollection != null)
            {
                obj.ParentCollection.Remove(obj, options == DropOptions.AlterOrDeleteDependents);
            }
            if (database != null)
            {
                LocalServer.AmoObjectSave(database);
            }
        }

        /// <summary>Sends an XMLA command; an error among the results is thrown as OperationException.</summary>
        private void CommandSend(string command, Action<XmlWriter> contentWrite)
        {
            ConnectedCheck();
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                writer.WriteStartElement(command, EngineNamespace);
                contentWrite(writer);
                writer.WriteEndElement();
            }
            XmlaResultCollection results = Execute(text.ToString());
            foreach (XmlaResult result in results)
            {
                foreach (XmlaMessage message in result.Messages)
                {
                    if (message is XmlaError)
                    {
                        throw new OperationException(results);
                    }
                }
            }
        }

        private void ConnectedCheck()
        {
            if (!connected)
            {
                throw new InvalidOperationException(SR.InvalidOperation_NoConnectedParentServer);
            }
        }

        /// <summary>Ends the connection when the server is disposed.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Disconnect();
            }
            base.Dispose(disposing);
        }

        /// <summary>A server is not copied: this returns a new server with the same ID and name.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            Server obj = new Server();
            CopyTo(obj, forceBodyLoading);
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone(true);
        }
        #endregion

        #region IMajorObject
        void IMajorObject.CreateBody()
        {
            body = new MajorObjectBody(this);
        }

        bool IMajorObject.DependsOn(IMajorObject obj)
        {
            return false;
        }

        void IMajorObject.WriteRef(XmlWriter writer)
        {
        }

        Type IMajorObject.BaseType
        {
            get { return typeof(Server); }
        }

        ObjectReference IMajorObject.ObjectReference
        {
            get { return new ObjectReference(); }
        }

        Database IMajorObject.ParentDatabase
        {
            get { return null; }
        }

        Server IMajorObject.ParentServer
        {
            get { return this; }
        }

        string IMajorObject.Path
        {
            get { return string.Empty; }
        }
        #endregion
    }
}
