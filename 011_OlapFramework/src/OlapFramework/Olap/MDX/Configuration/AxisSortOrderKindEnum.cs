namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// How an axis is sorted.
	/// </summary>
	public enum AxisSortOrderKindEnum
	{
		asokVisual,
		asokMDX,
	}
}
