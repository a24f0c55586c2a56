/*
 * Holds one designer profile: a set of permission flags and limits stored in tblDesignerProfiles
 * under the key dpID. Each property pairs a DBField column with a DefaultValue constant and with
 * AllowNull, MaxLength or NumberRange rules. The constructor names the select, update and delete
 * procedures. Changing AllowedActions notifies the owning DesignerProfilesClass, which raises its
 * own event. Deletion also sends the ID of the profile that should take over this profile's users.
 * ID 0 is handled as the built-in default profile, whose Name comes from resources rather than
 * from the stored field.
 */
using System;
using System.Data;
using System.ComponentModel;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;
using FrameworkBase.Business.DataPortal;

namespace LorsaZo.Business
{
    [Serializable]
    [DBTable("tblDesignerProfiles", "dpID")]
    public class DesignerProfileClass : BATLoggedBOBase
    {
        #region private fields

        /// <summary>
        /// Resource key that the Name getter looks up in this assembly when ID is 0.
        /// </summary>
        private const string DesignerProfileClass_DefaultProfile_Name = "DesignerProfileClass_DefaultProfile_Name";

        /// <summary>
        /// These constants feed the DefaultValue attributes below. All six export flags share
        /// EXPORT_ALLOWED_DEFAULT, so each of them defaults to true.
        /// </summary>
        private const DesignerAction ALLOWED_ACTIONS_DEFAULT = DesignerAction.daViewOnly;
        private const bool CALCULATED_MEMBERS_ALLOWED_DEFAULT = false;
        private const bool CALCULATIONS_ALLOWED_DEFAULT = false;
        private const bool CHARTS_ALLOWED_DEFAULT = true;
        private const bool CUB_ALLOWED_DEFAULT = true;
        private const DefaultSetting DEFAULT_SETTINGS_DEFAULT = DefaultSetting.dsShowDimensionsMeasures;
        private const bool DRILLTHROUGH_ALLOWED_DEFAULT = false;
        /// <summary>
        /// This default equals the upper bound of NumberRange(1, 1000) on DrillthroughMaxRows, so a
        /// new profile starts at the largest value allowed.
        /// </summary>
        private const int DRILLTHROUGH_MAXROWS_DEFAULT = 1000;
        private const bool EXPORT_ALLOWED_DEFAULT = true;
        private const bool HIDE_DESIGNERS_DEFAULT = false;
        private const bool NRP_ALLOWED_DEFAULT = true;
        private const bool PAGES_ALLOWED_DEFAULT = true;
        private const bool PRINT_ALLOWED_DEFAULT = true;
        private const bool SCHEDULES_ALLOWED_DEFAULT = false;
        private const bool URL_REPORT_ACTIONS_ALLOWED_DEFAULT = false;
        private const bool WRITE_BACK_ALLOWED_DEFAULT = false;

        /// <summary>
        /// The Name setter stores this text when ID is 0. The Name getter never returns it for ID
        /// 0, because it returns the resource string instead.
        /// </summary>
        private const string DEFAULT_PROFILE_NAME = "Default Profile";

        /// <summary>
        /// These column names appear only in DBField attributes. Several other properties write
        /// their column names inline.
        /// </summary>
        private const string DP_ALLOWED_ACTIONS_COLUMN_NAME = "dpAllowedActions";
        private const string CALCULATED_MEMBERS_ALLOWED_COLUMN_NAME = "dpCalculatedMembersAllowed";
        private const string CALCULATIONS_ALLOWED_COLUMN_NAME = "dpCalculationsAllowed";
        private const string DEFAULT_SETTINGS_COLUMN_NAME = "dpDefaultSettings";
        private const string DRILLTHROUGH_ALLOWED_COLUMN_NAME = "dpDrillthroughAllowed";
        private const string DRILLTHROUGH_MAXROWS_COLUMN_NAME = "dpDrillthroughMaxRows";
        private const string EXPORT_ALLOWED_COLUMN_NAME = "dpExportAllowed";
        private const string HIDE_DESIGNERS_COLUMN_NAME = "dpHideDesigners";

