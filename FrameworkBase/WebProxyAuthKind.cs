namespace FrameworkBase
{
	/// <summary>How web requests authenticate at the proxy.</summary>
	public enum WebProxyAuthKind
	{
		None,
		WithoutAuthentication,
		Current,
		Defined,
		Basic,
		BasePasswordAuth,
		NTLM
	}
}
