/*
 * Holds the logon data (login, password, server, language and authentication kind) and sends logon
 * actions to the data portal. UserLogin, UserLogout and UserVerify pass a UserAppInfo built lazily
 * from UserInfo, so UserInfo must be set before they run. ValidationCheck rewrites Server into an
 * absolute http or https address. UserNameCheck checks the current Windows identity instead of the
 * stored login.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Authentication;
using System.Threading;

using LorsaZo.Log;
using LorsaZo.Utils;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using LorsaZo.Windows.Forms;
using FrameworkBase.Business;
using System.Security.Principal;
using FrameworkBase;
using FrameworkBase.Business.Attributes;

using System.Runtime.CompilerServices;
#endregion

namespace LorsaZo.Business
	{
	/// <summary>
	/// Base class for logon to the application
	/// </summary>
	[Serializable]
	[DataPortal("Logon")]
	[DBTable("", "")]
	public
		abstract
		class
		LoginBaseClass:
			BATNonEditableBOBase
		{
		/// <summary>
		/// This resource key is looked up in this assembly when Server cannot be turned into a URI.
		/// </summary>
		private const
			string
				LoginBaseClass_Error_WrongServer = "LoginBaseClass_Error_WrongServer";

		private const string STR_HTTP_PREFIX = "http://{0}";

		private AuthenticationKind _AuthenticationKind;
		private int _LanguageID;
		private string _Login;
		private string _Password;
		private ProxyClass _Proxy;
		private string _Server;
		private UserAppInfo _UserAppInfo;
		private UserInfoClass _UserInfo;
		private bool _UseWindowsAuthentication;

		public
		LoginBaseClass()
			: base(-1)
			{
			// The language starts as the current thread's UI culture.
			LanguageID = Thread.CurrentThread.CurrentUICulture.LCID;
			}


		public abstract
			FrameworkBase.Utils.ApplicationUserInfo
			ApplicationUserInfoGet();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool UserLogin()
			{
			// Without UserInfo, the method returns false and the portal is never called.
			if(_UserInfo != null)
				{
				return (bool)NonDbQueryExecute(LogonPortalAction.lpaUserLogon,
																			 UserAppInfo
																			 );
				}

			return false;
			}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UserLogout()
			{
			// There is no UserInfo check here: the UserAppInfo getter reads _UserInfo.UserID, so
			// UserInfo must already be set.
			NonDbQueryExecute(LogonPortalAction.lpaUserLogout, UserAppInfo);
			}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool UserVerify()
			{
			return (bool)NonDbQueryExecute(LogonPortalAction.lpaUserVerify,
																		 UserAppInfo
																		 );
			}

		protected override bool ValidationCheck()
			{
			var	success = base.ValidationCheck();

			Uri uri;
			if(	(!Uri.TryCreate(
							_Server,
							UriKind.Absolute,
							out uri)
					||
					!(string.Equals(
												uri.Scheme,
												Uri.UriSchemeHttp,
												StringComparison.InvariantCultureIgnoreCase
												)
						||
						string.Equals(
											uri.Scheme,
											Uri.UriSchemeHttps,
											StringComparison.InvariantCultureIgnoreCase
											)
						)) &&
					!Uri.TryCreate(
								string.Format(
											STR_HTTP_PREFIX,
											_Server
											),
								UriKind.Absolute,
								out uri)
					)
				{
				ErrorMessageAdd(
						nameof(Server),
							ResourceUtils.StringGet(
											LoginBaseClass_Error_WrongServer,
											typeof(LoginBaseClass).Assembly
											)
							);

				return false;
				}

			_Server = uri.ToString();

			return success;
			}

		/// <summary>
		/// Published method to check database existance 
		/// </summary>
		/// <returns>
		/// True - if there is at least one user
		/// False - otherwise
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public
		abstract
		bool
		UsersCountCheck();

		public
		bool
		UserNameCheck()
			{
			// The identity name is expected as "domain\login". After lower-casing and splitting,
			// the portal gets login, domain and the account SID in that order.
			var	userName = MideLia.UserIdentity.Name.ToLower();
			var	success = false;

			var	credentials = userName.Split(new char[]{'\\',});

			try
				{
				// A name without a backslash makes credentials[1] throw inside this try, and the
				// catch rethrows it.
				success = (bool)NonDbQueryExecute(
									LogonPortalAction.lpaUserNameCheck,
									new string[]{credentials[1], credentials[0],
														((WindowsIdentity)MideLia.UserIdentity).User.Value}
												);
				}
			catch(Exception e)
				{
				// Only an Active Directory exception wrapping an AuthenticationException turns
				// into false. Every other exception is rethrown with its stack intact.
				var	e1 = ExceptionUtils.InnerFindFirst(
															e,
															FrameworkBaseDefs.TYPE_ExceptionActiveDirectory
															)
																as
															ExceptionActiveDirectory;
															
				if(e1 != null && e1.InnerException is AuthenticationException)
					{
					return false;
					}
				else
					{
					throw;
					}
				}
			return success;
			}

		/// <summary>
		/// Authentication method
		/// </summary>
		[AllowNull(false)]
		public
		AuthenticationKind
		AuthenticationKind
			{
			get{return _AuthenticationKind;}
			set
				{ 
				// Setting the kind also overwrites UseWindowsAuthentication. Set
				// UseWindowsAuthentication after this if it must differ.
				var	aAuthenticationKind = value; 
				_AuthenticationKind = aAuthenticationKind; 
				_UseWindowsAuthentication = (aAuthenticationKind == LorsaZo.AuthenticationKind.akWindowsAuthentification);
				}
			}


		/// <summary>
		/// Access to internals for descendants
		/// </summary>
		protected
		internal
		abstract
		string
		LoginCheckSP
			{
			get;
			}

		/// <summary>
		/// Selected display language
		/// </summary>
		[AllowNull(false)]
		public
		int
		LanguageID
			{
			get{return _LanguageID;}
			set{_LanguageID=value;}
			}

		/// <summary>
		/// Login field
		/// </summary>
		[MaxLength(50)]
		[AllowNull(false)]

		public
		string
		Login
			{
			get{return _Login;}
			set{_Login=value;}
			}

		/// <summary>
		/// Password in clear
		/// </summary>
		[MaxLength(50)]
		[AllowNull(false)]
		public
		string
		Password
			{
			get{return _Password;}
			set{_Password = value;}
			}

		/// <summary>
		/// Password, stored in DB, in encoded form.
		/// </summary>
		[AllowNull(false)]
		[MaxLength(100)]
		public
		string
		PasswordEncoded
			{
			// Each read encodes the current Password again, and a write decodes it. A null or
			// empty value gives an empty password.
			get{return PasswordUtils.Encode(Password);}
			set
				{
				try
					{
					var s = value;

					Password = string.IsNullOrEmpty(s) ? string.Empty : PasswordUtils.Decode(value);
					}
				catch(ArgumentException e)
					{
					// A value that cannot be decoded clears the password and is logged with Login.
					// Set Login first so that the log names the user.
					Password = string.Empty;

					AlviRen.Instance.Write(
																	new LogRecord[]{
																	new LogRecord(
																							"Password fetch",
																							LogLevel.Error,
																							string.Format(
																														"Password for user='{0}' in database is corrupted!",
																														Login
																														),
																							e
																							)}
																 );
					}
				}
			}

		/// <summary>
		/// Proxy setting
		/// </summary>
		public
		ProxyClass
		Proxy
			{
			get
				{
				// The proxy is created on first read, and that creation is traced with the
				// caller's stack.
				if(_Proxy == null)
					{
					_Proxy = new ProxyClass();
					Tracer.Write(
												TraceLevel.Info, "LoginBaseClass.Proxy.getter: _Proxy = new ProxyClass();", "Stack Trace:\n" + new System.Diagnostics.StackTrace().ToString());
					}
				return _Proxy;
				}
			set{_Proxy = value;}
			}


		/// <summary>
		/// Server address
		/// </summary>
		[MaxLength(255)]
		[AllowNull(false)]
		public
		string
		Server
			{
			get{return _Server;}
			// Surrounding whitespace is trimmed, and null stays null.
			set{_Server = value == null ? null : value.Trim();}
			}

		/// <summary>
		/// Gets a UserInfo object with the Login defined in the
		/// application
		/// </summary>
		public
		UserInfoClass
		UserInfo
			{
			get{return _UserInfo;}
			set
				{
				_UserInfo	= value;
				// Dropping the cached UserAppInfo makes the next portal call build one for the new
				// user.
				_UserAppInfo= null;
				}
			}

		/// <summary>
		/// Indicates whether thread is authenticated as part of a domain user
		/// </summary>
		public
		bool
		UseWindowsAuthentication
			{
			get{return _UseWindowsAuthentication;}
			set{_UseWindowsAuthentication = value;}
			}

		UserAppInfo	UserAppInfo
			{
			get
				{
				// Built once from UserID and the current ticks. Login, verify and logout then
				// share that value until UserInfo is replaced.
				return _UserAppInfo ??
								(_UserAppInfo =
									new UserAppInfo(
													_UserInfo.UserID,
													DateTime.Now.Ticks
													));
				}
			}
		}
	}
