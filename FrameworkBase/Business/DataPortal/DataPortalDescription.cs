using System;
using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// Configuration of one data portal (also used for job and log portals):
	/// &lt;dataPortal id="Default" isLocal="true" connectionString="..." /&gt; or
	/// &lt;dataPortal id="Default" isLocal="false" url="http://server/Services/DataPortal.asmx" timeout="100" /&gt;.
	/// </summary>
	public class DataPortalDescription : ConfigElementBase
	{
		#region Variables
		private const string P_id = "id";
		private const string P_isLocal = "isLocal";
		private const string P_connectionString = "connectionString";
		private const string P_ticketKey = "ticketKey";
		private const string P_ticketTimeout = "ticketTimeout";
		private const string P_ticketUse = "ticketUse";
		private const string P_timeout = "timeout";
		private const string P_url = "url";
		#endregion

		#region Properties
		[ConfigurationProperty(P_id, IsRequired = true)]
		public string ID { get { return (string)this[P_id]; } set { this[P_id] = value; } }

		/// <summary>
		/// True: the portal reaches the database itself; false: it calls the data-portal web service at URL.
		/// </summary>
		[ConfigurationProperty(P_isLocal, DefaultValue = true)]
		public bool IsLocal { get { return (bool)this[P_isLocal]; } set { this[P_isLocal] = value; } }

		/// <summary>
		/// SQL Server connection string of a local portal.
		/// </summary>
		[ConfigurationProperty(P_connectionString, DefaultValue = "")]
		public string ConnectionString { get { return (string)this[P_connectionString]; } set { this[P_connectionString] = value; } }

		/// <summary>
		/// Key that signs the tickets (server side).
		/// </summary>
		[ConfigurationProperty(P_ticketKey, DefaultValue = "")]
		public string TicketKey { get { return (string)this[P_ticketKey]; } set { this[P_ticketKey] = value; } }

		/// <summary>
		/// Seconds a ticket stays valid after its last use; 0 = no limit.
		/// </summary>
		[ConfigurationProperty(P_ticketTimeout, DefaultValue = 0)]
		[IntegerValidator(MinValue = 0)]
		public int TicketTimeout { get { return (int)this[P_ticketTimeout]; } set { this[P_ticketTimeout] = value; } }

		/// <summary>
		/// True: the server accepts requests only with a valid ticket (issued at logon).
		/// </summary>
		[ConfigurationProperty(P_ticketUse, DefaultValue = false)]
		public bool TicketUse { get { return (bool)this[P_ticketUse]; } set { this[P_ticketUse] = value; } }

		/// <summary>
		/// Command or web-request timeout in seconds.
		/// </summary>
		[ConfigurationProperty(P_timeout, DefaultValue = 100)]
		[IntegerValidator(MinValue = 0)]
		public int Timeout { get { return (int)this[P_timeout]; } set { this[P_timeout] = value; } }

		[ConfigurationProperty(P_url, DefaultValue = "")]
		public string URL { get { return (string)this[P_url]; } set { this[P_url] = value; } }
		#endregion
	}
}
