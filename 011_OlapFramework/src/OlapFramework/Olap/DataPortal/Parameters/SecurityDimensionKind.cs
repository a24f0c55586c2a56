namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Which dimensions the security editor lists.
	/// </summary>
	public enum SecurityDimensionKind
	{
		sdkAny,
		sdkShared,
		sdkPrivate,
	}
}
