namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Kind of a named set; calculated sets are marked by where they are kept.
	/// </summary>
	public enum OlapSetType
	{
		ostSet,
		ostCalculatedSetAdminCube,
		ostCalculatedSetAdminReport,
		ostCalculatedSetUserReport,
	}
}
