namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// Relative date ranges of a key range selection.
	/// </summary>
	public enum SelectionKeyRangeKindEnum
	{
		/// <summary>
		/// Relative kinds carry bit 0x10000 (counts of periods back from today); the low word is the date level.
		/// </summary>
		krkDaysAgo = 0x10000,
		krkDaysPeriod = 0,
		krkWeeksAgo = 0x10003,
		krkQuartersAgo = 0x10004,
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