        /// <summary>
        /// The constructor assigns these three procedure names to the base class's SelectSP,
        /// UpdateSP and DeleteSP.
        /// </summary>
        private const string csSPNAME_Select = "sprDesignerProfile_Select";
        private const string csSPNAME_Update = "sprDesignerProfile_Update";
        private const string csSPNAME_Delete = "sprDesignerProfile_Delete";
        /// <summary>
        /// Used only by UsersBoundToThisProfile, which calls it directly rather than through a
        /// base-class property.
        /// </summary>
        const string csSPNAME_SelectBoundReportUsers = "sprDesignerProfile_SelectBoundReportUsers";

        private DesignerAction _AllowedActions;
        private bool _CalculatedMembersAllowed;
        private bool _CalculationsAllowed;
        private bool _ChartsAllowed;
        private bool _CubAllowed;
        private DefaultSetting _DefaultSettings;
        private bool _DrillthroughAllowed;
        private int _DrillthroughMaxRows;
        private bool _ExportWordAllowed;
        private bool _ExportExcel2000Allowed;
        private bool _ExportExcel2007Allowed;
        private bool _ExportOpenOfficeAllowed;
        private bool _ExportPDFAllowed;
        private bool _ExportImagesAllowed;
        private bool _HideDesigners;
        private string _Name;
        private string _Notes;
        private bool _NRPAllowed;
        private bool _PagesAllowed;
        private bool _PrintAllowed;
        private bool _SchedulesAllowed;
        private bool _URLReportActionsAllowed;
        private bool _WriteBackAllowed;
        private int _DesignerProfileIDToTransferWhenDeleted = -1; 

        #endregion

        #region ctor

        public DesignerProfileClass(int aID)
            : base(aID)
        {
            SelectSP = csSPNAME_Select;
            UpdateSP = csSPNAME_Update;
            DeleteSP = csSPNAME_Delete;
        }

        #endregion

        #region protected methods

        protected override DataPortalParameter[] DeleteProcessBegin()
        {
            DataPortalParameter[] lResult = base.DeleteProcessBegin();
            lResult[0].DBParameters.Add("@transfer_dpID", _DesignerProfileIDToTransferWhenDeleted); 
            return lResult;
        }

        public DataTable UsersBoundToThisProfile()
        {
            DBParameterCollection lParams = new DBParameterCollection();
            lParams.Add(new DBParameter("@dpID", System.Data.ParameterDirection.Input, System.Data.DbType.Int32, ID));
            // Tables[0] expects the procedure to return at least one result set.
            return DataPortableBusinessObject.DataSetGet(csSPNAME_SelectBoundReportUsers, System.Data.CommandType.StoredProcedure, lParams).Tables[0]; 
        }

        #endregion

        #region public properties

        /// <summary>
        /// The default, daViewOnly, is the only non-boolean permission here. It is also the only
        /// property whose setter reports changes to the owning collection.
        /// </summary>
        [DefaultValue(ALLOWED_ACTIONS_DEFAULT)]
        [DBField(DP_ALLOWED_ACTIONS_COLUMN_NAME)]
        [AllowNull(false)]
        public DesignerAction AllowedActions
        {
            get { return _AllowedActions; }
            set
            {
                // Only a real change notifies. The field is set first so handlers read the new
                // value. The owner is told only when the profile belongs to a
                // DesignerProfilesClass.
                if (_AllowedActions != value)
                {
                    _AllowedActions = value;
                    DesignerProfilesClass lOwner = OwnerCollection as DesignerProfilesClass;
                    if (lOwner != null) lOwner.OnAllowedActionsChanged(this); 
                }
            }
        }

        [DefaultValue(CALCULATED_MEMBERS_ALLOWED_DEFAULT)]
        [DBField(CALCULATED_MEMBERS_ALLOWED_COLUMN_NAME)]
        [AllowNull(false)]
        public bool CalculatedMembersAllowed
        {
            get { return _CalculatedMembersAllowed; }
            set { _CalculatedMembersAllowed = value; }
        }

