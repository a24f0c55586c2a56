namespace OlapFramework.Olap.Metadata.OlapInterfaces
{
	/// <summary>
	/// Metadata object that knows the unique name of its hierarchy.
	/// </summary>
	public interface IOlapHierarchy : IOlapDimension
	{
		string Hierarchy { get; }
	}
}
