namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
	/// <summary>
	/// Relationship of a measure group dimension (the AMO MeasureGroupDimension subclass).
	/// </summary>
	public enum MeasureGroupDimensionItemType
	{
		mgditRegular,
		mgditReference,
		mgditManyToMany,
		mgditDegenerate,
	}
}
