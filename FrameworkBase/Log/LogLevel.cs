namespace FrameworkBase.Log
{
	/// <summary>
	/// Importance of a <see cref="LogRecord"/>, from plain information up to errors that stop the
	/// application.
	/// </summary>
	public enum LogLevel
	{
		Info,
		Message,
		Low,
		Medium,
		Warning,
		High,
		Error,
		Failure,
		Fatal,
		Stop
	}
}
