namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
	/// <summary>
	/// Kind of a source attribute, taken from its AMO attribute usage.
	/// </summary>
	public enum AttributeType
	{
		atRegular,
		atKey,
		atParentChild,
	}
}
