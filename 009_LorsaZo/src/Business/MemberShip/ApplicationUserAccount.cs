/*
 * Holds one account row found for a user, namely its ID, its login and the roles attached to it;
 * ApplicationUser.Roles merges these roles across accounts.
 */
using System;
using System.Collections.Generic;
using LorsaZo.Business.MemberShip.Interfaces;

namespace LorsaZo.Business.MemberShip
{
	[Serializable()]
	public class ApplicationUserAccount : IApplicationUserAccount
	{
		#region Methods



		#endregion Methods

		#region Fields

		private string _Login;
		private int _ID;
		private List<IApplicationRole> _Roles;

		#endregion

		#region .ctor

		public ApplicationUserAccount()
		{
		}

		#endregion .ctor

		#region Properties

		public string Login
		{
			get { return _Login; }
			set { _Login = value; }
		}

		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		/// <summary>
		/// The list is created on first read and has no setter, so roles are added to it directly.
		/// </summary>
		public List<IApplicationRole> Roles {
			get {
				if(_Roles == null) _Roles = new List<IApplicationRole>();
				return _Roles;
			}
		}

		#endregion Properties
	}
}
