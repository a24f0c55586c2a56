namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
	/// <summary>
	/// Aggregation kind of a source measure that matters for generation.
	/// </summary>
	public enum MeasureType
	{
		mtDefault,
		mtDistinctCount,
	}
}
