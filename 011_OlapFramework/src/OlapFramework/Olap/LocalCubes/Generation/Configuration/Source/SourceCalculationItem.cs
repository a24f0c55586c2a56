/*
 * Holds one calculated member taken from a source cube: caption, MDX text, optional ID, format
 * string and display folder path, saved through XmlSave properties. The main constructor applies
 * the settings first and then strips DISPLAY_FOLDER and FORMAT_STRING clauses from the MDX, so
 * values found in the MDX override the settings. ID falls back to Caption when unset, and
 * DisplayFolders splits the folder string on backslashes and caches the result.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;
using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
{
    [Serializable]
    [XmlTagName("SourceCalculation")]
    public class SourceCalculationItem : SourceObjectBase
    {
        #region private fields
        private string _Caption;
        private DestinationCalculationItem _Destination;
        private List<string> _DisplayFolders;
        private string _ID;
        private string _MDX;
        private string _DisplayFoldersString;
        private string _FormatString;
        #endregion

        #region Constructors

        public SourceCalculationItem()
        {
        }

        public SourceCalculationItem(string aCaption, string aMDX, CalculationSettings aCalculationSettings)
        {
            this._Caption = aCaption;
            if (aCalculationSettings != null)
            {
                this.FormatString = aCalculationSettings.FormatString;
                this.DisplayFoldersString = aCalculationSettings.DisplayFolder;
            }
            if (!string.IsNullOrEmpty(aMDX))
            {
                // Example: MDX `[Measures].[A]*2, FORMAT_STRING = "0.0"` sets FormatString to 0.0
                // and leaves `[Measures].[A]*2`. A clause matches only with a leading comma and a
                // double-quoted value. When several clauses match, the last one assigned wins.
                aMDX = REGEX_DISPLAY_FOLDER.Replace(aMDX, delegate(Match a)
                {
                    this.DisplayFoldersString = a.Groups["folder"].Value;
                    return string.Empty;
                });
                aMDX = REGEX_FORMAT_STRING.Replace(aMDX, (Match a) => {
                    this.FormatString = a.Groups["format"].Value;
                    return string.Empty;
                });
            }
            this._MDX = aMDX;
        }

        public SourceCalculationItem(string aCaption, string aMDX) : this(aCaption, aMDX, (CalculationSettings)null)
        {
        }

        /// <summary>
        /// This overload stores the MDX verbatim: no clauses are stripped, and format string and
        /// folders stay unset.
        /// </summary>
        public SourceCalculationItem(string aID, string aCaption, string aMDX)
        {
            _ID = aID;
            _Caption = aCaption;
            _MDX = aMDX;
        }

        #endregion

        /// <summary>
        /// Static readonly fields are initialized before any instance constructor runs, so the
        /// constructor above can use them.
        /// </summary>
        private static readonly Regex REGEX_DISPLAY_FOLDER = new Regex(@",\s*DISPLAY_FOLDER\s*=\s*""(?<folder>([^""]*))""");
        private static readonly Regex REGEX_FORMAT_STRING = new Regex(@",\s*FORMAT_STRING\s*=\s*""(?<format>([^""]*))""");

        public override string ToString()
        {
            return this._Caption;
        }

        [XmlSave]
        public string Caption
        {
            get { return this._Caption; }
            set { this._Caption = value; }
        }

        public DestinationCalculationItem Destination
        {
            get { return this._Destination ?? (this._Destination = new DestinationCalculationItem(this)); }
            set { this._Destination = value; }
        }

        /// <summary>
        /// Example: "Sales\Totals" yields ["Sales", "Totals"]. An empty string returns null without
        /// caching. Once the list is cached, later changes to DisplayFoldersString are not
        /// reflected.
        /// </summary>
        public List<string> DisplayFolders
        {
            get
            {
                if (this._DisplayFolders == null)
                {
                    if(!string.IsNullOrEmpty(DisplayFoldersString))
                        return (this._DisplayFolders = new List<string>(DisplayFoldersString.Split('\\')));
                    return null;
                }
                return this._DisplayFolders;
            }
        }

        [XmlSave]
        public string DisplayFoldersString
        {
            get { return this._DisplayFoldersString; }
            set { this._DisplayFoldersString = value; }
        }

        [XmlSave]
        public string FormatString
        {
            get { return this._FormatString; }
            set { this._FormatString = value; }
        }

        [XmlSave]
        public string ID
        {
            // An unset or empty ID reads as the Caption, so every calculation has a usable
            // identifier.
            get {
                if (string.IsNullOrEmpty(this._ID))
                    return Caption;
                return this._ID;
            }
            // Assigning a value equal to Caption is ignored, so the stored ID keeps whatever it
            // held before; because ID then reads as the caption anyway, this avoids saving a
            // duplicate.
            set {
                string caption = Caption;
                if (caption == value)
                {
                    return;
                }
                if(_ID != value)
                    this._ID = value;
            }
        }

        [XmlSave]
        public string MDX
        {
            get { return this._MDX; }
            set { this._MDX = value; }
        }
    }
}
