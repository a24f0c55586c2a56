/*
 * Maps a row of tblReportPages to a logged business object for one page of a report version, with
 * its name, order, custom flag and two serialized text columns. rpageOptions round-trips through
 * Options: it is loaded into the options object after init and saved back from it before each
 * update. rpageData holds settings XML, and PageType is read from and written to that XML's
 * PageType attribute whenever the XML exists, falling back to a field only when it does not.
 * SettingsLoad parses the same XML into the settings object that matches the page type. Pages sort
 * with non-custom ones first, then by SortOrder.
 */
using System;
using System.ComponentModel;
using System.Data;
using LorsaZo.Business;
using LorsaZo.Business.Filters;
using LorsaZo.Business.Interface;
using LorsaZo.Business.Settings;
using LorsaZo.Windows.Forms;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework;

namespace LorsaZo.Business
{
	[Serializable]
	[DBTableAttribute("tblReportPages", "rpageID")]
	public class ReportPageClass : BATLoggedBOBase, IReportPage, IComparable
	{
		#region declaration
		private bool			_IsCustom;
		private string			_Name;
        /// <summary>
        /// The options and settings objects are not serialized; after deserialization the getters
        /// create fresh, empty ones, so the string fields are what carry the data.
        /// </summary>
        [NonSerialized]
		private ReportPageOptionsBase		_Options;
		private string			_PageOptions;
		private OlapFramework.PageType	_PageType;
		private bool			_IsQuickDirty = false;
		private int				_ReportVersionID;
        [NonSerialized]
        private ScatterReportPageSettings _ScatterSettings;
		[NonSerialized]
		private ReportPageSettings _Settings;
		private string			_SettingsData;
		private int				_SortOrder;
        [NonSerialized]
		private TreeMapReportPageSettings _TreeMapSettings;
        private string _UserCreatedNameFull;
		#endregion

		public ReportPageClass (int aID) : base(aID)
		{
            DeletedCheckSP = "sprReportPage_DeletedCheck";
			DeleteSP = "sprReportPage_Delete";
			SelectSP = "sprReportPage_Select";
			UpdateSP = "sprReportPage_Update";
		}
		
		/// <summary>
		/// Kept private: this text is only filled from Options.Save and read through Options.Load.
		/// </summary>
		[MaxLength(-1)]
		[DBFieldAttribute("rpageOptions")]
		private string PageOptions
		{
			get { return _PageOptions; }
			set { _PageOptions = value; }
		}

		#region Methods
		protected override void OnAfterInit()
		{
			base.OnAfterInit();

			// The Options getter picks its class from PageType, which reads SettingsData, so the
			// settings XML must already be loaded for the right options type to be chosen.
			if (!string.IsNullOrEmpty(_PageOptions))
			{
				Options.Load(_PageOptions);
			}
		}

		protected override DataPortalParameter[] UpdateProcessBegin(out int aIndex)
		{
			// Serializing before the base builds its parameters makes the saved column match the
			// current options object; reading Options here creates a default one if none exists
			// yet, so that default gets saved.
			if (Options != null)
			{
				_PageOptions = Options.Save();
			}

			DataPortalParameter[] parameters = base.UpdateProcessBegin(out aIndex);

			// New custom pages also send the active user as @Report_usrID, added to the parameter
			// set at the index the base returns.
			if (IsNew && IsCustom)
			{
				parameters[aIndex].DBParameters.Add("@Report_usrID", MideLia.ActiveUserID);
			}

			return parameters;
		}

		public void QuickUpdate()
		{
			// Writes only the name, sort order and modifying user, skipping the full update path
			// and its options serialization.
			DBParameterCollection p = new DBParameterCollection();
			p.Add("rpageName", _Name);
			p.Add("rpageSortOrder", _SortOrder);
			p.Add("userUM", MideLia.ActiveUserID);
			p.Add("ID", ID);
			NonQueryExecute("sprReportPage_QuickUpdate", CommandType.StoredProcedure, p);
		}

		public void SettingsLoad()
		{
			// Each page type parses SettingsData into its own settings object; any other page type
			// leaves all three untouched.
			switch (PageType) 
			{
				case OlapFramework.PageType.Table: Settings.Load(SettingsData); break;
				case OlapFramework.PageType.TreeMap: TreeMapSettings.Load(SettingsData); break;
				case OlapFramework.PageType.Scatter: ScatterSettings.Load(SettingsData); break;
			}
		}

		public void Initialize(IReportPage aPage)
		{
			// The as-cast passes null to the base for anything that is not a ReportPageClass.
			base.Initialize(aPage as ReportPageClass);
		}
		#endregion

		#region Properties

		public override bool SupportsNewFeatures
		{
			get
			{
				return true;
			}
		}

		[AllowNull(false)]
		[DBFieldAttribute("rpageIsCustom")]
		public bool IsCustom
		{
			get	{ return _IsCustom;	}
			set	{ _IsCustom = value; }
		}

		[AllowNull(false)]
		[MaxLength(128)]
		[DBFieldAttribute("rpageName")]
		public string Name
		{
			get	{ return _Name;	}
			set	{ _Name = value; }
		}

		[AllowNull(false)]
		[DBFieldAttribute("rpage_rverID")]
		public int ReportVersionID
		{
			get	{ return _ReportVersionID; }
			set	{ _ReportVersionID = value; }
		}

