namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Type of the values of a measure, read off its OLE DB DATA_TYPE.
	/// </summary>
	public enum OlapMeasureValueType
	{
		mvtUnknown,
		mvtNumber,
		mvtText,
		mvtDateTime,
		mvtVariant,
	}
}
