namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// Whether the filtered members are shown or hidden.
	/// </summary>
	public enum AxisFilterMethodEnum
	{
		afmShow,
		afmHide,
	}
}
