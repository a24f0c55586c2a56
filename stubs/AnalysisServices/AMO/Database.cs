// Stand-in for the AMO core (Microsoft.AnalysisServices): Database, a database of a server.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A database of a server.</summary>
    public sealed class Database : ProcessableMajorObject, IMajorObject, ICloneable
    {
        /// <summary>Creates an object without ID and name.</summary>
        public Database()
        {
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        public Database(string name) : base(name)
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public Database(string name, string id) : base(name, id)
        {
        }

        #region Properties
        /// <summary>The owner.</summary>
        [Browsable(false), XmlIgnore]
        public new Server Parent
        {
            get { return (Server)base.Parent; }
        }
        /// <summary>The owner, or null.</summary>
        internal Server ParentOrNull
        {
            get { return (Server)base.Parent; }
        }

        /// <summary>The owner; an exception when there is none.</summary>
        internal Server ParentOrException
        {
            get
            {
                if (base.Parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }
                return (Server)base.Parent;
            }
        }

        /// <summary>The database the object lives in.</summary>
        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get { return this as Database ?? AncestorGet<Database>(); }
        }

        /// <summary>The server the object lives on.</summary>
        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get { return AncestorGet<Server>(); }
        }
        private DatabaseBody Body
        {
            get { return (DatabaseBody)base.Body; }
        }

        /// <summary>The dimensions.</summary>
        public DimensionCollection Dimensions
        {
            get { return Body.dimensions; }
        }

        /// <summary>The cubes.</summary>
        public CubeCollection Cubes
        {
            get { return Body.cubes; }
        }

        /// <summary>The mining structures.</summary>
        public MiningStructureCollection MiningStructures
        {
            get { return Body.miningStructures; }
        }

        /// <summary>The data sources.</summary>
        public DataSourceCollection DataSources
        {
            get { return Body.dataSources; }
        }

        /// <summary>The data source views.</summary>
        public DataSourceViewCollection DataSourceViews
        {
            get { return Body.dataSourceViews; }
        }

        /// <summary>The accounts.</summary>
        public AccountCollection Accounts
        {
            get { return Body.accounts; }
        }

        /// <summary>The roles.</summary>
        public RoleCollection Roles
        {
            get { return Body.roles; }
        }

        /// <summary>The database permissions.</summary>
        public DatabasePermissionCollection DatabasePermissions
        {
            get { return Body.databasePermissions; }
        }

        /// <summary>The translations.</summary>
        public TranslationCollection Translations
        {
            get { return Body.translations; }
        }

        /// <summary>The aggregation prefix.</summary>
        public string AggregationPrefix
        {
            get { return Body.aggregationPrefix; } set { Body.aggregationPrefix = value; }
        }

        /// <summary>The collation.</summary>
        public string Collation
        {
            get { return Body.collation; } set { Body.collation = value; }
        }

        /// <summary>The language.</summary>
        public int Language
        {
            get { return Body.language; } set { Body.language = value; }
        }

        /// <summary>The estimated size.</summary>
        public long EstimatedSize
        {
            get { return Body.estimatedSize; } set { Body.estimatedSize = value; }
        }

        /// <summary>The processing priority.</summary>
        public int ProcessingPriority
        {
            get { return Body.processingPriority; } set { Body.processingPriority = value; }
        }

        /// <summary>The read write mode.</summary>
        public ReadWriteMode ReadWriteMode
        {
            get { return Body.readWriteMode; } set { Body.readWriteMode = value; }
        }

        /// <summary>The visible.</summary>
        public bool Visible
        {
            get { return Body.visible; } set { Body.visible = value; }
        }
        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new Database();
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
            body = new DatabaseBody(this);
        }
        #endregion
    }
}
