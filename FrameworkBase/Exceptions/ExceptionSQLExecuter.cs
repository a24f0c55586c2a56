using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// A SQL command failed; the inner exception is the SqlException.
	/// </summary>
	[Serializable]
	public class ExceptionSQLExecuter : ExceptionFramework
	{
		public ExceptionSQLExecuter(string aMessage, Exception aInnerException) : base(aMessage, aInnerException) { }
	}
}
