/*
 * Holds one role linked to a report user. It combines the link's own fields (an include flag and
 * the report user ID) with role data that comes with the row: the role name, the Windows domain
 * and group, and a bound flag. All role fields except Include and ReportUserID carry
 * Updatable(UpdateType.None). The constructor gives the base class only an update stored
 * procedure. ReportUserRolesClass is declared with this type as its item type and sets its own
 * select procedure. WindowsGroupNameFull builds a domain-qualified group name from the stored
 * domain and group only when the role is bound.
 */
using System;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using LorsaZo.Business;
using LorsaZo.Business.Filters;

namespace LorsaZo.Business
{
    /// <summary>
    /// Implements user role linking logic in a non-editable mode.
    /// </summary>
    [Serializable]
    [DBTableAttribute("tblReportUserRoleLinks", "roleID")]
    public class ReportUserRoleClass : BATNonEditableBOBase
    {
        #region Constants
        /// <summary>
        /// Same string as the column named on Include's DBFieldAttribute, so callers can refer to
        /// that column without repeating the literal.
        /// </summary>
        public const String RURL_INCLUDE = "rurl_include";
        #endregion
        #region Declarations		
        private bool _Bound;
        private bool _Include;
        private Int32 _ReportUserID;
        private string _RoleName;
        private string _RoleWindowsDomain;
        private string _RoleWindowsGroupName;
        #endregion
        #region Constructors
        public ReportUserRoleClass(Int32 aID) : base(aID)
        {
            // Only the update procedure is assigned here; select, delete and deleted-check names
            // are left to the base class.
            base.UpdateSP = "sprReportUserRole_Update";
        }
        #endregion
        #region Properties
        /// <summary>
        /// Windows group name fullname, e.g. "DomainName\GroupName".
        /// </summary>
        public string WindowsGroupNameFull
        {
            get
            {
                // Example: Bound true, domain "CORP", group "Sales" gives "CORP\Sales". When
                // unbound the result is String.Empty rather than a lone backslash. When bound but
                // both parts are null, String.Format treats null as empty, so the result is "\".
                if (Bound == true)
                {
                    return String.Format("{0}\\{1}", RoleWindowsDomain, RoleWindowsGroupName);   	
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        [DBFieldAttribute("roleIsBindedToWindowsGroup")]
        [AllowNull(false)]
        [Updatable(UpdateType.None)]
        public Boolean Bound
        {
            get { return _Bound; }
            set
            {
                _Bound = value;
            }
        }
        /// <summary>
        /// The column string must stay equal to RURL_INCLUDE.
        /// </summary>
        [AllowNull(false)]
        [DBFieldAttribute("rurl_include")]
        public Boolean Include
        {
            get { return _Include; }
            set
            {
                _Include = value;
            }
        }
        [AllowNull(false)]
        [DBFieldAttribute("rurl_rusrID")]
        public Int32 ReportUserID
        {
            get { return _ReportUserID; }
            set
            {
                _ReportUserID = value;
            }
        }
        /// <summary>
        /// Reference read-only property
        /// </summary>
        [DBFieldAttribute("roleName")]
        [AllowNull(false)]
        [MaxLength(128)]
        [Updatable(UpdateType.None)]
        public string RoleName
        {
            get { return _RoleName; }
            set
            {
                _RoleName = value;
            }
        }
        /// <summary>
        /// Reference read-only property
        /// </summary>
        [MaxLength(50)]
        [DBFieldAttribute("roleWindowsDomain")]
        [Updatable(UpdateType.None)]
        public string RoleWindowsDomain
        {
            get { return _RoleWindowsDomain; }
            set
            {
                _RoleWindowsDomain = value;
            }
        }
        /// <summary>
        /// Reference read-only property
        /// </summary>
        [DBFieldAttribute("roleWindowsGroupName")]
        [Updatable(UpdateType.None)]
        [MaxLength(50)]
        public string RoleWindowsGroupName
        {
            get { return _RoleWindowsGroupName; }
            set
            {
                _RoleWindowsGroupName = value;
            }
        }
        #endregion
    }
}
