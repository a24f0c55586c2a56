/*
 * Authenticates users of kind akBATAuthentification against the application's user rows. After the
 * kind check it looks up the login and password through LoginsClass, and each row returned becomes
 * an account with one role.
 */
using LorsaZo.Business.MemberShip.Interfaces;

namespace LorsaZo.Business.MemberShip.Providers
{
	public sealed class BATAuthenticationProvider : AuthenticationProviderBase
	{
		#region Properties 

		protected override AuthenticationKind AuthenticationKind
		{
			get { return AuthenticationKind.akBATAuthentification; }
		}

		#endregion Properties 

		#region Methods

		public override bool Authenticate(IApplicationUser aApplicationUser)
		{
			if(!base.Authenticate(aApplicationUser))
				return false;

			return PerformBatAuthentication(aApplicationUser);
		}

		/// <summary>
		/// Accounts are cleared and IsAuthenticated is reset first, so a failed attempt leaves no
		/// stale accounts. Any matching row sets IsAuthenticated back to true, and the role ID is
		/// the numeric UserRole value.
		/// </summary>
		private bool PerformBatAuthentication(IApplicationUser aUser) {
			aUser.UserAccounts.Clear();
			aUser.IsAuthenticated = false;
			string login = aUser.Login;
			LoginsClass loginsCol = new LoginsClass(login, aUser.Password);
			loginsCol.Fetch();
			foreach(LoginClass uInfo in loginsCol.Values)
			{
				ApplicationUserAccount uAccount = new ApplicationUserAccount();
				uAccount.ID = uInfo.ID;
				uAccount.Login = uInfo.Login;
				ApplicationRole role = new ApplicationRole();
				role.ID = (int)uInfo.Role;
				uAccount.Roles.Add(role);
				aUser.UserAccounts.Add(uAccount);
				aUser.IsAuthenticated = true;
			}

			return aUser.IsAuthenticated;
		}

		#endregion Methods
	}
}
