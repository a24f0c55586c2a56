using System;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// The user an application runs for, as written into log records and error reports.
	/// </summary>
	[Serializable]
	public class ApplicationUserInfo
	{
		private readonly string _Email, _NameFirst, _NameLast, _Login, _Phone;

		public ApplicationUserInfo(string aEmail, string aNameFirst, string aNameLast, string aLogin, string aPhone)
		{
			_Email = aEmail;
			_NameFirst = aNameFirst;
			_NameLast = aNameLast;
			_Login = aLogin;
			_Phone = aPhone;
		}

		/// <summary>"First Last (login), email, phone".</summary>
		public override string ToString()
		{
			return string.Format("{0} {1} ({2}), {3}, {4}", _NameFirst, _NameLast, _Login, _Email, _Phone);
		}
	}
}
