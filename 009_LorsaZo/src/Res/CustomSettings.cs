/*
 * Static read-only accessors over the StringsCustom resource table. Each get looks its entry up
 * again with the invariant culture and parses it: flags with bool.Parse, trial-end dates with
 * DateTime.Parse and invariant formatting.
 */
using System;
using System.Globalization;
using System.Resources;

namespace LorsaZo.Res
{
	/// <summary>
	/// The product edition's settings (table LorsaZo.StringsCustom): which page kinds and charts it offers and
	/// when their trial periods end.
	/// </summary>
	public static class CustomSettings
	{
		#region Variables
		private static readonly ResourceManager _ResourceManager = new ResourceManager("LorsaZo.StringsCustom", typeof(CustomSettings).Assembly);
		#endregion

		#region Methods
		private static string StringGet(string aName)
		{
			// Asking for the invariant culture keeps these values the same whatever the UI
			// language is.
			return _ResourceManager.GetString(aName, CultureInfo.InvariantCulture);
		}
		#endregion

		#region Properties
		public static bool ChartingEnabled
		{
			// bool.Parse accepts only True or False, ignoring case and surrounding whitespace. A
			// missing entry (null) throws ArgumentNullException and any other text throws
			// FormatException.
			get { return bool.Parse(StringGet("ChartingEnabled")); }
		}

		public static DateTime ChartingTrialPeriodEnd
		{
			get { return DateTime.Parse(StringGet("ChartingTrialPeriodEnd"), CultureInfo.InvariantCulture); }
		}

		public static bool ScatterEnabled
		{
			get { return bool.Parse(StringGet("ScatterEnabled")); }
		}

		public static bool TreeMapEnabled
		{
			get { return bool.Parse(StringGet("TreeMapEnabled")); }
		}

		public static DateTime TreeMapTrialPeriodEnd
		{
			get { return DateTime.Parse(StringGet("TreeMapTrialPeriodEnd"), CultureInfo.InvariantCulture); }
		}
		#endregion
	}
}
