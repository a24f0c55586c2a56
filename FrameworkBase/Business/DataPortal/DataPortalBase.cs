namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// A configured business data portal: runs batches of requests in one transaction and answers non-database requests.
	/// </summary>
	public abstract class DataPortalBase
	{
		#region Variables
		private readonly DataPortalDescription _Description;
		private DataPortalTicket _Ticket;
		#endregion

		protected DataPortalBase(DataPortalDescription aDescription)
		{
			_Description = aDescription;
		}

		#region Methods
		/// <summary>
		/// Runs aParameters in order in one transaction and returns one result per request; on failure nothing is committed.
		/// </summary>
		public abstract DataPortalResult[] Execute(DataPortalParameter[] aParameters);

		/// <summary>
		/// Answers a DataPortalAction or LogonPortalAction (see those enums for the parameters and results).
		/// </summary>
		public abstract object NonDbQueryExecute(object aAction, object aParameters);
		#endregion

		#region Properties
		public DataPortalDescription Description { get { return _Description; } }

		/// <summary>
		/// Ticket sent with remote requests; the server returns it renewed (or issued, at logon).
		/// </summary>
		public DataPortalTicket Ticket { get { return _Ticket; } set { _Ticket = value; } }
		#endregion
	}
}
