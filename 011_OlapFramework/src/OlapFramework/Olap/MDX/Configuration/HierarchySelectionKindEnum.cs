namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// How the members of a hierarchy are selected.
	/// </summary>
	public enum HierarchySelectionKindEnum
	{
		skTree,
		skTreeBranch,
		skKeyRange,
		skMDX,
		skTop,
		skAll,
		skGrid,
	}
}
