namespace OlapFramework
{
	/// <summary>
	/// Kind of a report page; stored by name in the "PageType" attribute of a page configuration.
	/// </summary>
	public enum PageType
	{
		Table,
		TreeMap,
		Scatter,
	}
}
