namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
	/// <summary>
	/// Kind of a source member.
	/// </summary>
	public enum MemberType
	{
		mtDefault,
		mtAll,
	}
}
