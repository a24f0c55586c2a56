/*
 * Data portal that sends work through an OlapDataPortalExecutorRemoteProxy, built from the
 * description's URL and timeout. That proxy is the Executor, and URLSet and the authentication
 * event act on it directly.
 */
using System;

using FrameworkBase;

using OlapFramework.Olap.Attributes;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// OlapDataPortalRemote. Not serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	public class OlapDataPortalRemote : OlapDataPortalBase
	{
		#region Manual

		#region variables

		OlapDataPortalExecutorRemoteProxy _OlapDataPortalExecutorRemote;

		#endregion // variables

		#region Construction

		public OlapDataPortalRemote(OlapDataPortalDescription aDataPortalDescription) : base(aDataPortalDescription)
		{
			_OlapDataPortalExecutorRemote = new OlapDataPortalExecutorRemoteProxy(
				aDataPortalDescription.URL, 
				aDataPortalDescription.Timeout);
		}

		#endregion // Construction

		#region GetSet.read
		protected internal override IOlapDataPortalExecutor Executor {get {return _OlapDataPortalExecutorRemote;}}
		#endregion // GetSet read: Executor


		#endregion // Manual

		public void URLSet(string aURL, string aServerUrl)
		{
			if (!aURL.EndsWith("/")) aURL = aURL + "/";
			this._OlapDataPortalExecutorRemote.Url = aURL + this._OlapDataPortalExecutorRemote.Url.Substring(this._OlapDataPortalExecutorRemote.Url.LastIndexOf('/') + 1);
			this._OlapDataPortalExecutorRemote.ServerUrl = aServerUrl;
		}

		/// <summary>
		/// Handlers are attached to the proxy itself, not stored on this object.
		/// </summary>
		public event EventHandlerAuthenticateRequest EventAuthenticateRequest {add {_OlapDataPortalExecutorRemote.EventAuthenticateRequest += value;} remove {_OlapDataPortalExecutorRemote.EventAuthenticateRequest -= value;}}
	}
}
