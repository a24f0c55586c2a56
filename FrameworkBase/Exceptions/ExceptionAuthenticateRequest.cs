using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Thrown by a data portal when the ticket of a request does not authenticate its caller.
	/// </summary>
	[Serializable]
	public class ExceptionAuthenticateRequest : ExceptionFramework
	{
		public ExceptionAuthenticateRequest() : base("The request could not be authenticated: the ticket is missing, invalid or expired.", ExceptionKind.User) { }
	}
}
