using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// An argument passed to a framework method is not valid.
	/// </summary>
	[Serializable]
	public class ExceptionFrameworkArgument : ExceptionFramework
	{
		public ExceptionFrameworkArgument(string aMessage) : base(aMessage, ExceptionKind.InvalidArgument) { }
	}
}
