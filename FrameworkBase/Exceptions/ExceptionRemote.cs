using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Carries an exception across a remoting or web-service call as a result value instead of
	/// throwing it, so the caller decides what to do with it.
	/// </summary>
	[Serializable]
	public class ExceptionRemote
	{
		private readonly Exception _Exception;

		public ExceptionRemote(Exception aException)
		{
			_Exception = aException;
		}

		public Exception Exception { get { return _Exception; } }
	}
}
