// Stand-in for the AMO core (Microsoft.AnalysisServices): Dimension, a dimension of a database.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A dimension of a database.</summary>
    public sealed class Dimension : ProcessableMajorObject, ICloneable
    {
        #region Fields
        internal DimensionAttributeCollection attributes;
        internal HierarchyCollection hierarchies;
        internal TranslationCollection translations;
        internal DimensionPermissionCollection dimensionPermissions;
        internal DimensionType type = DimensionType.Regular;
        internal Binding source;
        internal string dataSourceViewID;
        internal UnknownMemberBehavior unknownMember = UnknownMemberBehavior.None;
        internal string unknownMemberName;
        internal int language = 0;
        internal string collation;
        internal ErrorConfiguration errorConfiguration;
        internal string miningModelID;
        internal string attributeAllMemberName;
        internal string dependsOnDimensionID;
        internal MdxMissingMemberMode mdxMissingMemberMode;
        #endregion

        private void Initialize()
        {
            attributes = new DimensionAttributeCollection(this);
            hierarchies = new HierarchyCollection(this);
            translations = new TranslationCollection(this);
            dimensionPermissions = new DimensionPermissionCollection(this);
        }

        /// <summary>Creates an object without ID and name.</summary>
        public Dimension()
        {
            Initialize();
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        public Dimension(string name) : base(name)
        {
            Initialize();
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public Dimension(string name, string id) : base(name, id)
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
        /// <summary>The attributes.</summary>
        public DimensionAttributeCollection Attributes
        {
            get { return attributes; }
        }

        /// <summary>The hierarchies.</summary>
        public HierarchyCollection Hierarchies
        {
            get { return hierarchies; }
        }

        /// <summary>The translations.</summary>
        public TranslationCollection Translations
        {
            get { return translations; }
        }

        /// <summary>The dimension permissions.</summary>
        public DimensionPermissionCollection DimensionPermissions
        {
            get { return dimensionPermissions; }
        }

        /// <summary>The type.</summary>
        public DimensionType Type
        {
            get { return type; } set { type = value; }
        }

        /// <summary>The source.</summary>
        public Binding Source
        {
            get { return source; } set { source = value; }
        }

        /// <summary>The data source view i d.</summary>
        public string DataSourceViewID
        {
            get { return dataSourceViewID; } set { dataSourceViewID = value; }
        }

        /// <summary>The unknown member.</summary>
        public UnknownMemberBehavior UnknownMember
        {
            get { return unknownMember; } set { unknownMember = value; }
        }

        /// <summary>The unknown member name.</summary>
        public string UnknownMemberName
        {
            get { return unknownMemberName; } set { unknownMemberName = value; }
        }

        /// <summary>The language.</summary>
        public int Language
        {
            get { return language; } set { language = value; }
        }

        /// <summary>The collation.</summary>
        public string Collation
        {
            get { return collation; } set { collation = value; }
        }

        /// <summary>The error configuration.</summary>
        public ErrorConfiguration ErrorConfiguration
        {
            get { return errorConfiguration; } set { errorConfiguration = value; }
        }

        /// <summary>The mining model i d.</summary>
        public string MiningModelID
        {
            get { return miningModelID; } set { miningModelID = value; }
        }

        /// <summary>The caption of the All member of the attribute hierarchies.</summary>
        public string AttributeAllMemberName
        {
            get { return attributeAllMemberName; }
            set { attributeAllMemberName = value; }
        }

        /// <summary>The ID of the dimension this one depends on.</summary>
        public string DependsOnDimensionID
        {
            get { return dependsOnDimensionID; }
            set { dependsOnDimensionID = Utils.Trim(value); }
        }

        /// <summary>What MDX does with a member of the dimension that does not exist.</summary>
        public MdxMissingMemberMode MdxMissingMemberMode
        {
            get { return mdxMissingMemberMode; }
            set { mdxMissingMemberMode = value; }
        }

        /// <summary>The data source view the dimension reads, or null.</summary>
        [Browsable(false), XmlIgnore]
        public DataSourceView DataSourceView
        {
            get { Database database = ParentDatabase; return database == null || dataSourceViewID == null ? null : database.DataSourceViews.Find(dataSourceViewID); }
        }

        /// <summary>The attribute whose usage is Key, or null.</summary>
        [Browsable(false), XmlIgnore]
        public DimensionAttribute KeyAttribute
        {
            get
            {
                foreach (DimensionAttribute attribute in attributes)
                {
                    if (attribute.Usage == AttributeUsage.Key)
                    {
                        return attribute;
                    }
                }
                return null;
            }
        }

        /// <summary>Tells whether an attribute has the usage Parent.</summary>
        [Browsable(false), XmlIgnore]
        public bool IsParentChild
        {
            get
            {
                foreach (DimensionAttribute attribute in attributes)
                {
                    if (attribute.Usage == AttributeUsage.Parent)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>The mining model a data-mining dimension is built on, or null.</summary>
        internal MiningModel MiningModelOrNull
        {
            get
            {
                Database database = ParentOrNull;
                if (database == null || miningModelID == null)
                {
                    return null;
                }
                foreach (MiningStructure structure in database.MiningStructures)
                {
                    MiningModel model = structure.MiningModels.Find(miningModelID);
                    if (model != null)
                    {
                        return model;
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
            MajorObject obj = new Dimension();
            CopyTo(obj, forceBodyLoading);
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone(true);
        }
        #endregion
    }
}
