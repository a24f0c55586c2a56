namespace OlapFramework.Olap.MDX
{
	/// <summary>
	/// Change a set MDX is built for.
	/// </summary>
	public enum SetMDXType
	{
		stNone,
		stCollapse,
		stHideItem,
		stHideSiblings,
		stShowSiblings,
		stShowAllChildren,
	}
}
