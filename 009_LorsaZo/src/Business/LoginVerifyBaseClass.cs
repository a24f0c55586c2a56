using System;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

using LorsaZo.Utils;


namespace LorsaZo.Business
	{
	/// <summary>
	/// Base class for login and password verification
	/// </summary>
	[Serializable]
	[DBTable("","")]
	public
	abstract
	class
	LoginVerifyBaseClass
		:BATNonEditableBOBase
		{
		private const string
		LoginVerifyBaseClass_MSG_InvalidPassword = "LoginVerifyBaseClass_MSG_InvalidPassword";

		private string
		_Login;

		private string
		_Password;

		private UserInfoClass
		_UserInfo;


		/// <summary>
		/// Main constructor
		/// </summary>
		public
		LoginVerifyBaseClass()
			: base(-1)
		{
		}

		protected
		override
		bool
		ValidationCheck()
			{
			// When base validation fails, the method returns false without querying the user.
			if(base.ValidationCheck())
				{
				// A null Password skips the credential check, and validation passes on the base
				// result alone.
				if(Password != null)
					{
					// retrieves a user info with the login and password defined
					LicenseRestrictionsClass _license;
					// UserInfo is replaced on every validation. Null means the login and password
					// were rejected.
					UserInfo = UserInfoClass.UserInfoGet(false, Login, Password, LoginCheckSP, out _license);

					if (UserInfo == null)
						{
						// The error is attached to the Password field.
						ErrorMessageAdd("Password", ResourceUtils.StringGet(LoginVerifyBaseClass_MSG_InvalidPassword, this.ResourceAssembly));

						return false;
						}
					}

				return true;
				}

			return false;
			}


		/// <summary>
		/// User login
		/// </summary>
		[AllowNull(false)]
		[MaxLength(50)]
		public
		string
		Login
			{
			get{return _Login;}
			set{_Login=value;}
			}

		/// <summary>
		/// User password
		/// </summary>
		[AllowNull(false)]
		[MaxLength(50)]
		public
		string
		Password
			{
			get{return _Password;}
			set{_Password=value;}
			}

		/// <summary>
		/// Access to internals for descendants
		/// </summary>
		protected
		abstract
		string
		LoginCheckSP
			{
			get;
			}

		/// <summary>
		/// User info object
		/// </summary>
		public
		UserInfoClass
		UserInfo
			{
			get{return _UserInfo;}
			set{_UserInfo = value;}
			}
		}
	}
