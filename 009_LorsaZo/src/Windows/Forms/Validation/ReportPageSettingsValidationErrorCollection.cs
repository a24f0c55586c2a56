using System.Collections.Generic;
using LorsaZo.Controls;

namespace LorsaZo.Windows.Forms.Validation
{
	/// <summary>
	/// Validation entries to report to the user; the messages of several validations add up with +.
	/// </summary>
	internal class ReportPageSettingsValidationErrorCollection : ReportPageSettingsValidationResultCollection
	{
		#region Constructors
		public ReportPageSettingsValidationErrorCollection()
		{
		}

		public ReportPageSettingsValidationErrorCollection(IEnumerable<myValidationEntry> aEntries)
			: base(aEntries)
		{
		}
		#endregion

		#region Operators
		/// <summary>The entries of both (either may be null); null when both are null.</summary>
		public static ReportPageSettingsValidationErrorCollection operator +(ReportPageSettingsValidationErrorCollection aFirst, ReportPageSettingsValidationErrorCollection aSecond)
		{
			if (aFirst == null || aSecond == null)
				return aFirst ?? aSecond;
			ReportPageSettingsValidationErrorCollection lResult = new ReportPageSettingsValidationErrorCollection(aFirst);
			lResult.AddRange(aSecond);
			return lResult;
		}
		#endregion
	}
}
