using FrameworkBase.Business.DataPortal;

namespace FrameworkBase.Business.JobManager
{
	/// <summary>
	/// A configured job portal (a local one when its description is local).
	/// </summary>
	public class JobPortalBase
	{
		#region Variables
		private readonly DataPortalDescription _Description;
		private DataPortalTicket _Ticket;
		#endregion

		public JobPortalBase(DataPortalDescription aDescription)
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
