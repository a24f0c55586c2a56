using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// An Active Directory lookup failed; the inner exception is the directory error.
	/// </summary>
	[Serializable]
	public class ExceptionActiveDirectory : ExceptionFramework
	{
		public ExceptionActiveDirectory(string aMessage, Exception aInnerException) : base(aMessage, aInnerException) { }
	}
}
