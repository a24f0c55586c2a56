using System;
using LorsaZo.Business.Filters;
using FrameworkBase.Business;

namespace LorsaZo.Business
{
    /// <summary>
    /// Collection of role bindings for a particular user.
    /// </summary>
    [Serializable]
    public class ReportUserRolesClass : BATBusinessCollectionBase
    {
        #region Constructors
        public ReportUserRolesClass()
            : base(typeof (ReportUserRoleClass))
        {
            // Every other constructor chains here, so the select procedure is set before any
            // parameter or filter is added.
            this.SelectSP = "sprReportUserRoles_SelectAll";
        }
        /// <summary>
        /// Upon this contructor the collection will contain all roles that are available for a particular user.
        /// Role binding attributes of retrieved items: Unbound, Not Linked (not preserved for the next dialog call), User properties are not specified.
        /// </summary>
        /// <param name="aReportUserID">Whose roles the collection contains.</param>
        public ReportUserRolesClass(int aReportUserID)
            : this()
        {
            // The parameter name must match the stored procedure parameter; the procedure reads it
            // to pick the user.
            Params.Add("@rurl_rusrID", aReportUserID);
        }
        /// <summary>
        /// Upon this contructor the collection will contain all roles that are available for a particular Windows Account.
        /// Role binding attributes of retrieved items: Unbound or Bound in accordance with the attributes from the database.
        /// User properties are specified.
        /// </summary>
        /// <param name="aReportUserID">Whose roles the collection contains.</param>
        /// <param name="aWindowsLogin">An Active Director user name, that was linked to the report user account.</param>
        /// <param name="aWindowsDomain">An Acitve Directory domain name, where the Windows Account is located.</param>
        public ReportUserRolesClass(int aReportUserID, string aWindowsLogin, string aWindowsDomain)
            :
            this(aReportUserID)
        {
            // This constructor chains through the user-ID one. The AD filter is therefore applied
            // on top of the @rurl_rusrID parameter, not instead of it.
            Filters.Add(new ADUserRoleFilter(aWindowsLogin, aWindowsDomain));
         }
        #endregion
    }
}
