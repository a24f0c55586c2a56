using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Thrown by a virtual member that a derived class has to override.
	/// </summary>
	[Serializable]
	public class ExceptionMustBeOverriden : ExceptionFramework
	{
		public ExceptionMustBeOverriden() : base("This member must be overridden in a derived class.", ExceptionKind.Coding) { }
	}
}
