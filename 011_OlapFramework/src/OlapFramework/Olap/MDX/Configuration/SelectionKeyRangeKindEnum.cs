namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// Relative date ranges of a key range selection.
	/// </summary>
	public enum SelectionKeyRangeKindEnum
	{
		krkDaysAgo,
		krkDaysPeriod,
		krkWeeksAgo,
		krkQuartersAgo,
		/// <summary>
		/// Date level codes of the range editor (low word); they index its per-unit resource lists.
		/// </summary>
		Day = 0,
		Month = 1,
		Year = 2,
		Week = 3,
		Quarter = 4,
	}
}
