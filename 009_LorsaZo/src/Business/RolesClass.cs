/*
 * Loads roles through a single select procedure. Optional filters limit the list to roles used in
 * security or to one report user's roles. The report-user constructors also register an action
 * that runs before the fetch and is built from the user's Windows login and domain.
 */
namespace LorsaZo.Business
{
	using System;
	using LorsaZo.Business.PreFetchActions;

	/// <summary>
	/// Roles Class
	/// </summary>
	[Serializable]
	public class RolesClass: BATBusinessCollectionBase
	{
		/// <summary>
		/// Role Class constructor
		/// </summary>
		public RolesClass()
			: base(typeof(RoleClass))
		{
			SelectSP = "sprRoles_SelectAll";
		}

		public RolesClass(bool aUsedForSecurity) : this()
		{
			// Sent as given, so passing false still adds the parameter instead of leaving it out.
			Params.Add("@usedInSecurityOnly", aUsedForSecurity);
		}

		/// <summary>
		/// Konstruktor przeznaczony dla modułu raportów
		/// </summary>
		public RolesClass(int aReportUserID): 
			this(aReportUserID, null, null)
		{
		}

        public RolesClass(int aReportUserID, string aReportUserWindowsLogin, string aReportUserWindowsDomain) : this()
        {
            Params.Add("@userID", aReportUserID);

            PreExecuteActions.Add(new ADGroupsPreFetchAction(aReportUserWindowsLogin, aReportUserWindowsDomain));
        }
	}
}
