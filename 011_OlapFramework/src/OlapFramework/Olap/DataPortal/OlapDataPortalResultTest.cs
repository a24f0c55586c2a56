/*
 * Serializable outcome of a test call: a success flag, the exception raised if any, the fetched
 * children, and server properties that can be attached after construction.
 */
using System;
using FrameworkBase.Data;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// OlapDataPortalResultTest. Serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	[Serializable]
	public class OlapDataPortalResultTest : XmlSerializableBase
	{
		#region Manual

		#region variables

		private Exception _Exception;

		private object[] _FetchedChildren;

		private ServerProperties _ServerProperties;

		private bool _Success;

		#endregion // variables

		#region Construction

		/// <summary>
		/// Leaves every field at its default: not successful, with a null exception, children and
		/// properties.
		/// </summary>
		public OlapDataPortalResultTest()
		{
		} // OlapDataPortalResultTest.OlapDataPortalResultTest

		/// <summary>
		/// Shorter form for callers with no server properties, which stay null until set.
		/// </summary>
		public OlapDataPortalResultTest(bool aSuccess, Exception aException, object[] aFetchedChildren) : this(aSuccess, aException, aFetchedChildren, null)
		{
		} // OlapDataPortalResultTest.OlapDataPortalResultTest

		public OlapDataPortalResultTest(bool aSuccess, Exception aException, object[] aFetchedChildren, ServerProperties aServerProperties)
		{
			this._Success = aSuccess;
			this._Exception = aException;
			this._FetchedChildren = aFetchedChildren;
			this._ServerProperties = aServerProperties;
		} // OlapDataPortalResultTest.OlapDataPortalResultTest



		#endregion // Construction

		#region GetSet.read
		public object[] FetchedChildren {get {return _FetchedChildren;}}
		public Exception Exception {get {return _Exception;}}
		/// <summary>
		/// Settable, so properties can be added to a result built with the shorter constructor.
		/// </summary>
		public ServerProperties ServerProperties {get {return _ServerProperties;} set {_ServerProperties = value;}}

		public bool Success {get {return _Success;}}
		#endregion // GetSet read: ServerProperties, Success


		#endregion // Manual
	}
}