        [DefaultValue(CALCULATIONS_ALLOWED_DEFAULT)]
        [DBField(CALCULATIONS_ALLOWED_COLUMN_NAME)]
        [AllowNull(false)]
        public bool CalculationsAllowed
        {
            get { return _CalculationsAllowed; }
            set { _CalculationsAllowed = value; }
        }

        [DefaultValue(CHARTS_ALLOWED_DEFAULT)]
        [DBField("dpChartsAllowed")]
        [AllowNull(false)]
        public bool ChartsAllowed
        {
            get { return _ChartsAllowed; }
            set { _ChartsAllowed = value; }
        }

        [DefaultValue(CUB_ALLOWED_DEFAULT)]
        [DBField("dpCubAllowed")]
        [AllowNull(false)]
        public bool CubAllowed
        {
            get { return _CubAllowed; }
            set { _CubAllowed = value; }
        }

        /// <summary>
        /// DefaultSettings is an enum stored in dpDefaultSettings, with dsShowDimensionsMeasures as
        /// its default.
        /// </summary>
        [DefaultValue(DEFAULT_SETTINGS_DEFAULT)]
        [DBField(DEFAULT_SETTINGS_COLUMN_NAME)]
        [AllowNull(false)]
        public DefaultSetting DefaultSettings
        {
            get { return _DefaultSettings; }
            set { _DefaultSettings = value; }
        }

        /// <summary>
        /// ID профиля, к которому надо будет перевести всех пользователей этого профиля, при его удалении 
        /// </summary>
        public int DesignerProfileIDToTransferWhenDeleted
        {
            // No DBField is attached, so this value is kept on the object only for
            // DeleteProcessBegin and is not read from or written to a table column.
            get { return _DesignerProfileIDToTransferWhenDeleted; }
            set { _DesignerProfileIDToTransferWhenDeleted = value; }
        }

        [DefaultValue(DRILLTHROUGH_ALLOWED_DEFAULT)]
        [DBField(DRILLTHROUGH_ALLOWED_COLUMN_NAME)]
        [AllowNull(false)]
        public bool DrillthroughAllowed
        {
            get { return _DrillthroughAllowed; }
            set { _DrillthroughAllowed = value; }
        }

        /// <summary>
        /// NumberRange(1, 1000) bounds the row limit. For example, 500 is in range, while 0 or 1001
        /// fall outside it. The setter itself assigns any value without checking.
        /// </summary>
        [DefaultValue(DRILLTHROUGH_MAXROWS_DEFAULT)]
        [DBField(DRILLTHROUGH_MAXROWS_COLUMN_NAME)]
        [AllowNull(false)]
        [NumberRange(1, 1000)]
        public int DrillthroughMaxRows
        {
            get { return _DrillthroughMaxRows; }
            set { _DrillthroughMaxRows = value; }
        }

        /// <summary>
        /// The export permissions are split into six separate columns (Word, Excel 2000, Excel
        /// 2007, OpenOffice, PDF, images), so each format can be switched on its own.
        /// </summary>
        [DBField("dpExportWordAllowed")]
        [AllowNull(false)]
        [DefaultValue(EXPORT_ALLOWED_DEFAULT)]
        public bool ExportWordAllowed
        {
            get { return _ExportWordAllowed; }
            set { _ExportWordAllowed = value; }
        }
        
        [DBField("dpExportExcel2000Allowed")]
        [AllowNull(false)]
        [DefaultValue(EXPORT_ALLOWED_DEFAULT)]
        public bool ExportExcel2000Allowed
        {
            get { return _ExportExcel2000Allowed; }
            set { _ExportExcel2000Allowed = value; }
        }
        
        [DBField("dpExportExcel2007Allowed")]
        [AllowNull(false)]
        [DefaultValue(EXPORT_ALLOWED_DEFAULT)]
        public bool ExportExcel2007Allowed
        {
            get { return _ExportExcel2007Allowed; }
            set { _ExportExcel2007Allowed = value; }
        }
       
        [DBField("dpExportOpenOfficeAllowed")]
        [AllowNull(false)]
        [DefaultValue(EXPORT_ALLOWED_DEFAULT)]
        public bool ExportOpenOfficeAllowed
        {
            get { return _ExportOpenOfficeAllowed; }
            set { _ExportOpenOfficeAllowed = value; }
        }

