using System;
using System.Globalization;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Weeks and quarters of dates. A "total quarter" numbers quarters continuously
	/// (year * 4 + quarter - 1), so that quarters can be added and subtracted.
	/// </summary>
	public static class DateTimeUtils
	{
		/// <summary>Week of the year, weeks starting on Monday, week 1 holding the first Thursday (ISO 8601 style).</summary>
		public static int WeekOfYearFromDateGet(DateTime aDate)
		{
			return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(aDate, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
		}

		/// <summary>Quarter of the year, 1 to 4.</summary>
		public static int QuarterGet(DateTime aDate)
		{
			return (aDate.Month - 1) / 3 + 1;
		}

		public static int TotalQuarterGet(DateTime aDate)
		{
			return aDate.Year * 4 + QuarterGet(aDate) - 1;
		}

		/// <summary>The first day of a total quarter.</summary>
		public static DateTime DateFromQuarter(int aTotalQuarter)
		{
			return new DateTime(aTotalQuarter / 4, aTotalQuarter % 4 * 3 + 1, 1);
		}

		/// <summary>The key of a total quarter: four-digit year followed by the quarter, e.g. "20243".</summary>
		public static string YQStringFromQuarter(int aTotalQuarter)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:D4}{1}", aTotalQuarter / 4, aTotalQuarter % 4 + 1);
		}
	}
}
