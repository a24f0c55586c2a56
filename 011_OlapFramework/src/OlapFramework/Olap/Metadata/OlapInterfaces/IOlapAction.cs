namespace OlapFramework.Olap.Metadata.OlapInterfaces
{
	/// <summary>
	/// Metadata object that knows the unique name of its action.
	/// </summary>
	public interface IOlapAction
	{
		string Action { get; }
	}
}
