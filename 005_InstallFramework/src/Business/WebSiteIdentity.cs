/*
 * Models a web site's bindings as a collection of identity objects, each with an IP, a port and a
 * host header. WebSiteIdentityBC passes its item type to the base, and through
 * InstallFrameworkBCBase it starts with no params and no auto fetch. Its Identities property
 * flattens the items into "IP:Port:HostHeader" strings. WebSiteIdentityBO checks its fields with
 * attribute rules and with ValidationCheck, compares by value and builds an http URL for the site.
 */
using System;
using System.Net;
using System.Collections.Generic;
using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace InstallFramework.Business
{
	#region WebSiteCollection

	[Serializable()]
	public abstract class InstallFrameworkBCBase : DataPortableBusinessCollection
	{
		/// <summary>
		/// Clears the base Params and turns off auto fetching, so the collection starts with no
		/// query parameters and is not fetched automatically.
		/// </summary>
		public InstallFrameworkBCBase(Type aItemType)
			: base(aItemType)
		{
			Params.Clear();
			IsAutoFetched = false;
		}
	}

	[Serializable()]
	public class WebSiteIdentityBC : InstallFrameworkBCBase
	{
		/// <summary>
		/// Item type handed to the base, so the collection holds WebSiteIdentityBO items.
		/// </summary>
		static readonly Type TYPE_BO = typeof(WebSiteIdentityBO);

		#region - Constructors -

		public WebSiteIdentityBC() : base(TYPE_BO) { }

		#endregion

		#region - Properties -

		/// <summary>
		/// Builds one string per item, in list order. The array is typed object[] but holds
		/// strings, and an empty collection gives an empty array.
		/// </summary>
		public object[] Identities
		{
			get
			{
				System.Collections.IList lList = this;
				string[] lResult = new string[lList.Count];
				for (int i = 0, z = lList.Count; i < z; i++)
				{
					WebSiteIdentityBO lSiteIdentity = (WebSiteIdentityBO)lList[i];
					// The "All unassigned" placeholder becomes an empty IP, and a null host header
					// becomes an empty last part; e.g. All unassigned, 8080, "shop" gives
					// ":8080:shop".
					lResult[i] = String.Format(
						"{0}:{1}:{2}",
						lSiteIdentity.IP == "All unassigned" ? String.Empty : lSiteIdentity.IP,
						lSiteIdentity.Port,
						lSiteIdentity.HostHeader);
				}
				return lResult;
			}
		}

		#endregion
	}

	#endregion

	#region WebSiteIdentity

	[Serializable()]
	public abstract class InstallFrameworkBOBase : NonEditableBOBase
	{
		#region - Constructors -

		public InstallFrameworkBOBase(int aID)
			: base(aID)
		{ }

		#endregion
	}

	[Serializable()]
	[DBTable("", "")]
	public class WebSiteIdentityBO : InstallFrameworkBOBase
	{
		#region - Attributes -

		string _HostHeader;

		string _IP;

		int _Port;

		#endregion

		#region - Constructors -

		/// <summary>
		/// An instance made without an ID gets ID -1 and is passed to DirtyMark; the ID overload
		/// does not call DirtyMark.
		/// </summary>
		public WebSiteIdentityBO() : this(-1)
		{
			DirtyMark();
		}

		public WebSiteIdentityBO(int aID) : base(aID) { }

		#endregion

		#region - Public Methods -

		public string UrlGet()
		{
			return new UriBuilder(
				"http",
				String.IsNullOrEmpty(_HostHeader) ? "127.0.0.1" : _HostHeader,
				Port).Uri.AbsoluteUri;
		}

		/// <summary>
		/// Matches the port exactly and IP and host header ignoring case, but only when the other
		/// object is a WebSiteIdentityBO with non-null IP and host header; otherwise the base
		/// comparison decides.
		/// </summary>
		public override bool Equals(object aObj)
		{
			WebSiteIdentityBO lObj = aObj as WebSiteIdentityBO;
			if((lObj == null) || (lObj._IP == null) || (lObj._HostHeader == null))
				return base.Equals(aObj);
			return (lObj._Port == _Port)
				&& lObj._IP.Equals(_IP, StringComparison.OrdinalIgnoreCase)
				&& lObj._HostHeader.Equals(_HostHeader, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		#endregion

		#region - Properties -

		/// <summary>
		/// Must start with a letter and have at least three characters of letters, digits, dots or
		/// hyphens; e.g. "web" passes and "1web" fails. Null is allowed.
		/// </summary>
		[MaxLength(255)]
		[AllowNull(true)]
		[ValidationInfo(ValadationType.RegEx, @"^[a-zA-Z][a-zA-Z0-9\.-]{2,}$")]
		public string HostHeader
		{
			get { return _HostHeader; }
			set
			{
				_HostHeader = value;
			}
		}

		/// <summary>
		/// The pattern only checks four dot-separated groups of one to three digits, or the literal
		/// placeholder; ValidationCheck adds the range check through IPAddress.TryParse.
		/// </summary>
		[ValidationInfo(ValadationType.RegEx, @"^(?:\d{1,3}(\.\d{1,3}){3})$|^(?:All\sunassigned)$")]
		[System.ComponentModel.DefaultValue("All unassigned")]
		[AllowNull(false)]
		public string IP
		{
			get { return _IP; }
			set { _IP = value; }
		}

		/// <summary>
		/// port number: 0 - 65535, required
		/// </summary>
		[ValidationInfo(ValadationType.RegEx, @"^[0-9][0-9]{0,3}$|^[0-6][0-5][0-5][0-3][0-5]$|^[0-5][0-9][0-9][0-9][0-9]$")]
		[System.ComponentModel.DefaultValue(80)]
		[AllowNull(false)]
		public int Port
		{
			get { return _Port; }
			set { _Port = value; }
		}

		#endregion

		#region - Virtual Methods -

		/// <summary>
		/// Runs the base checks first, then records field errors with ErrorMessageAdd; the value
		/// returned is the base result.
		/// </summary>
		protected override bool ValidationCheck()
		{
			bool result = base.ValidationCheck();

			// The placeholder skips IP parsing, and case is ignored, so "all unassigned" skips it
			// too.
			if (!_IP.Equals("All unassigned", StringComparison.OrdinalIgnoreCase))
			{
				System.Net.IPAddress lIP;

				if (!System.Net.IPAddress.TryParse(_IP, out lIP) || lIP.Equals(System.Net.IPAddress.Broadcast) || lIP.Equals(System.Net.IPAddress.Any))
					ErrorMessageAdd("IP", Strings.Error_InvalidIP);
			}

			// Port 0 is rejected here even though the attribute pattern accepts "0".
			if (_Port == 0)
				ErrorMessageAdd("Port", Strings.Error_Port);
			
			return result;
		}
		#endregion

	}

	#endregion

}
