namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// Kind of a hierarchy in a page configuration.
	/// </summary>
	public enum HierarchyKindEnum
	{
		hkRegular,
		hkMeasures,
		hkMetadata,
		hkMember,
	}
}
