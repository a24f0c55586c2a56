// Stand-in for the AMO core (Microsoft.AnalysisServices): MiningStructure, a mining structure of a database.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A mining structure of a database.</summary>
    public sealed class MiningStructure : ProcessableMajorObject, IMajorObject, ICloneable
    {
        /// <summary>Creates an object without ID and name.</summary>
        public MiningStructure()
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public MiningStructure(string name, string id) : base(name, id)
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
        private MiningStructureBody Body
        {
            get { return (MiningStructureBody)base.Body; }
        }

        /// <summary>The collation.</summary>
        public string Collation
        {
            get { return Body.collation; } set { Body.collation = value; }
        }

        /// <summary>The columns.</summary>
        public MiningStructureColumnCollection Columns
        {
            get { return Body.columns; }
        }

        /// <summary>The error configuration.</summary>
        public ErrorConfiguration ErrorConfiguration
        {
            get { return Body.errorConfiguration; } set { Body.errorConfiguration = value; }
        }

        /// <summary>The holdout max cases.</summary>
        public long HoldoutMaxCases
        {
            get { return Body.holdoutMaxCases; } set { Body.holdoutMaxCases = value; }
        }

        /// <summary>The holdout max percent.</summary>
        public int HoldoutMaxPercent
        {
            get { return Body.holdoutMaxPercent; } set { Body.holdoutMaxPercent = value; }
        }

        /// <summary>The language.</summary>
        public int Language
        {
            get { return Body.language; } set { Body.language = value; }
        }

        /// <summary>The mining models.</summary>
        public MiningModelCollection MiningModels
        {
            get { return Body.miningModels; }
        }

        /// <summary>The permissions.</summary>
        public MiningStructurePermissionCollection Permissions
        {
            get { return Body.permissions; }
        }

        /// <summary>The source.</summary>
        public Binding Source
        {
            get { return Body.source; } set { Body.source = value; }
        }

        /// <summary>The translations.</summary>
        public TranslationCollection Translations
        {
            get { return Body.translations; }
        }
        /// <summary>The data source view the structure reads (when bound to one), or null.</summary>
        [Browsable(false), XmlIgnore]
        public DataSourceView DataSourceView
        {
            get
            {
                DataSourceViewBinding binding = Source as DataSourceViewBinding;
                Database database = ParentOrNull;
                return binding == null || database == null ? null : database.DataSourceViews.Find(binding.DataSourceViewID);
            }
        }

        /// <summary>The schema of the data source view the structure reads, or null.</summary>
        internal System.Data.DataSet SourceSchema
        {
            get { return DataSourceView == null ? null : DataSourceView.Schema; }
        }

        /// <summary>The cube dimension the structure reads (when bound to one), or null.</summary>
        [Browsable(false), XmlIgnore]
        public CubeDimension SourceCubeDimension
        {
            get { return Source is CubeDimensionBinding ? BindingResolver.GetCubeDimension(this, Source) : null; }
        }

        /// <summary>The cube the structure reads (when bound to a cube dimension), or null.</summary>
        [Browsable(false), XmlIgnore]
        public Cube SourceCube
        {
            get { return Source is CubeDimensionBinding ? BindingResolver.GetCube(this, Source) : null; }
        }

        /// <summary>The key column, or null.</summary>
        internal ScalarMiningStructureColumn PrimaryKeyColumn
        {
            get
            {
                foreach (MiningStructureColumn column in Columns)
                {
                    ScalarMiningStructureColumn scalar = column as ScalarMiningStructureColumn;
                    if (scalar != null && scalar.IsKey)
                    {
                        return scalar;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new MiningStructure();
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
            body = new MiningStructureBody(this);
        }
        #endregion
    }
}
