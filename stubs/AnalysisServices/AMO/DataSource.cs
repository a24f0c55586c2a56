// Stand-in for the AMO core (Microsoft.AnalysisServices): DataSource, a data source of a database.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A data source of a database.</summary>
    public abstract class DataSource : MajorObject, IMajorObject
    {
        #region Fields
        internal string connectionString;
        internal ImpersonationInfo impersonationInfo;
        internal TimeSpan timeout = TimeSpan.Zero;
        internal DataSourcePermissionCollection dataSourcePermissions;
        #endregion

        private void Initialize()
        {
            dataSourcePermissions = new DataSourcePermissionCollection(this);
        }

        /// <summary>Creates an object without ID and name.</summary>
        protected DataSource()
        {
            Initialize();
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        protected DataSource(string name, string id) : base(name, id)
        {
            Initialize();
        }

        #region Properties
        /// <summary>The owner.</summary>
        [Browsable(false), XmlIgnore]
        public new Database Parent
        {
            get { return (Database)base.Parent; }
        }
        /// <summary>The owner, or null.</summary>
        internal Database ParentOrNull
        {
            get { return (Database)base.Parent; }
        }

        /// <summary>The owner; an exception when there is none.</summary>
        internal Database ParentOrException
        {
            get
            {
                if (base.Parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                return (Database)base.Parent;
            }
        }

        /// <summary>The database the object lives in.</summary>
        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get { return AncestorGet<Database>(); }
        }

        /// <summary>The server the object lives on.</summary>
        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get { return AncestorGet<Server>(); }
        }
        /// <summary>The connection string.</summary>
        public string ConnectionString
        {
            get { return connectionString; } set { connectionString = value; }
        }

        /// <summary>The impersonation info.</summary>
        public ImpersonationInfo ImpersonationInfo
        {
            get { return impersonationInfo; } set { impersonationInfo = value; }
        }

        /// <summary>The timeout.</summary>
        public TimeSpan Timeout
        {
            get { return timeout; } set { timeout = value; }
        }

        /// <summary>The data source permissions.</summary>
        public DataSourcePermissionCollection DataSourcePermissions
        {
            get { return dataSourcePermissions; }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public abstract DataSource Clone();

        /// <summary>Copies the connection settings to the destination.</summary>
        protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
        {
            base.CopyTo(destination, forceBodyLoading);
            DataSource obj = (DataSource)destination;
            obj.connectionString = connectionString;
            obj.impersonationInfo = impersonationInfo == null ? null : impersonationInfo.Clone();
            obj.timeout = timeout;
        }

        #endregion

        /// <summary>DataSources of every kind are scripted and referenced as DataSource.</summary>
        Type IMajorObject.BaseType
        {
            get { return typeof(DataSource); }
        }
    }
}
