namespace FrameworkBase.Business
{
	/// <summary>
	/// Non-database requests of the business data portal (Active Directory checks made on the server).
	/// </summary>
	public enum DataPortalAction
	{
		/// <summary>Parameters: group name, domain. Result: bool, true when the group exists.</summary>
		dpaDomainGroupCheck,
		/// <summary>Parameters: login, domain. Result: bool, true when the account exists.</summary>
		dpaDomainUserNameCheck,
	}
}
