// Stand-in for the AMO core (Microsoft.AnalysisServices): Cube, a cube of a database.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A cube of a database.</summary>
    public sealed class Cube : ProcessableMajorObject, IMajorObject, ICloneable
    {
        /// <summary>Creates an object without ID and name.</summary>
        public Cube()
        {
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        public Cube(string name) : base(name)
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public Cube(string name, string id) : base(name, id)
        {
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
        private CubeBody Body
        {
            get { return (CubeBody)base.Body; }
        }

        /// <summary>The actions.</summary>
        public ActionCollection Actions
        {
            get { return Body.actions; }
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

        /// <summary>The cube permissions.</summary>
        public CubePermissionCollection CubePermissions
        {
            get { return Body.cubePermissions; }
        }

        /// <summary>The dimensions.</summary>
        public CubeDimensionCollection Dimensions
        {
            get { return Body.dimensions; }
        }

        /// <summary>The error configuration.</summary>
        public ErrorConfiguration ErrorConfiguration
        {
            get { return Body.errorConfiguration; } set { Body.errorConfiguration = value; }
        }

        /// <summary>The estimated rows.</summary>
        public long EstimatedRows
        {
            get { return Body.estimatedRows; } set { Body.estimatedRows = value; }
        }

        /// <summary>The kpis.</summary>
        public KpiCollection Kpis
        {
            get { return Body.kpis; }
        }

        /// <summary>The language.</summary>
        public int Language
        {
            get { return Body.language; } set { Body.language = value; }
        }

        /// <summary>The mdx scripts.</summary>
        public MdxScriptCollection MdxScripts
        {
            get { return Body.mdxScripts; }
        }

        /// <summary>The measure groups.</summary>
        public MeasureGroupCollection MeasureGroups
        {
            get { return Body.measureGroups; }
        }

        /// <summary>The perspectives.</summary>
        public PerspectiveCollection Perspectives
        {
            get { return Body.perspectives; }
        }

        /// <summary>The proactive caching.</summary>
        public ProactiveCaching ProactiveCaching
        {
            get { return Body.proactiveCaching; } set { Body.proactiveCaching = value; }
        }

        /// <summary>The processing mode.</summary>
        public ProcessingMode ProcessingMode
        {
            get { return Body.processingMode; } set { Body.processingMode = value; }
        }

        /// <summary>The processing priority.</summary>
        public int ProcessingPriority
        {
            get { return Body.processingPriority; } set { Body.processingPriority = value; }
        }

        /// <summary>The script error handling mode.</summary>
        public ScriptErrorHandlingMode ScriptErrorHandlingMode
        {
            get { return Body.scriptErrorHandlingMode; } set { Body.scriptErrorHandlingMode = value; }
        }

        /// <summary>The source.</summary>
        public DataSourceViewBinding Source
        {
            get { return Body.source; } set { Body.source = value; }
        }

        /// <summary>The storage location.</summary>
        public string StorageLocation
        {
            get { return Body.storageLocation; } set { Body.storageLocation = value; }
        }

        /// <summary>The storage mode.</summary>
        public StorageMode StorageMode
        {
            get { return Body.storageMode; } set { Body.storageMode = value; }
        }

        /// <summary>The translations.</summary>
        public TranslationCollection Translations
        {
            get { return Body.translations; }
        }

        /// <summary>The visible.</summary>
        public bool Visible
        {
            get { return Body.visible; } set { Body.visible = value; }
        }
        /// <summary>The data source of the data source view the cube reads, or null.</summary>
        [Browsable(false), XmlIgnore]
        public DataSource DataSource
        {
            get { return DataSourceView == null ? null : DataSourceView.DataSource; }
        }

        /// <summary>The data source view the cube reads, or null.</summary>
        [Browsable(false), XmlIgnore]
        public DataSourceView DataSourceView
        {
            get
            {
                Database database = ParentOrNull;
                return database == null || Source == null ? null : database.DataSourceViews.Find(Source.DataSourceViewID);
            }
        }

        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new Cube();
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
            body = new CubeBody(this);
        }
        #endregion
    }
}
