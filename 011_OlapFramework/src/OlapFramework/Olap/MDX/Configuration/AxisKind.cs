namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// Axis a hierarchy is placed on.
	/// </summary>
	public enum AxisKind
	{
		akColumns,
		akRows,
		akSlice,
	}
}
