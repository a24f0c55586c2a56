// Stand-in for the AMO core (Microsoft.AnalysisServices): AttributeTranslationCollection, the translations of a dimension attribute.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The translations of a dimension attribute.</summary>
    public sealed class AttributeTranslationCollection : TranslationCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal AttributeTranslationCollection(IModelComponent parent) : base(parent)
        {
        }

        /// <summary>Adds the translation; returns its index.</summary>
        public int Add(AttributeTranslation item)
        {
            return base.Add(item);
        }

        /// <summary>Makes the translation for the language and adds it.</summary>
        public new AttributeTranslation Add(int language)
        {
            return (AttributeTranslation)base.Add(language);
        }

        /// <summary>The translation at the index.</summary>
        public new AttributeTranslation this[int index]
        {
            get { return (AttributeTranslation)base[index]; }
        }

        /// <summary>The translation for the language, or null.</summary>
        public new AttributeTranslation FindByLanguage(int language)
        {
            return (AttributeTranslation)GetItem(language.ToString(System.Globalization.CultureInfo.InvariantCulture), false, null);
        }

        protected override Type ItemsType
        {
            get { return typeof(AttributeTranslation); }
        }
    }
}
