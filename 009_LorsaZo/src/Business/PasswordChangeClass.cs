/*
 * Validates a password change for a given UserClass. The old password must equal the user's
 * current one, and the new password must equal its confirmation. The class maps to no table, and
 * each error is recorded under a property name with its message looked up in ResourceAssembly.
 */
using System;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

namespace LorsaZo.Business
{
	[Serializable()]
	[DBTable("", "")]
	public class PasswordChangeClass:BATNonEditableBOBase
	{
		#region Consts (auto-generated)
		/// <summary>
		/// These are resource keys for the two error messages, not the message text.
		/// </summary>
		private const string PasswordChangeClass_MSG_PasswordsDoNotMatch = "PasswordChangeClass_MSG_PasswordsDoNotMatch";
		private const string PasswordChangeClass_MSG_IncorrectOldPassword = "PasswordChangeClass_MSG_IncorrectOldPassword";
		#endregion

		#region Fields 

		private string _PasswordConfirmation;
		private string _PasswordNew;
		private string _PasswordOld;
		private UserClass _user;

		#endregion

		#region .ctor 

		public PasswordChangeClass(UserClass aUser):base(-1)
		{
			_user = aUser;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Both checks run even after the first one fails, so every error is recorded at once. The
		/// base result is kept, so a base validation failure still returns false. An unset
		/// PasswordOld reads as an empty string in the comparison.
		/// </summary>
		protected override bool ValidationCheck()
		{
			bool result = base.ValidationCheck();

			if(PasswordOld != _user.Password)
			{
				ErrorMessageAdd("PasswordOld", ResourceUtils.StringGet(PasswordChangeClass_MSG_IncorrectOldPassword, ResourceAssembly));
				result = false;
			}

			if(PasswordNew != PasswordConfirmation)
			{
				ErrorMessageAdd("PasswordConfirmation", ResourceUtils.StringGet(PasswordChangeClass_MSG_PasswordsDoNotMatch, ResourceAssembly));
				result = false;
			}

			return result;
		}

		#endregion Methods 

		#region Properties 

		[MaxLength(50)]
		[AllowNull(false)]
		public string PasswordConfirmation
		{
			get { return _PasswordConfirmation; }
			set { _PasswordConfirmation = value; }
		}
	
		[MaxLength(50)]
		[AllowNull(false)]
		public string PasswordNew
		{
			get { return _PasswordNew; }
			set { _PasswordNew = value; }
		}

		[MaxLength(50)]
		[AllowNull(true)]
		public string PasswordOld
		{
			get { return _PasswordOld ?? string.Empty; }
			set { _PasswordOld = value; }
		}

		#endregion Properties
	}
}
