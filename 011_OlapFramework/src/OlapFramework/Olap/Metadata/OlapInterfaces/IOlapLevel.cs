namespace OlapFramework.Olap.Metadata.OlapInterfaces
{
	/// <summary>
	/// Metadata object that knows the unique name of its level.
	/// </summary>
	public interface IOlapLevel : IOlapHierarchy
	{
		string Level { get; }
	}
}
