// Stand-in for the AMO core (Microsoft.AnalysisServices): MiningModel, a mining model of a mining structure.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A mining model of a mining structure.</summary>
    public sealed class MiningModel : ProcessableMajorObject, ICloneable
    {
        #region Fields
        internal string algorithm;
        internal MiningModelColumnCollection columns;
        internal TranslationCollection translations;
        internal string filter;
        internal bool allowDrillThrough = false;
        #endregion

        private void Initialize()
        {
            columns = new MiningModelColumnCollection(this);
            translations = new TranslationCollection(this);
        }

        /// <summary>Creates an object without ID and name.</summary>
        public MiningModel()
        {
            Initialize();
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public MiningModel(string name, string id) : base(name, id)
        {
            Initialize();
        }

        #region Properties
        /// <summary>The owner.</summary>
        [Browsable(false), XmlIgnore]
        public new MiningStructure Parent
        {
            get { return (MiningStructure)base.Parent; }
        }
        /// <summary>The owner, or null.</summary>
        internal MiningStructure ParentOrNull
        {
            get { return (MiningStructure)base.Parent; }
        }

        /// <summary>The owner; an exception when there is none.</summary>
        internal MiningStructure ParentOrException
        {
            get
            {
                if (base.Parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MiningStructure));
                }
                return (MiningStructure)base.Parent;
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
        /// <summary>The algorithm.</summary>
        public string Algorithm
        {
            get { return algorithm; } set { algorithm = value; }
        }

        /// <summary>The columns.</summary>
        public MiningModelColumnCollection Columns
        {
            get { return columns; }
        }

        /// <summary>The translations.</summary>
        public TranslationCollection Translations
        {
            get { return translations; }
        }

        /// <summary>The filter.</summary>
        public string Filter
        {
            get { return filter; } set { filter = value; }
        }

        /// <summary>The allow drill through.</summary>
        public bool AllowDrillThrough
        {
            get { return allowDrillThrough; } set { allowDrillThrough = value; }
        }

        /// <summary>The key column of the model, or null.</summary>
        [Browsable(false), XmlIgnore]
        public MiningModelColumn KeyColumn
        {
            get
            {
                foreach (MiningModelColumn column in columns)
                {
                    if (column.IsKey)
                    {
                        return column;
                    }
                }
                return null;
            }
        }

        /// <summary>The model column (nested ones included) built on the structure column, or null.</summary>
        internal MiningModelColumn FindRelatedColumn(MiningStructureColumn structureColumn)
        {
            foreach (MiningModelColumn column in columns)
            {
                if (Utils.AreIDsEqual(column.SourceColumnID, structureColumn.ID))
                {
                    return column;
                }
                foreach (MiningModelColumn nested in column.Columns)
                {
                    if (Utils.AreIDsEqual(nested.SourceColumnID, structureColumn.ID))
                    {
                        return nested;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new MiningModel();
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
