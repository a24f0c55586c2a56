namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Category of an <see cref="ExceptionFramework"/>: tells the user's mistakes (User, Warning) from
	/// coding and environment failures.
	/// </summary>
	public enum ExceptionKind
	{
		Unknown,
		Error,
		Warning,
		User,
		Critical,
		Severe,
		Fatal,
		Internal,
		Framework,
		Configuration,
		Coding,
		NotSupported,
		UnsupportedOperation,
		BadMethodCalling,
		InvalidArgument,
		ArgumentNull,
		IndexOutOfRange
	}
}
