namespace FrameworkBase.Utils
{
	/// <summary>
	/// Gives a custom (product-specific) string its final text, e.g. replacing product names in it.
	/// </summary>
	public delegate string EventCustomStringFormat(string aText);
}
