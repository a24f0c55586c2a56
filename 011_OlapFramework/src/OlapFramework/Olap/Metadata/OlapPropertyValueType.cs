namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Type of the values of a member property, read off its OLE DB DATA_TYPE.
	/// </summary>
	public enum OlapPropertyValueType
	{
		pvtUnknown,
		pvtNumber,
		pvtText,
		pvtDateTime,
	}
}
