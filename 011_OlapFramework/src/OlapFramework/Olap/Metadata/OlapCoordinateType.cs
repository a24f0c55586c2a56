namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// What an action applies to; the values are the COORDINATE_TYPE codes of the MDSCHEMA_ACTIONS rowset.
	/// </summary>
	public enum OlapCoordinateType
	{
		octMember = 4,
		octCell = 6,
	}
}
