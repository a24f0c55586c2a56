using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Rethrows on the calling thread an exception raised by a worker thread; the original is the inner exception.
	/// </summary>
	[Serializable]
	public class ExceptionInAnotherThread : ExceptionFramework
	{
		public ExceptionInAnotherThread(Exception aInnerException)
			: base(aInnerException == null ? "Exception in another thread." : aInnerException.Message, aInnerException) { }
	}
}
