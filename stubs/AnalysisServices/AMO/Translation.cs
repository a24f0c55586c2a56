// Stand-in for the AMO core (Microsoft.AnalysisServices): Translation, the caption of an object in a language.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The caption of an object in a language.</summary>
    public class Translation : ModelComponent, ICloneable
    {
        #region Fields
        internal int language;
        internal string caption;
        internal string description;
        internal string displayFolder;
        #endregion

        /// <summary>Creates an empty translation.</summary>
        public Translation()
        {
        }

        /// <summary>Creates the translation for the language (LCID).</summary>
        public Translation(int language)
        {
            this.language = language;
        }

        /// <summary>The language (LCID).</summary>
        public int Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>The caption in the language.</summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>The description in the language.</summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>The display folder in the language.</summary>
        public string DisplayFolder
        {
            get { return displayFolder; }
            set { displayFolder = value; }
        }

        protected internal override string FriendlyName
        {
            get { return caption; }
        }

        protected internal override string KeyForCollection
        {
            get { return language.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>Copies language, caption, description and display folder.</summary>
        public Translation CopyTo(Translation obj)
        {
            base.CopyTo(obj);
            obj.language = language;
            obj.caption = caption;
            obj.description = description;
            obj.displayFolder = displayFolder;
            return obj;
        }

        /// <summary>Makes a copy.</summary>
        public Translation Clone()
        {
            return CopyTo(new Translation());
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
