// Stand-in for the AMO core (Microsoft.AnalysisServices): TranslationCollection, the translations of an object.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The translations of an object.</summary>
    public class TranslationCollection : ModelComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal TranslationCollection(IModelComponent parent) : base(parent)
        {
        }

        /// <summary>Adds the translation; returns its index.</summary>
        public int Add(Translation item)
        {
            return base.Add(item);
        }

        /// <summary>Makes the translation for the language and adds it.</summary>
        public Translation Add(int language)
        {
            Translation item = ItemsType == typeof(Translation) ? new Translation(language) : new AttributeTranslation(language);
            base.Add(item);
            return item;
        }

        /// <summary>The translation at the index.</summary>
        public new Translation this[int index]
        {
            get { return (Translation)base[index]; }
        }

        /// <summary>The translation for the language, or null.</summary>
        public Translation FindByLanguage(int language)
        {
            return (Translation)GetItem(language.ToString(System.Globalization.CultureInfo.InvariantCulture), false, null);
        }

        protected override Type ItemsType
        {
            get { return typeof(Translation); }
        }
    }
}
