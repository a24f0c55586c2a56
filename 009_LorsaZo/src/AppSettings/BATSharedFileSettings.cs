/*
 * Stores the interface LCID, report locales, skin and a list of server addresses through
 * BATSharedFileProvider, behind one Instance created eagerly by the static initializer and never
 * replaced. Servers and SelectedServerIndex work as a pair. The SelectedServer setter normalizes
 * an address, appends it when new and stores its position, while the getter maps the index back to
 * the list entry. Setting ReportLCID also records the value in ReportLCIDs, so that list gathers
 * every distinct locale other than -1 ever set.
 */
using System.Collections;
using System.Collections.Generic;
using FrameworkBase.AppSettings;
using FrameworkBase.Utils;
using System.Configuration;
using LorsaZo.AppSettings.Providers;
using System.Configuration.Provider;
using FormsFramework;

namespace LorsaZo.AppSettings
{
    [SettingsProvider(typeof(BATSharedFileProvider))]
    public class BATSharedFileSettings : AppSettingsBase
    {
        #region open code area
        
        #endregion
        private BATSharedFileSettings() : base() { }

        /// <summary>
        /// Builds a separate object and hands the argument, unchanged, to SetInterfaceLanguage on
        /// each BATSharedFileProvider found among the attached providers.
        /// </summary>
        public BATSharedFileSettings(string aVersion)
            : this()
        {
            foreach (ProviderBase xProviderBase in this.Providers)
            {
                BATSharedFileProvider xBATSharedFileProvider = xProviderBase as BATSharedFileProvider;
                if (xBATSharedFileProvider != null)
                {
                    xBATSharedFileProvider.SetInterfaceLanguage(aVersion);
                }
            }
        }

        private static BATSharedFileSettings instance = new BATSharedFileSettings();

        public static BATSharedFileSettings Instance
        {
            get
            {
                return instance;
            }
        }

        [UserScopedSetting]
        public int LCID
        {
            get { return IntGet("LCID", 1033); }
            set { this["LCID"] = value; }
        }

        [UserScopedSetting]
        public int ReportLCID
        {
            get { return IntGet("ReportLCID", -1); }
            set
            {
                // -1 is also the getter's fallback, and it is never added to ReportLCIDs. Example:
                // with ReportLCIDs [1033], setting 1031 makes it [1033, 1031]; setting 1031 again
                // or -1 leaves it as is.
                this["ReportLCID"] = value;
                List<int> xReportLCIDs = ReportLCIDs;
                if (value != -1 && !xReportLCIDs.Contains(value))
                {
                    xReportLCIDs.Add(value);
                    // The modified list is assigned back through the setter, so the indexer holds
                    // it under ReportLCIDs.
                    ReportLCIDs = xReportLCIDs;
                }
            }
        }

        [UserScopedSetting]
        public List<int> ReportLCIDs
        {
            get { return (List<int>)PropertyInitializedEnsure("ReportLCIDs", typeof(List<int>)); }
            set { this["ReportLCIDs"] = value; }
        }

        [UserScopedSetting]
        public SkinStyle Skin
        {
            get { return (SkinStyle)EnumGet("Skin", typeof(SkinStyle), SkinStyle.Office2007Blue); }
            set { this["Skin"] = value; }
        }

        public string SelectedServer
        {
            get
            {
                // Returns null when nothing is selected (-1) or when the stored index lies past
                // the list, e.g. index 3 with only two servers.
                if (SelectedServerIndex != -1 && SelectedServerIndex < Servers.Count)
                {
                    return Servers[SelectedServerIndex] as string;
                }
                return null;
            }
            set
            {
                // Null or empty input leaves both the list and the index untouched.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                // The value is passed through StringSuffixForce with "/" and then lowercased, so
                // lookups and stored entries share that normalized form and differently cased
                // inputs resolve to one entry.
                string xServer = StringUtils.StringSuffixForce(value, "/").ToLower();
                if (!Servers.Contains(xServer))
                {
                    // ArrayList.Add returns the new element's position, which becomes the
                    // selection.
                    SelectedServerIndex = Servers.Add(xServer);
                    return;
                }
                SelectedServerIndex = Servers.IndexOf(xServer);
            }
        }

        [UserScopedSetting]
        public int SelectedServerIndex
        {
            get { return IntGet("SelectedServerIndex", -1); }
            set { this["SelectedServerIndex"] = value; }
        }

        [UserScopedSetting]
        public ArrayList Servers
        {
            get { return (ArrayList)PropertyInitializedEnsure("Servers", typeof(ArrayList)); }
            set { this["Servers"] = value; }
        }
    }
}
