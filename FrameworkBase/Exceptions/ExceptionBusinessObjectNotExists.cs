using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// The business object asked for does not exist (any more) in the data store.
	/// </summary>
	[Serializable]
	public class ExceptionBusinessObjectNotExists : ExceptionFramework
	{
		public ExceptionBusinessObjectNotExists(string aMessage) : base(aMessage, ExceptionKind.User) { }
	}
}
