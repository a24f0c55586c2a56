using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// A lock could not be taken in time.
	/// </summary>
	[Serializable]
	public class ExceptionLockHelper : ExceptionFramework
	{
		public ExceptionLockHelper(string aMessage) : base(aMessage) { }
	}
}
