namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// Order direction written into the MDX Order() call without its prefix (asomBDESC gives BDESC).
	/// </summary>
	public enum AxisSortOrderMethodEnum
	{
		asomASC,
		asomDESC,
		asomBASC,
		asomBDESC,
	}
}
