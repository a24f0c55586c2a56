/*
 * Holds a domain, login and password supplied together at construction and exposes them read-only;
 * nothing here validates or changes them.
 */
using System.Security.Principal;

namespace InstallFramework.Utils
{
	public class UserIdentity
	{
		#region Fields
		private string _Domain;
		private string _Login;
		private string _Password;
		#endregion

		#region Constructors
		/// <summary>
		/// Values are stored exactly as given, including null.
		/// </summary>
		public UserIdentity(string aDomain, string aLogin, string aPassword)
		{
			_Domain = aDomain;
			_Login = aLogin;
			_Password = aPassword;
		}
		#endregion

		#region Properties
		public string Domain
		{
			get
			{
				return _Domain;
			}
		}

		public string Login
		{
			get
			{
				return _Login;
			}
		}

		public string Password
		{
			get
			{
				return _Password;
			}
		}
		#endregion
	}
}
