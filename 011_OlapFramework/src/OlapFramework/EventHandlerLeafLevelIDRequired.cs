namespace OlapFramework
{
	/// <summary>
	/// Asks for the unique name of the lowest level of a hierarchy.
	/// </summary>
	public delegate string EventHandlerLeafLevelIDRequired(object aSender, string aHierarchy);
}
