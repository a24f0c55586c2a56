namespace OlapFramework.Olap.Metadata.OlapInterfaces
{
	/// <summary>
	/// Metadata object that knows the unique name of its member.
	/// </summary>
	public interface IOlapMember
	{
		string Memeber { get; }
	}
}
