namespace OlapFramework.Olap.Metadata.OlapInterfaces
{
	/// <summary>
	/// Metadata object that knows the unique name of its cube.
	/// </summary>
	public interface IOlapCube : IOlapDataBase
	{
		string Cube { get; }
	}
}
