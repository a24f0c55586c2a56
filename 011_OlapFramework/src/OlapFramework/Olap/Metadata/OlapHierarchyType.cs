namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Kind of a hierarchy as the metadata lists it.
	/// </summary>
	public enum OlapHierarchyType
	{
		ohtRegularHierarchy,
		ohtParentChildHierarchy,
		ohtAttribute,
		ohtKeyAttribute,
	}
}
