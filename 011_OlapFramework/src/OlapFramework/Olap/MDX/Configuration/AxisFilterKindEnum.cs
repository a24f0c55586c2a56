namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// How an axis is filtered.
	/// </summary>
	public enum AxisFilterKindEnum
	{
		afkVisual,
		afkMDX,
	}
}
