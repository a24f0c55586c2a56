namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Kind of a property (PROPERTY_TYPE code of the MDSCHEMA_PROPERTIES rowset); ptNone when unknown.
	/// </summary>
	public enum OlapPropertyType
	{
		ptNone = 0,
	}
}
