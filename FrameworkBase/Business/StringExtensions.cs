using System.Globalization;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Shorthand string helpers.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>string.Format of this format with the arguments, in the invariant culture.</summary>
		public static string Fmt(this string aFormat, params object[] aArgs)
		{
			return string.Format(CultureInfo.InvariantCulture, aFormat, aArgs);
		}
	}
}
