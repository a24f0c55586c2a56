/*
 * Holds the license wizard's shared state: three contacts, a personal-info contact and a discount
 * Guid. Each contact is a name and email pair, valid only when both are non-empty and the email
 * passes the framework's email check. The contact properties have no setters and create their
 * object on first read, so callers fill in the returned instance rather than replace it.
 */
using System;

using FormsFramework.Windows.Forms.Wizards;
using BATDesktop.Business;


namespace BATDesktop.Windows.Forms.License.Wizard.State
{
	public class ContactInfo
	{
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		private string _Name;

		public string Email
		{
			get { return _Email; }
			set { _Email = value; }
		}
		private string _Email;

		public bool IsValid
		{
			get
			{
				// The empty checks run first, so EmailValidate never receives a null or empty
				// email.
				if (string.IsNullOrEmpty(_Email) || string.IsNullOrEmpty(_Name))
					return false;
				
				return FrameworkBase.Utils.StringUtils.EmailValidate(_Email);
			}
		}
	}

	public class WizardState : WizardStateBase
	{
		#region Constructor

		public WizardState() : base(false) { }

		#endregion

		#region Properties

		public ContactInfo Contact1
		{
			get { return _Contact1 == null ? _Contact1 = new ContactInfo() : _Contact1; }
		}
		private ContactInfo _Contact1;

		public ContactInfo Contact2
		{
			get { return _Contact2 == null ? _Contact2 = new ContactInfo() : _Contact2; }
		}
		private ContactInfo _Contact2;

		public ContactInfo Contact3
		{
			get { return _Contact3 == null ? _Contact3 = new ContactInfo() : _Contact3; }
		}
		private ContactInfo _Contact3;

		public Guid DiscountGuid
		{
			get { return _DiscountGuid; }
			set { _DiscountGuid = value; }
		}
		/// <summary>
		/// Starts as Guid.Empty until a caller assigns a value.
		/// </summary>
		private Guid _DiscountGuid = Guid.Empty;

		public ContactInfo PersonalInfo
		{
			get { return _PersonalInfo == null ? _PersonalInfo = new ContactInfo() : _PersonalInfo; }
		}
		private ContactInfo _PersonalInfo;
		#endregion
	}
}
