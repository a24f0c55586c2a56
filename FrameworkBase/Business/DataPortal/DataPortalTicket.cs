using System;
using System.Security.Cryptography;
using System.Text;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// Authentication ticket a data-portal server issues at logon and checks on every request: the user, the time of
	/// issue and of last use, signed with the portal's ticket key (HMAC-SHA256).
	/// </summary>
	[Serializable]
	public class DataPortalTicket
	{
		#region Variables
		private string _UserName;
		private DateTime _Issued;
		private DateTime _LastUsed;
		private string _Signature;
		#endregion

		#region Construction
		/// <summary>
		/// For XML serialization of web-service calls.
		/// </summary>
		public DataPortalTicket() { }

		public DataPortalTicket(string aUserName, string aTicketKey)
		{
			_UserName = aUserName;
			_Issued = DateTime.UtcNow;
			Renew(aTicketKey);
		}
		#endregion

		#region Methods
		private string SignatureGet(string aTicketKey)
		{
			using (HMACSHA256 tHmac = new HMACSHA256(Encoding.UTF8.GetBytes(aTicketKey ?? string.Empty)))
			{
				string tData = _UserName + "|" + _Issued.Ticks + "|" + _LastUsed.Ticks;
				return Convert.ToBase64String(tHmac.ComputeHash(Encoding.UTF8.GetBytes(tData)));
			}
		}

		/// <summary>
		/// Marks the ticket as used now and signs it again.
		/// </summary>
		public void Renew(string aTicketKey)
		{
			_LastUsed = DateTime.UtcNow;
			_Signature = SignatureGet(aTicketKey);
		}

		/// <summary>
		/// True when the ticket was signed with aTicketKey and was last used no more than aTimeout seconds ago (0 = no limit).
		/// </summary>
		public bool ValidCheck(int aTimeout, string aTicketKey)
		{
			return ValidCheckWithoutTimeout(aTicketKey) && (aTimeout <= 0 || DateTime.UtcNow - _LastUsed <= TimeSpan.FromSeconds(aTimeout));
		}

		/// <summary>
		/// True when the ticket was signed with aTicketKey.
		/// </summary>
		public bool ValidCheckWithoutTimeout(string aTicketKey)
		{
			return _Signature != null && _Signature == SignatureGet(aTicketKey);
		}
		#endregion

		#region Properties
		public string UserName { get { return _UserName; } set { _UserName = value; } }
		public DateTime Issued { get { return _Issued; } set { _Issued = value; } }
		public DateTime LastUsed { get { return _LastUsed; } set { _LastUsed = value; } }
		public string Signature { get { return _Signature; } set { _Signature = value; } }
		#endregion
	}
}
