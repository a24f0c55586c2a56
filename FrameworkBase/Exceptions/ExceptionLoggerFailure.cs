using System;
using FrameworkBase.Log;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// A logger could not write its records.
	/// </summary>
	[Serializable]
	public class ExceptionLoggerFailure : ExceptionFramework
	{
		private readonly LogRecord[] _LogRecordsWhichFailed;

		public ExceptionLoggerFailure(Exception aInnerException, params LogRecord[] aLogRecordsWhichFailed)
			: base("Log records could not be written: " + aInnerException.Message, aInnerException)
		{
			_LogRecordsWhichFailed = aLogRecordsWhichFailed;
		}

		/// <summary>The records that were not written.</summary>
		public LogRecord[] LogRecordsWhichFailed { get { return _LogRecordsWhichFailed; } }
	}
}
