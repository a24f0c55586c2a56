namespace OlapFramework.Olap.Metadata.OlapInterfaces
{
	/// <summary>
	/// Part of a query result tuple, addressed by its unique name.
	/// </summary>
	public interface IOlapQueryResultItemTuplePart
	{
		string UniqueName { get; }
	}
}
