namespace FrameworkBase
{
	/// <summary>
	/// Raised by remote proxies when the server reports an expired authentication; returns true when the user logged in again.
	/// </summary>
	public delegate bool EventHandlerAuthenticateRequest();
}
