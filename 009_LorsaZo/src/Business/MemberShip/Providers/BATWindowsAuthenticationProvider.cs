/*
 * Authenticates users of kind akWindowsAuthentification. The Domain\Login string is checked with a
 * Win32 network logon unless the user is already marked Verified. The application's rows for that
 * Windows login are then loaded into accounts in the same way as the BAT provider does.
 */
using System;
using FrameworkBase.Utils;
using LorsaZo.Business.MemberShip.Interfaces;

namespace LorsaZo.Business.MemberShip.Providers
{
	public sealed class BATWindowsAuthenticationProvider : AuthenticationProviderBase
	{
		#region Properties 

		protected override AuthenticationKind AuthenticationKind
		{
			get { return AuthenticationKind.akWindowsAuthentification; }
		}

		#endregion Properties 

		#region Methods

		public override bool Authenticate(IApplicationUser aApplicationUser)
		{
			if(!base.Authenticate(aApplicationUser))
				return false;

			return PerformWindowsAuthentication(aApplicationUser);
		}

		/// <summary>
		/// State is reset before the check, so a failed attempt returns false with no accounts.
		/// Login must contain a backslash because parts[1] and parts[0] are read. The full
		/// Domain\Login string goes on to LoginsClass, which splits it again.
		/// </summary>
		private bool PerformWindowsAuthentication(IApplicationUser aUser)
		{
			aUser.UserAccounts.Clear();
			aUser.IsAuthenticated = false;
			string windowsLogin = aUser.Login;
			string[] parts = windowsLogin.Split('\\');
			
			// Domain\Login
			if(aUser.Verified || Authenticate(parts[1], parts[0], aUser.Password)) 
			{
				LoginsClass loginsCol = new LoginsClass(aUser.Login);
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
			}

			return aUser.IsAuthenticated;
		}

		/// <summary>
		/// This three-string overload returns the result of LogonUser. Only that success flag is
		/// used, so any token the call produced is closed in finally.
		/// </summary>
		private bool Authenticate(string userName, string domainName, string pwd)
		{
			IntPtr tokenHandle = IntPtr.Zero;
			try
			{
				string uName = userName;
				string dName = domainName;
				string pswd = pwd;

				return Win32Utils.LogonUser(uName, dName, pswd,
					Win32Utils.LOGON_TYPE.LOGON32_LOGON_NETWORK,
					Win32Utils.LOGON_PROVIDER.LOGON32_PROVIDER_DEFAULT,
					ref tokenHandle);
			}
			finally
			{
				if (tokenHandle != IntPtr.Zero) Win32Utils.CloseHandle(tokenHandle);
			}
		}

		#endregion Methods
	}
}
