using System;
using FrameworkBase.Data;

namespace OlapFramework.Olap
{
	[Serializable]
	public class ASServerInfo : XmlSerializableBase
	{
		private const string ADDR_HTTP = @"http://";
		private const string ADDR_HTTPS = @"https://";

		public ASServerInfo()
		{
		}

		public ASServerInfo(String aServer, ASServerVersion aServerVersion)
		{
			_Server = aServer;
			_ServerVersion = aServerVersion;
		}

		public ASServerInfo(String aServer, ASServerVersion aServerVersion, Boolean aUseSSPI)
			: this(aServer, aServerVersion)
		{
			_UseSSPI = aUseSSPI;
		}

		public ASServerInfo(String aServer, ASServerVersion aServerVersion, String aLogin, String aPassword)
			: this(aServer, aServerVersion)
		{
			_Login = aLogin;
			_Password = aPassword;
		}

		/// <summary>
		/// Checks the address prefix case-insensitively with the invariant culture and returns
		/// false for a null address.
		/// </summary>
		private static Boolean mIsHTTP(String aServer)
		{
			if (aServer == null)
			{
				return false;
			}

			if (String.Compare(aServer, 0, ADDR_HTTP, 0, ADDR_HTTP.Length, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				return true;
			}
			
			return String.Compare(aServer, 0, ADDR_HTTPS, 0, ADDR_HTTPS.Length, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
		}

		public override string ToString()
		{
			// Includes only the server and version; the login and password are left out.
			return "Server=" + _Server + ", ServerVersion=" + _ServerVersion;
		}

		private string _Login;
		private string _Password;
		private string _Server;
		private ASServerVersion _ServerVersion;
		private Boolean _UseSSPI;

		public string Login
		{
			get
			{
				return _Login;
			}
			set
			{
				_Login = value;
			}
		}

		public Boolean IsHttpConnection
		{
			get
			{
				return mIsHTTP(_Server);
			}
		}

		public string Password
		{
			get
			{
				return _Password;
			}
			set
			{
				_Password = value;
			}
		}

		public string Server
		{
			get
			{
				return _Server;
			}
		}

		public ASServerVersion ServerVersion
		{
			get
			{
				return _ServerVersion;
			}
		}

		public Boolean UseSSPI
		{
			get
			{
				if (_UseSSPI)
				{
					return !mIsHTTP(_Server);
				}
				
				return false;
			}
			set
			{
				_UseSSPI = value;
			}
		}
	}
}
