/*
 * Holds proxy connection settings as a business object with no database table, and serializes them
 * by hand through ISerializable. GetObjectData writes each field under a fixed name, and the
 * SerializationInfo constructor reads them back under the same names, so any field added to one
 * must also be added to the other. Property attributes declare defaults, lengths and a port
 * pattern. ToString gives a one-line summary that hides the password.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.ComponentModel;
using System.Runtime.Serialization;

using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;


namespace LorsaZo.Business
{
	#region ProxyClass

	[Serializable()]
	[DBTable("", "")]
	public class ProxyClass : NonEditableBOBase, ISerializable
	{
		#region Fields
		private WebProxyAuthKind _Authentication;
		private bool _ByPassOnLocal;
		private WebProxyKind _Kind;
		private string _Login;
		private string _Password;
		private string _Port;
		private string _Server;
		#endregion

		#region Ctor
		/// <summary>
		/// Passes -1 as the ID; the deserialization constructor chains here before it restores the
		/// fields.
		/// </summary>
		public ProxyClass() : base(-1) {}
		#endregion

		#region Constructors
		/// <summary>
		/// Every name read here must match one written in GetObjectData; a name that is not present
		/// makes SerializationInfo throw a SerializationException.
		/// </summary>
		public ProxyClass(SerializationInfo aInfo, StreamingContext aContext) : this()
		{
			_Authentication			= (WebProxyAuthKind)aInfo.GetValue("Authentication", typeof(WebProxyAuthKind));
			_ByPassOnLocal			= aInfo.GetBoolean("ByPassOnLocal");
			_Kind					= (WebProxyKind)aInfo.GetValue("Kind", typeof(WebProxyKind));
			_Login					= aInfo.GetString("Login");
			_Password				= aInfo.GetString("Password");
			_Port					= aInfo.GetString("Port");
			_Server					= aInfo.GetString("Server");
		}
		#endregion

		#region Methods
		public void GetObjectData(SerializationInfo aInfo, StreamingContext aContext)
		{
			aInfo.AddValue("Authentication",	_Authentication,	typeof(WebProxyAuthKind));
			aInfo.AddValue("ByPassOnLocal",		_ByPassOnLocal,		typeof(bool));
			aInfo.AddValue("Kind",				_Kind,				typeof(WebProxyKind));
			aInfo.AddValue("Login",				_Login,				typeof(string));
			aInfo.AddValue("Password",			_Password,			typeof(string));
			aInfo.AddValue("Port",				_Port,				typeof(string));
			aInfo.AddValue("Server",			_Server,			typeof(string));
		}
		#endregion

		#region Properties
		[DefaultValue(WebProxyAuthKind.None)]
		public WebProxyAuthKind Authentication
		{
			get { return this._Authentication; }
			set	{ this._Authentication = value; }
		}

		/// <summary>
		/// DefaultValue only tells designers and serializers what the default is; the field itself
		/// still starts as false.
		/// </summary>
		[DefaultValue(true)]
		public bool ByPassOnLocal
		{
			get { return this._ByPassOnLocal; }
			set	{ this._ByPassOnLocal = value; }
		}

		[DefaultValue(WebProxyKind.InternetExplorer)]
		public WebProxyKind Kind
		{
			get { return this._Kind; }
			set	{ this._Kind = value; }
		}

		[AllowNull(false)]
		[MaxLength(50)]
		public string Login
		{
			get { return this._Login; }
			set	{ this._Login = value; }
		}

		[MaxLength(50)]
		public string Password
		{
			get { return this._Password; }
			set	{ this._Password = value; }
		}
		
		/// <summary>
		/// The pattern accepts one to five digits: "8080" passes, while "80a" and "123456" fail,
		/// and "99999" also matches.
		/// </summary>
		[ValidationInfo(ValadationType.RegEx, @"^\d{1,5}$")]
		[AllowNull(false)]
		[MaxLength(5)]
		public string Port
		{
			get { return this._Port; }
			set	{ this._Port = value; }
		}

		[AllowNull(false)]
		[MaxLength(255)]
		public string Server
		{
			get { return this._Server; }
			set	{ this._Server = value; }
		}
		#endregion

		#region ToString override
		public override string ToString()
		{
			StringBuilder		lResult;

			lResult = new StringBuilder();
			lResult.Append("Authentication: ");	lResult.Append(this.Authentication.ToString());
			lResult.Append("; ByPassOnLocal: ");	lResult.Append(this.ByPassOnLocal.ToString());
			lResult.Append("; Kind: ");	lResult.Append(this.Kind.ToString());
			// A null Login, Port or Server appends nothing, so the label is followed by an empty
			// value.
			lResult.Append("; Login: ");	lResult.Append(this.Login);
			// Writes **** when a password is set and nothing when it is null or empty, so the
			// returned text never contains the password.
			lResult.Append("; Password: ");	lResult.Append(string.IsNullOrEmpty(this.Password) ? "" : "****");
			lResult.Append("; Port: ");	lResult.Append(this.Port);
			lResult.Append("; Server: ");	lResult.Append(this.Server);

			return lResult.ToString();
		}
		#endregion
	}
	#endregion
}
