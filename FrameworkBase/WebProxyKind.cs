namespace FrameworkBase
{
	/// <summary>Where the proxy of web requests comes from.</summary>
	public enum WebProxyKind
	{
		NoProxy,
		System,
		InternetExplorer,
		Custom,
		Other
	}
}
