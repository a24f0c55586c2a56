// Stand-in for the AMO core (Microsoft.AnalysisServices): Level, a level of a user hierarchy, built on a dimension attribute.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml.Serialization;

    /// <summary>A level of a user hierarchy, built on a dimension attribute.</summary>
    public sealed class Level : NamedComponent, ICloneable
    {
        #region Fields
        private string sourceAttributeID;
        private TranslationCollection translations;
        #endregion

        /// <summary>Creates a level without name.</summary>
        public Level()
        {
            translations = new TranslationCollection(this);
        }

        /// <summary>Creates the level with the name and the ID.</summary>
        public Level(string name, string id) : base(name, id)
        {
            translations = new TranslationCollection(this);
        }

        /// <summary>The ID of the dimension attribute the level is built on.</summary>
        public string SourceAttributeID
        {
            get { return sourceAttributeID; }
            set { sourceAttributeID = Utils.Trim(value); }
        }

        /// <summary>The translations.</summary>
        public TranslationCollection Translations
        {
            get { return translations; }
        }

        /// <summary>The hierarchy the level belongs to.</summary>
        [XmlIgnore]
        public new Hierarchy Parent
        {
            get { return (Hierarchy)base.Parent; }
        }

        /// <summary>The dimension attribute, or null.</summary>
        [XmlIgnore]
        public DimensionAttribute SourceAttribute
        {
            get { return SourceAttributeOrNull; }
        }

        /// <summary>The dimension attribute, or null.</summary>
        internal DimensionAttribute SourceAttributeOrNull
        {
            get
            {
                Hierarchy hierarchy = Parent;
                Dimension dimension = hierarchy == null ? null : hierarchy.Parent;
                return dimension == null || sourceAttributeID == null ? null : dimension.Attributes.Find(sourceAttributeID);
            }
        }

        /// <summary>Checks that the source attribute is known.</summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }
            if (Parent != null && Parent.Parent != null && SourceAttributeOrNull == null)
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.DimensionAttribute, sourceAttributeID, "SourceAttributeID"));
                return false;
            }
            return true;
        }

        /// <summary>Makes a copy.</summary>
        public Level Clone()
        {
            Level copy = new Level();
            CopyTo(copy);
            copy.sourceAttributeID = sourceAttributeID;
            translations.CopyTo(copy.translations);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
