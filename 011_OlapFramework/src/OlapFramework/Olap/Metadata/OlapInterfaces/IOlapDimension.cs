namespace OlapFramework.Olap.Metadata.OlapInterfaces
{
	/// <summary>
	/// Metadata object that knows the unique name of its dimension.
	/// </summary>
	public interface IOlapDimension : IOlapCube
	{
		string Dimension { get; }
	}
}
