using System;
using LorsaZo.Business.Filters;
using FrameworkBase.Business;

namespace LorsaZo.Business
{
    /// <summary>
    /// Contains bindings between roles and users - is acquested from a database.  
    /// </summary>
    [Serializable]
    public class ReportUsersClass : BATBusinessCollectionBase
    {
        #region Constructors
        public ReportUsersClass()
            : base(typeof (ReportUserClass))
        {
            // All overloads chain back here, so the element type and select procedure are fixed
            // for every combination of parameters.
            this.SelectSP = "sprReportUsers_SelectAll";
        }
        /// <summary>
        /// When this constructor is used all users that are not in status aNotInStatus are returned, but access restrictions are not applied.
        /// </summary>
        /// <param name="aNotInStatus">Return users that are not in a status aNotInStatus.</param>
        public ReportUsersClass(UserStatus aNotInStatus)
            : this()
        {
            // The status value goes to the procedure as @NotInStatus; users in that status are
            // left out of the result.
            Params.Add("@NotInStatus", aNotInStatus);
        }
        /// <summary>
        /// When this constructor is used all users are returned, but access restrictions are not applied.
        /// In order for access restrictions to apply use BATFramewrok.ReportUserRestricted class instead.
        /// </summary>
        /// <param name="aForUseInSecurity">Return users that are applied to user roles that exist in a security restrictions file: "Roles.dat".</param>
        public ReportUsersClass(bool aForUseInSecurity)
            : this()
        {
            // Adds only @forSecurity. Overloads that take a role ID or Windows group chain through
            // this one.
            Params.Add("@forSecurity", aForUseInSecurity);
        }
        /// <summary>
        /// When this constructor is used all users in role (roleID) are returned, but access restrictions are not applied.
        /// In order for access restrictions to apply use BATFramewrok.ReportUserRestricted class instead. 
        /// </summary>
        /// <param name="aForUseInSecurity">Return users that are applied to user roles that exist in a security restrictions file: "Roles.dat".</param>
        /// <param name="aRoleID">Return users that are applied to a particular user role (roleID).</param>
        public ReportUsersClass(bool aForUseInSecurity, int aRoleID)
            : this(aForUseInSecurity)
        {
            // Chain order: @forSecurity is added first, then @rurl_roleID.
            Params.Add("@rurl_roleID", aRoleID);
        }
        /// <summary>
        /// When this constructor is used all users in Windows group are returned, but access restrictions are not applied.
        /// In order for access restrictions to apply use BATFramewrok.ReportUserRestricted class instead.
        /// </summary>
        /// <param name="aForUseInSecurity">Return users that are applied to user roles that exist in a security restrictions file: "Roles.dat".</param>
        /// <param name="aRoleID">Return users that are applied to a particular user role (roleID).</param>
        public ReportUsersClass(bool aForUseInSecurity, int aRoleID, string aWindowsGroupName, string aWindowsDomain)
            : this(aForUseInSecurity, aRoleID)
        {
            // The AD user filter is added after both parameters. Group and domain go to it
            // unchanged, even when empty.
            Filters.Add(new ADUserFilter(aWindowsGroupName, aWindowsDomain));
        }
        /// <summary>
        /// When this constructor is used all users that are not in status aNotInStatus are returned, but access restrictions are not applied.
        /// In order for access restrictions to apply use BATFramewrok.ReportUserRestricted class instead. 
        /// </summary>
        /// <param name="aForUseInSecurity">Return users that are applied to user roles that exist in a security restrictions file: "Roles.dat".</param>
        /// <param name="aNotInStatus">Return users that are not in a status aNotInStatus.</param>
        public ReportUsersClass(bool aForUseInSecurity, UserStatus aNotInStatus)
            : this(aNotInStatus)
        {
            // This overload chains through the status-only constructor, so @NotInStatus is added
            // before @forSecurity. Each parameter name still appears once.
            Params.Add("@forSecurity", aForUseInSecurity);
        }

        /// <summary>
        /// When this constructor is used all users that have status (userStatus) equal to aNotInStatus are ignored, access restrictions are not applied.
        /// In order for access restrictions to apply use BATFramewrok.ReportUserRestricted class instead.
        /// </summary>
        /// <param name="aForUseInSecurity">Return users that are applied to user roles that exist in a security restrictions file: "Roles.dat".</param>
        /// <param name="aNotInStatus">Return users that are not in a status aNotInStatus.</param>
        public ReportUsersClass(bool aForUseInSecurity, int aRoleID, UserStatus aNotInStatus) : this(aForUseInSecurity, aNotInStatus )
        {
            // The resulting parameter set is @NotInStatus, @forSecurity and @rurl_roleID, in that
            // order.
            Params.Add("@rurl_roleID", aRoleID);
        }

        /// <summary>
        /// When this constructor is used all users in Windows group are returned, but access restrictions are not applied.
        /// In order for access restrictions to apply use BATFramewrok.ReportUserRestricted class instead.
        /// </summary>
        /// <param name="aForUseInSecurity">Return users that are applied to user roles that exist in a security restrictions file: "Roles.dat".</param>
        /// <param name="aRoleID">Return users that are applied to a particular user role (roleID).</param>
        public ReportUsersClass(bool aForUseInSecurity, int aRoleID, string aWindowsGroupName, string aWindowsDomain, UserStatus aNotInStatus)
            : this(aForUseInSecurity, aRoleID, aNotInStatus)
        {
            // This is the fullest chain: all three parameters plus the AD filter on the Windows
            // group and domain.
            Filters.Add(new ADUserFilter(aWindowsGroupName, aWindowsDomain));
        }
        #endregion
    }
}