		[MaxLength(-1)]
		[DBFieldAttribute("rpageData")]
		public string SettingsData
		{
			get	{ return _SettingsData;	}
			set	{ _SettingsData = value; }
		}

		[AllowNull(false)]
		[DBFieldAttribute("rpageSortOrder")]
		public int SortOrder
		{
			get	{ return _SortOrder; }
			set	{ _SortOrder = value; }
		}

        [DBFieldAttribute("userFC")]
        [MaxLength(-1)]
        [Updatable(UpdateType.None)]
        public string UserCreatedNameFull
        {
            get { return _UserCreatedNameFull; }
            set { _UserCreatedNameFull = value; }
        }

        public ReportPageOptionsBase Options
        {
            get
            {
                // Created on first read to match PageType, and a page type outside these three
                // leaves it null; once created it is kept even if PageType later changes.
                if (_Options == null)
                {
                    switch (PageType)
                    {
                        case OlapFramework.PageType.Table:
                            _Options = new DesignerPageOptions();
                            break;
                        case OlapFramework.PageType.Scatter:
                            _Options = new ScatterPageOptions();
                            break;
                        case OlapFramework.PageType.TreeMap:
                            _Options = new TreeMapPageOptions();
                            break;
                    }
                }

                return _Options;
            }
        }

        public ReportPageSettings Settings
        {
            // Created empty on first read; SettingsLoad fills it from SettingsData.
            get { if (_Settings == null) _Settings = new ReportPageSettings(); return _Settings; }
            set { _Settings = value; }
        }

        public TreeMapReportPageSettings TreeMapSettings
        {
            get { if (_TreeMapSettings == null) _TreeMapSettings = new TreeMapReportPageSettings(); return _TreeMapSettings; }
            set { _TreeMapSettings = value; }
        }

        public ScatterReportPageSettings ScatterSettings
        {
            get { if (_ScatterSettings == null) _ScatterSettings = new ScatterReportPageSettings(); return _ScatterSettings; }
            set { _ScatterSettings = value; }
        }
        #endregion

        [AllowNull(false)]
		[DefaultValue(OlapFramework.PageType.Table)]
		public PageType PageType
		{
			get
			{
				// When settings XML exists it decides the type, and _PageType is used only while
				// _SettingsData is null.
				if (_SettingsData != null)
				{
                    try
                    {
                        using (System.IO.StringReader sr = new System.IO.StringReader(_SettingsData))
                        {
                            System.Xml.XmlReader xr = System.Xml.XmlReader.Create(sr);
                            // IsStartElement first moves to the first content node; if that is not
                            // a Page element, one Read moves to the next node, and the attribute
                            // is taken from there.
                            if (!xr.IsStartElement("Page"))
                            {
                                xr.Read();
                            }
                            string pageType = xr["PageType"];

                            // A missing attribute means Table; otherwise the name is parsed
                            // case-sensitively, so "TreeMap" gives PageType.TreeMap and an unknown
                            // name throws.
                            return pageType == null ? 
                                PageType.Table : 
                                (PageType)Enum.Parse(typeof(PageType), pageType, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a bad type name, is rethrown as
                        // ExceptionFramework carrying the full XML text.
                        throw new ExceptionFramework("ReportPageClass.PageType.get: exception during document.LoadXml(_SettingsData); _SettingsData = \n" + _SettingsData, ex);
                    }
				}

				return _PageType;
			}
			set
			{
				if (_SettingsData != null)
				{
					System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
					// With no resolver, LoadXml does not fetch external resources referenced by
					// the XML.
					xd.XmlResolver = null;
                    try
                    {
                        xd.LoadXml(_SettingsData);
                    }
                    catch (Exception ex)
                    {
                        throw new ExceptionFramework("ReportPageClass.PageType.set: exception during document.LoadXml(_SettingsData); _SettingsData = \n" + _SettingsData, ex);
                    }
					// Table is stored by removing the attribute, which matches the getter reading
					// a missing attribute as Table.
					if (value != OlapFramework.PageType.Table)
					{
						XmlUtils.AttributeValueSet(xd.DocumentElement, "PageType", value);
					}
					else
					{
						xd.DocumentElement.RemoveAttribute("PageType");
					}
					// The edited XML replaces _SettingsData, and _PageType is left unchanged.
					_SettingsData = xd.InnerXml;
				}
				else
				{
					// Without XML only the field is set; if SettingsData is assigned later, its
					// attribute takes over in the getter.
					_PageType = value;
				}
			}
		}

		#region IReportPage
		public bool IsQuickDirty
		{
			get	{ return _IsQuickDirty;	}
			set	{ _IsQuickDirty = value; }
        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// Non-custom pages come before custom ones, then ascending SortOrder. A null or non-page
        /// argument sorts before this page. Equal SortOrder on the same side gives 0.
        /// </summary>
        public int CompareTo(object aObj)
        {
            ReportPageClass aPage = aObj as ReportPageClass;

            if (aPage == null) return 1;

            if (_IsCustom && !aPage.IsCustom) return 1;
            if (!_IsCustom && aPage.IsCustom) return -1;

            // For example, two non-custom pages with SortOrder 3 and 5 give -1 when the first is
            // compared to the second.
            if (this._SortOrder > aPage.SortOrder) return 1;
            if (this._SortOrder < aPage.SortOrder) return -1;

            return 0;
        }
        #endregion
    }
}
