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
	}
}
