namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// HIERARCHY_ORIGIN of MDSCHEMA_HIERARCHIES (an unsigned short).
	/// </summary>
	public enum HierarchyOrigin : ushort
	{
		hoUserDefined = 1,
		hoUnknownHierarchyOrigin = 2,
		hoParentChild = 3,
		hoAttribute = 6,
	}
}
