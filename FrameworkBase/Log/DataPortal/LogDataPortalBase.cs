using FrameworkBase.Business.DataPortal;

namespace FrameworkBase.Log.DataPortal
{
	/// <summary>
	/// A configured log portal (a local one when its description is local).
	/// </summary>
	public class LogDataPortalBase
	{
		#region Variables
		private readonly DataPortalDescription _Description;
		private DataPortalTicket _Ticket;
		#endregion

		public LogDataPortalBase(DataPortalDescription aDescription)
		{
			_Description = aDescription;
		}

		#region Properties
		public DataPortalDescription Description { get { return _Description; } }

		/// <summary>
		/// Ticket sent with remote requests.
		/// </summary>
		public DataPortalTicket Ticket { get { return _Ticket; } set { _Ticket = value; } }
		#endregion
	}
}
