using FrameworkBase.Business.DataPortal;

namespace FrameworkBase.Log.DataPortal
{
	/// <summary>
	/// A log portal served by a web service at the description's URL.
	/// </summary>
	public class LogDataPortalRemote : LogDataPortalBase
	{
		#region Variables
		private string _URL;
		#endregion

		public LogDataPortalRemote(DataPortalDescription aDescription) : base(aDescription)
		{
			_URL = aDescription.URL;
		}

		/// <summary>
		/// Raised when the server refused the ticket; a handler returns true when the user logged in again.
		/// </summary>
		public event EventHandlerAuthenticateRequest EventAuthenticateRequest;

		#region Methods
		/// <summary>
		/// Moves the service to the folder aURL, keeping the service's file name.
		/// </summary>
		public void URLSet(string aURL)
		{
			if (!aURL.EndsWith("/")) aURL = aURL + "/";
			_URL = aURL + _URL.Substring(_URL.LastIndexOf('/') + 1);
		}

		#endregion

		#region Properties
		public string URL { get { return _URL; } }
		#endregion
	}
}
