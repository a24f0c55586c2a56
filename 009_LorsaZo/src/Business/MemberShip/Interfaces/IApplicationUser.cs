using System.Collections.Generic;

namespace LorsaZo.Business.MemberShip.Interfaces
{
	/// <summary>
	/// A user who logs in, with the accounts (and their roles) the login gives.
	/// </summary>
	public interface IApplicationUser
	{
		AuthenticationKind AuthenticationKind { get; set; }
		bool IsAuthenticated { get; set; }
		string Login { get; set; }
		string Password { get; set; }
		List<IApplicationRole> Roles { get; }
		List<IApplicationUserAccount> UserAccounts { get; }
		bool Verified { get; set; }

		bool IsInRole(IApplicationRole aRole);
	}
}
