using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// The product activation is missing or does not allow the operation.
	/// </summary>
	[Serializable]
	public class ExceptionActivation : ExceptionFramework
	{
		public ExceptionActivation(string aMessage) : base(aMessage, ExceptionKind.User) { }
	}
}