        [DBField("dpExportPDFAllowed")]
        [AllowNull(false)]
        [DefaultValue(EXPORT_ALLOWED_DEFAULT)]
        public bool ExportPDFAllowed
        {
            get { return _ExportPDFAllowed; }
            set { _ExportPDFAllowed = value; }
        }

        [DBField("dpExportImagesAllowed")]
        [AllowNull(false)]
        [DefaultValue(EXPORT_ALLOWED_DEFAULT)]
        public bool ExportImagesAllowed
        {
            get { return _ExportImagesAllowed; }
            set { _ExportImagesAllowed = value; }
        }

        [DefaultValue(HIDE_DESIGNERS_DEFAULT)]
        [DBField(HIDE_DESIGNERS_COLUMN_NAME)]
        [AllowNull(false)]
        public bool HideDesigners
        {
            get { return _HideDesigners; }
            set { _HideDesigners = value; }
        }

        /// <summary>
        /// The 128-character limit applies to the stored _Name. For the default profile the
        /// displayed text comes from resources, so this limit does not govern what readers see.
        /// </summary>
        [AllowNull(false)]
        [MaxLength(128)]
        [DBField("dpName")]
        public string Name
        {
            // For ID 0 the stored _Name is ignored and a localized resource string is returned.
            // Any other ID returns _Name as stored. For example, ID 5 with _Name "Sales" returns
            // "Sales".
            get { return (ID != 0)? _Name : ResourceUtils.StringGet(DesignerProfileClass_DefaultProfile_Name, typeof(DesignerProfileClass).Assembly); }
            // For ID 0 any assigned value is replaced by DEFAULT_PROFILE_NAME. Setting "X" on
            // profile 0 stores "Default Profile", while the same call on profile 5 stores "X".
            set { _Name = (ID != 0)? value : DEFAULT_PROFILE_NAME; }
        }

        /// <summary>
        /// Notes has no AllowNull(false), unlike most mapped properties here, so it may be null. It
        /// may hold up to 1024 characters.
        /// </summary>
        [MaxLength(1024)]
        [DBField("dpNotes")]
        public string Notes
        {
            get { return _Notes; }
            set { _Notes = value; }
        }

        [DefaultValue(NRP_ALLOWED_DEFAULT)]
        [DBField("dpNRPAllowed")]
        [AllowNull(false)]
        public bool NRPAllowed
        {
            get { return _NRPAllowed; }
            set { _NRPAllowed = value; }
        }

        [DefaultValue(PAGES_ALLOWED_DEFAULT)]
        [DBField("dpPagesAllowed")]
        [AllowNull(false)]
        public bool PagesAllowed
        {
            get { return _PagesAllowed; }
            set { _PagesAllowed = value; }
        }

        [AllowNull(false)]
        [DefaultValue(PRINT_ALLOWED_DEFAULT)]
        [DBField("dpPrintAllowed")]
        public bool PrintAllowed
        {
            get { return _PrintAllowed; }
            set { _PrintAllowed = value; }
        }

        [DBField("dpSchedulesAllowed")]
        [AllowNull(false)]
        [DefaultValue(SCHEDULES_ALLOWED_DEFAULT)]
        public bool SchedulesAllowed
        {
            get { return _SchedulesAllowed; }
            set { _SchedulesAllowed = value; }
        }

        [DefaultValue(URL_REPORT_ACTIONS_ALLOWED_DEFAULT)]
        [DBField("dpURLReportActionsAllowed")]
        [AllowNull(false)]
        public bool URLReportActionsAllowed
        {
            get { return _URLReportActionsAllowed; }
            set { _URLReportActionsAllowed = value; }
        }

        [DefaultValue(WRITE_BACK_ALLOWED_DEFAULT)]
        [DBField("dpWriteBackAllowed")]
        [AllowNull(false)]
        public bool WriteBackAllowed
        {
            get { return _WriteBackAllowed; }
            set { _WriteBackAllowed = value; }
        }

        #endregion
    }
}
