namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Format of a measure, read from its FORMAT_STRING.
	/// </summary>
	public enum OlapMeasureFormat
	{
		mfUnknown,
		mfStandard,
		mfCurrency,
		mfPercent,
		mfShortDate,
		mfShortTime,
	}
}
