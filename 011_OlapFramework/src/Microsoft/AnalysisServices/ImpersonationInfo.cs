/*
 * Holds the identity settings used for impersonation: a mode, an optional account and password,
 * and an ImpersonationInfoSecurity marker. The four constructors fill different subsets of these.
 * Clone builds a fresh default instance and hands it to CopyTo, which copies all four values one
 * by one. The ICloneable form returns that same copy typed as object.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Microsoft.AnalysisServices
{
	public class ImpersonationInfo : ICloneable 
	{
		private ImpersonationMode impersonationMode;
		private string account;
		private string password;
		private ImpersonationInfoSecurity impersonationInfoSecurity;

		public ImpersonationInfo()
		{
			// Every constructor starts the security marker as Unchanged, whatever mode or
			// credentials are supplied.
			impersonationInfoSecurity = ImpersonationInfoSecurity.Unchanged;
			impersonationMode = ImpersonationMode.Default;
			account = null;
			password = null;
		}

		public ImpersonationInfo(ImpersonationMode mode)
		{
			impersonationInfoSecurity = ImpersonationInfoSecurity.Unchanged;
			impersonationMode = mode;
			account = null;
			password = null;
		}

		/// <summary>
		/// Supplying an account and password fixes the mode to ImpersonateAccount; the
		/// four-argument constructor is the way to pair credentials with any other mode.
		/// </summary>
		public ImpersonationInfo(string account, string password)
		{
			impersonationInfoSecurity = ImpersonationInfoSecurity.Unchanged;
			impersonationMode = ImpersonationMode.ImpersonateAccount;
			this.account = account;
			this.password = password;
		}

		public ImpersonationInfo(ImpersonationMode mode, string account, string password)
		{
			impersonationInfoSecurity = ImpersonationInfoSecurity.Unchanged;
			impersonationMode = mode;
			this.account = account;
			this.password = password;
		}

		[XmlElement(IsNullable=false)]
		public string Account
		{
			get { return account; }
			set { account = value; }
		}

		[ReadOnly(true)]
		public ImpersonationInfoSecurity ImpersonationInfoSecurity
		{
			get { return impersonationInfoSecurity; }
			set { impersonationInfoSecurity = value; }
		}

		public ImpersonationMode ImpersonationMode
		{
			get { return impersonationMode; }
			set { impersonationMode = value; }
		}

		[XmlElement(IsNullable=false)]
		public string Password
		{
			get { return password; }
			set { password = value; }
		}

		public ImpersonationInfo Clone()
		{
			return CopyTo(new ImpersonationInfo());
		}

		/// <summary>
		/// Overwrites all four values on obj and returns it, so Clone can return the filled
		/// instance directly; a null target throws ArgumentNullException before anything is copied.
		/// </summary>
		public ImpersonationInfo CopyTo(ImpersonationInfo obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.ImpersonationMode = this.ImpersonationMode;
			obj.Account = this.Account;
			obj.Password = this.Password;
			obj.ImpersonationInfoSecurity = this.ImpersonationInfoSecurity;
			return obj;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		public override string ToString()
		{
			return string.Empty;
		}

	}
}
