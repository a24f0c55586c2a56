/*
 * Maps one row of tblUser, keyed by usrID and read through the Logon data portal, to a login name
 * and a UserRole; LoginsClass loads these rows.
 */
using System;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business.MemberShip
{
	/// <summary>
	/// Summary description for LoginClass.
	/// </summary>
	[Serializable()]
	[DBTable("tblUser", "usrID")]
	[DataPortal("Logon")]
	public class LoginClass:BATNonEditableBOBase
	{
		#region Fields 

		private string _Login;
		private UserRole _Role;

		#endregion
		#region .ctor 

		public LoginClass():base(-1){}

		public LoginClass(int aID):base(aID){}

		#endregion
		#region Properties 

		/// <summary>
		/// The attributes make the login required and limit it to 50 characters.
		/// </summary>
		[AllowNull(false)]
		[DBField("usrLogin")]
		[MaxLength(50)]
		public string Login
		{
			get {return _Login;}
			set {_Login = value;}
		}

		[AllowNull(false)]
		[DBField("usrRole")]
		public UserRole Role
		{
			get {return _Role;}
			set {_Role = value;}
		}

		#endregion

	}
}
