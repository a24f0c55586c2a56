/*
 * Represents a user as the authentication providers fill it in: it holds the login, password and
 * AuthenticationKind, collects the accounts found for that login, and exposes itself to .NET as an
 * IIdentity. Roles are not stored on the user. They are gathered afresh from the accounts each
 * time Roles is read, and IsInRole and RoleNamesGet both go through that property.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LorsaZo.Business.MemberShip.Interfaces;
using FrameworkBase.Data;
using System.Security.Principal;

namespace LorsaZo.Business.MemberShip
{
	[Serializable()]
	public class ApplicationUser : XmlSerializableBase, IApplicationUser, IIdentity
	{
		#region Fields

		private AuthenticationKind _AuthenticationKind;
		private bool _IsAuthenticated = false;
		private string _Login;
		private string _Password;
		private List<IApplicationUserAccount> _UserAccounts;
		private bool _Verified;

		#endregion

		#region .ctor

		public ApplicationUser() {}

		public ApplicationUser(AuthenticationKind aAuthenticationKind, string aLogin, string aPassword)
		{
			_AuthenticationKind = aAuthenticationKind;
			_Login = aLogin;
			_Password = aPassword;
		}

		#endregion .ctor

		#region Methods

		/// <summary>
		/// Roles builds a new list on each call, so every check walks all accounts; Contains
		/// compares roles using their Equals.
		/// </summary>
		public bool IsInRole(IApplicationRole aRole)
		{
			return Roles.Contains(aRole);
		}

		public string[] RoleNamesGet() {
			IApplicationRole role;

			List<string> resultList = new List<string>();

			using(List<IApplicationRole>.Enumerator enumerator = Roles.GetEnumerator()) {
				while(enumerator.MoveNext()) {
					role = enumerator.Current;
					resultList.Add(role.Name);
				}
			}

			return resultList.ToArray();
		}

		#endregion Methods

		#region Properties

		public AuthenticationKind AuthenticationKind
		{
			get { return _AuthenticationKind; }
			set { _AuthenticationKind = value; }
		}

		public bool IsAuthenticated
		{
			get { return _IsAuthenticated; }
			set { _IsAuthenticated = value; }
		}

		public string Login
		{
			get { return _Login; }
			set { _Login = value; }
		}

		public string Password
		{
			get { return _Password; }
			set { _Password = value; }
		}

		/// <summary>
		/// The list is created on first read and has no setter, so callers add to or clear this
		/// same list; both providers clear it before refilling it.
		/// </summary>
		public List<IApplicationUserAccount> UserAccounts {
			get {
				if(_UserAccounts == null) _UserAccounts = new List<IApplicationUserAccount>();
				return _UserAccounts;
			}
		}

		#endregion Properties

		#region IGenericIdentity Members

		/// <summary>
		/// Roles is derived from UserAccounts, so it is left out of XML serialization, and adding
		/// to the returned list changes nothing on the user. Each account is cast to
		/// ApplicationUserAccount. A role shared by several accounts appears once: accounts with
		/// roles {A,B} and {B} give {A,B}.
		/// </summary>
		[XmlIgnore()]
		public List<IApplicationRole> Roles {
			get {
				List<IApplicationRole> resultList = new List<IApplicationRole>();

				foreach(ApplicationUserAccount uAcc in UserAccounts) {
					ApplicationUserAccount account = uAcc;

					using(List<IApplicationRole>.Enumerator enumerator = account.Roles.GetEnumerator()) {
						while(enumerator.MoveNext()) {
							IApplicationRole role = enumerator.Current;
							if(!resultList.Contains(role)) resultList.Add(role);
						}
					}
				}

				return resultList;
			}
		}

		public bool Verified
		{
			get { return _Verified; }
			set { _Verified = value; }
		}

		#endregion

		#region IIdentity Members

		/// <summary>
		/// Returns "Forms" whatever AuthenticationKind holds.
		/// </summary>
		string IIdentity.AuthenticationType
		{
			get { return "Forms"; }
		}

		bool IIdentity.IsAuthenticated
		{
			get { return IsAuthenticated; }
		}

		string IIdentity.Name
		{
			get { return _Login; }
		}

		#endregion
	}
}
