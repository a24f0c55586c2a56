namespace OlapFramework.Business.CalculatedMembers
{
	/// <summary>
	/// Quick calculation a calculated member was built with; qctNone for ordinary ones.
	/// </summary>
	public enum QuickCalculationType
	{
		qctNone,
		PrevPeriod,
		Growth,
		PercentageChange,
	}
}
