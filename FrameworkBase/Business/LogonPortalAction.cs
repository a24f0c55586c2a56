namespace FrameworkBase.Business
{
	/// <summary>
	/// Non-database requests of the logon data portal.
	/// </summary>
	public enum LogonPortalAction
	{
		/// <summary>Parameter: the user's application info. Registers the session; result: bool.</summary>
		lpaUserLogon,
		/// <summary>Parameter: the user's application info. Ends the session; result: bool.</summary>
		lpaUserLogout,
		/// <summary>Parameter: the user's application info. Result: bool, true while the session is registered.</summary>
		lpaUserVerify,
		/// <summary>Parameters: login, domain[, SID]. Result: bool, true when the Windows account exists.</summary>
		lpaUserNameCheck,
		/// <summary>Parameters: login, domain. Result: List&lt;string&gt; of the account's groups.</summary>
		lpaDomainUserGroupsGet,
		/// <summary>Parameters: login, domain. Result: ADUserInfo of the account.</summary>
		lpaDomainUserInfoGet,
	}
}
