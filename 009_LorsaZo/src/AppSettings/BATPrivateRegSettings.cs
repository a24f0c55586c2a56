/*
 * Holds user-scoped interface preferences (panel state, hints, view toggles, member-search options
 * and MRU list), plus an application-scoped SiteInfos value, all read and written through
 * BATPrivateRegProvider. Instance creates one shared object lazily, and Refresh drops it so the
 * next access constructs a fresh one. Most getters go through BoolGet, IntGet or EnumGet with an
 * explicit default. MSAproximateMode, MSSearchMRU and SiteInfos instead cast the raw indexer value
 * directly.
 */
using System.Collections;
using FrameworkBase.AppSettings;
using System.Configuration;
using FrameworkBase.Utils.Attributes;
using LorsaZo.AppSettings.Providers;
using OlapFramework;
using OlapFormsFramework.Windows.Forms.Editors;

namespace LorsaZo.AppSettings
{
    [SettingsProvider(typeof(BATPrivateRegProvider))]
    [DoNotObfuscate]
    public class BATPrivateRegSettings : AppSettingsBase
    {
        #region open code area

        #endregion
        private static BATPrivateRegSettings instance;

        /// <summary>
        /// Protected rather than private, so a derived class can create its own object; other
        /// callers go through Instance.
        /// </summary>
        protected BATPrivateRegSettings() : base() { }

        public static void Refresh()
        {
            instance = null;
        }

        public static BATPrivateRegSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BATPrivateRegSettings();
                }
                return instance;
            }
        }

        [UserScopedSetting]
        public bool CollapsiblePanelIsExpanded
        {
            get { return BoolGet("CollapsiblePanelIsExpanded", true); }
            set { this["CollapsiblePanelIsExpanded"] = value; }
        }

        [UserScopedSetting]
        public int HintDelay
        {
            // When the helper falls back, the delay is 1.
            get { return IntGet("HintDelay", 1); }
            set { this["HintDelay"] = value; }
        }

        [UserScopedSetting]
        public bool IsChildrenCount
        {
            get { return BoolGet("IsChildrenCount", false); }
            set { this["IsChildrenCount"] = value; }
        }

        [UserScopedSetting]
        public bool MSAproximateMode
        {
            // Unboxed straight from the indexer, with no default supplied as the other flags have.
            get { return (bool)this["MSAproximateMode"]; }
            set { this["MSAproximateMode"] = value; }
        }

        [UserScopedSetting]
        public MembersSearchMode MSMembersSearchMode
        {
            // default(MembersSearchMode) is the enum's zero value, passed as the fallback.
            get { return (MembersSearchMode)EnumGet("MSMembersSearchMode", typeof(MembersSearchMode), default(MembersSearchMode)); }
            set { this["MSMembersSearchMode"] = value; }
        }

        [UserScopedSetting]
        public ArrayList MSSearchMRU
        {
            // Cast directly from the indexer; no default list is created here, unlike Servers in
            // BATSharedFileSettings.
            get { return (ArrayList)this["MSSearchMRU"]; }
            set { this["MSSearchMRU"] = value; }
        }

        [UserScopedSetting]
        public bool ShowHints
        {
            get { return BoolGet("ShowHints", true); }
            set { this["ShowHints"] = value; }
        }

        /// <summary>
        /// The only application-scoped property in this class; the rest are user-scoped.
        /// </summary>
        [ApplicationScopedSetting]
        public SiteInfos SiteInfos
        {
            get { return (SiteInfos)this["SiteInfos"]; }
            set { this["SiteInfos"] = value; }
        }

        [UserScopedSetting]
        public bool ViewDimensionsMeasures
        {
            get { return BoolGet("ViewDimensionsMeasures", true); }
            set { this["ViewDimensionsMeasures"] = value; }
        }

        [UserScopedSetting]
        public bool ViewStatusBar
        {
            get { return BoolGet("ViewStatusBar", true); }
            set { this["ViewStatusBar"] = value; }
        }

        [UserScopedSetting]
        public bool WriteBackAutoUpdate
        {
            get { return BoolGet("WriteBackAutoUpdate", false); }
            set { this["WriteBackAutoUpdate"] = value; }
        }
    }
}
