namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Kind of a dimension; the values are the DIMENSION_TYPE codes of the MDSCHEMA_DIMENSIONS rowset.
	/// </summary>
	public enum OlapDimensionTypeEnum
	{
		Unknown = 0,
		Time = 1,
		Measure = 2,
		Other = 3,
	}
}
