/*
 * Represents one user role: its name, notes, security handle and role strings, flags, and an
 * optional binding to a Windows domain group. The constructor sets the select, update and delete
 * procedures. ValidationCheck adds to base validation. For a bound role it asks the data portal to
 * confirm the domain group, and it turns an Active Directory authentication failure into field
 * errors. DataTableBoundUsers returns the role's bound, non-deleted users and applies an Active
 * Directory user filter when the role is bound. Role ID 0 is special: Name reads a resource string
 * and ignores assigned values.
 */
using System;
using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using LorsaZo.Business.Filters;
using System.Security.Authentication;

namespace LorsaZo.Business
{
    /// <summary>
    /// Implements user role logic.
    /// </summary>
    [Serializable]
    [DBTableAttribute("tblRolse", "roleID")]
	public class RoleClass : BATLoggedBOBase
	{
        #region Constants
        /// <summary>
        /// These values equal the column names on IsBindedToWindowsGroup, WindowsDomain and
        /// WindowsGroupName, and must change together with those attributes.
        /// </summary>
        public const String ROLE_IS_BINDED_TO_WINDOWS_GROUP = "roleIsBindedToWindowsGroup";
        public const String ROLE_WINDOWS_DOMAIN = "roleWindowsDomain";
        public const String ROLE_WINDOWS_GROUP_NAME = "roleWindowsGroupName";
        /// <summary>
        /// The first constant is the resource key the Name getter reads for ID 0. ALL_USERS_NAME is
        /// the literal the setter stores for ID 0.
        /// </summary>
        private const String RoleClass_AllUsers_Name = "RoleClass_AllUsers_Name";
        private const String ALL_USERS_NAME = "All Users";
        #endregion
        #region Declarations
        private bool _AutoCreateUsers;
        private bool _IsBindedToWindowsGroup;
        private string _Name;
        private string _Notes;
        private string _SecurityHandle;
        private string _SecurityRole;
        private bool _UseInSecurity;
        private string _WindowsDomain;
        private string _WindowsGroupName;
        #endregion
		#region Constructors
        public RoleClass(int aID)
            : base(aID)
		{
			DeleteSP = "sprRole_Delete";
			SelectSP = "sprRole_Select";
			UpdateSP = "sprRole_Update";
		}
        #endregion
		#region Validation
        protected override bool ValidationCheck()
        {
            // The base result is kept and returned only if the group check passes. A failed group
            // check returns false whatever the base said, and a passing check never turns a failed
            // base result into true.
            bool res = base.ValidationCheck();
            try
            {
                // Unbound roles skip the directory query entirely.
                if (IsBindedToWindowsGroup)
                {
                    // Positional arguments for the group check: group name first, then domain.
                    String[] prm = { _WindowsGroupName, _WindowsDomain };
                    // The check returns a boxed bool, and false means the group was not confirmed.
                    // Both fields get the same message so both are flagged.
                    if ((bool)DataPortableBusinessObject.NonDbQueryExecute(DataPortalAction.dpaDomainGroupCheck, prm) == false)
                    {
                        // form group is wrong
                        ErrorMessageAdd("WindowsDomain", ResourceUtils.StringGet("RoleClass_ValidationCheck_WrongWindowsGroup"));
                        ErrorMessageAdd("WindowsGroupName", ResourceUtils.StringGet("RoleClass_ValidationCheck_WrongWindowsGroup"));
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The Active Directory exception may be wrapped, so the chain is searched for it
                // instead of testing ex directly.
                ExceptionActiveDirectory actEx = ExceptionUtils.InnerFindFirst(ex, FrameworkBaseDefs.TYPE_ExceptionActiveDirectory) as ExceptionActiveDirectory;
                if (actEx != null)
                {
                    // Only an AuthenticationException inside that Active Directory exception
                    // becomes validation errors and false. Every other case uses throw;, which
                    // keeps the original stack trace.
                    AuthenticationException realEx = actEx.InnerException as AuthenticationException;
                    if (realEx != null)
                    {
                        ErrorMessageAdd("WindowsDomain", ResourceUtils.StringGet("ADExceptionStringPrefix"));
                        ErrorMessageAdd("WindowsGroupName", ResourceUtils.StringGet("ADExceptionStringPrefix"));
                        return false;
                    }
                    else { throw; }
                }
                else { throw; }
            }
            // Reached when the role is unbound or its group was confirmed.
            return res;
        }
        #endregion
        #region Methods
        public System.Data.DataTable DataTableBoundUsers()
        {
            DBParameterCollection lParams = new DBParameterCollection();
            // @roleID is declared explicitly as an input Int32 holding this role's ID.
            lParams.Add(new DBParameter("@roleID", System.Data.ParameterDirection.Input, System.Data.DbType.Int32, this.ID));
            // return all users for the window group: used in DB users
            if (this.IsBindedToWindowsGroup)
            {
                // Bound roles call the same procedure but pass an ADUserFilterForDataSetGet built
                // from the group name and domain, with no pre-execute actions. The first table of
                // the result is returned.
                return DataPortableBusinessObject.DataSetGet("sprRole_SelectBoundNonDeletedUsers", System.Data.CommandType.StoredProcedure, lParams, new IFilter[] { new ADUserFilterForDataSetGet(this.WindowsGroupName, this.WindowsDomain) }, null).Tables[0];
            }
            else
            { // return all users
                // Unbound roles get the procedure's rows without a filter.
                return DataPortableBusinessObject.DataSetGet("sprRole_SelectBoundNonDeletedUsers", System.Data.CommandType.StoredProcedure, lParams).Tables[0];
            }
        }
        #endregion
        #region Properties
        [AllowNull(false)]
        [DBFieldAttribute("roleAutoCreateUsers")]
        public bool AutoCreateUsers
        {
            get { return _AutoCreateUsers; }
            set
            {
                _AutoCreateUsers = value;
            }
        }
        [AllowNull(false)]
        [DBFieldAttribute("roleIsBindedToWindowsGroup")]
        public bool IsBindedToWindowsGroup
        {
            get { return _IsBindedToWindowsGroup; }
            set
            {
                _IsBindedToWindowsGroup = value;
            }
        }
        /// <summary>
        /// Name of a role.
        /// ROLE "All USers" has no name and cannot be changed and created.
        /// </summary>
        [AllowNull(false)]
        [MaxLength(128)]
        [DBFieldAttribute("roleName")]
        public string Name
        {
            // For ID 0 the getter ignores _Name and returns the localized resource text. For
            // example, role 0 shows that text even if _Name holds something else.
            get 
            { 
                // value returned from resource
                if (this.ID == 0) { return ResourceUtils.StringGet(RoleClass_AllUsers_Name, typeof(RoleClass).Assembly); }
                else { return _Name; }
            }
            // For ID 0 any assigned value is discarded and _Name becomes the fixed "All Users"
            // literal, so the stored name of that role cannot be changed through this setter.
            set
            {
                // cannot assign a value
                if (this.ID == 0) { _Name = ALL_USERS_NAME; }
                else { _Name = value; }
            }
        }
        [MaxLength(1024)]
        [DBFieldAttribute("roleNotes")]
        public string Notes
        {
            get { return _Notes; }
            set 
            {
                _Notes = value;
            }
        }
        /// <summary>
        /// Instance of LorsaZo.SecurityHandle.
        /// </summary>
        [Updatable(UpdateType.None)]
        [MaxLength(128)]
        [DBFieldAttribute("roleSecurityHandle")]
        public string SecurityHandle
        {
            get { return _SecurityHandle; }
            set
            {
                _SecurityHandle = value;
            }
        }
        /// <summary>
        /// Type of a SecurityHandle.
        /// </summary>
        [Updatable(UpdateType.None)]
        [MaxLength(256)]
        [DBFieldAttribute("roleSecurityRole")]
        public string SecurityRole
        {
            get { return _SecurityRole; }
            set
            {
                _SecurityRole = value;
            }
        }
        /// <summary>
        /// Preserved for the future.
        /// </summary>
        [AllowNull(false)]
        [DBFieldAttribute("roleUseInSecurity")]
        public bool UseInSecurity
        {
            get { return _UseInSecurity; }
            set
            {
                _UseInSecurity = value;
            }
        }
        /// <summary>
        /// Windows domain
        /// </summary>
        [AllowNull(false)]
        [MaxLength(50)]
        [CaptionResourceID("RoleClass_WindowsDomain")]
        [DBFieldAttribute("roleWindowsDomain")]
        public string WindowsDomain
        {
            get { return _WindowsDomain; }
            set
            {
                _WindowsDomain = value;
            }
        }
        [AllowNull(false)]
        [MaxLength(50)]
        [CaptionResourceID("RoleClass_WindowsGroupName")]
        [DBFieldAttribute("roleWindowsGroupName")]
        public string WindowsGroupName
        {
            get { return _WindowsGroupName; }
            set
            {
                _WindowsGroupName = value;
            }
        }
        #endregion
	}
}
