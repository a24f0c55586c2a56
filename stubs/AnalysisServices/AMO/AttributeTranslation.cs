// Stand-in for the AMO core (Microsoft.AnalysisServices): AttributeTranslation, the translation of a dimension attribute, with the column its member captions come from.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The translation of a dimension attribute, with the column its member captions come from.</summary>
    public sealed class AttributeTranslation : Translation, ICloneable
    {
        #region Fields
        private DataItem captionColumn;
        #endregion

        /// <summary>Creates an empty translation.</summary>
        public AttributeTranslation()
        {
        }

        /// <summary>Creates the translation for the language (LCID).</summary>
        public AttributeTranslation(int language) : base(language)
        {
        }

        /// <summary>The column the member captions in the language come from.</summary>
        public DataItem CaptionColumn
        {
            get { return captionColumn; }
            set { captionColumn = DataItem.ChangeValue(this, captionColumn, value); }
        }

        /// <summary>Makes a copy.</summary>
        public new AttributeTranslation Clone()
        {
            AttributeTranslation copy = new AttributeTranslation();
            CopyTo(copy);
            copy.CaptionColumn = captionColumn == null ? null : captionColumn.Clone();
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
