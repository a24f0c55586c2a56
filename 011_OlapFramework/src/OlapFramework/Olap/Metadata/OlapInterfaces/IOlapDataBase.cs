namespace OlapFramework.Olap.Metadata.OlapInterfaces
{
	/// <summary>
	/// Metadata object that knows the unique name of its database.
	/// </summary>
	public interface IOlapDataBase
	{
		string Database { get; }
	}
}
