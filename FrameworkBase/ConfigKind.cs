namespace FrameworkBase
{
	/// <summary>Which configuration an <see cref="FrameworkBase.Exceptions.ExceptionConfig"/> is about.</summary>
	public enum ConfigKind
	{
		Client,
		Service,
		SharedUserFile
	}
}
