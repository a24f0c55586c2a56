namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// Turns a URL template sent by the server (e.g. with %WEB_DIR%) into an absolute URL.
	/// </summary>
	public delegate string UrlBuilder(string aTemplateUrl);
}
