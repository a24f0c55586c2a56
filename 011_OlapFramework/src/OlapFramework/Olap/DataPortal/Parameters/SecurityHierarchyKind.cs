namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Which hierarchies the security editor lists.
	/// </summary>
	public enum SecurityHierarchyKind
	{
		shkAttributeAndHierarchy,
		shkCustom,
	}
}
