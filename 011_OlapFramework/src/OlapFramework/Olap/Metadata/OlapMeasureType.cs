namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Kind of a measure.
	/// </summary>
	public enum OlapMeasureType
	{
		mtUnknown,
		mtMeasure,
		mtCalculated,
		mtCalculation,
		mtCurrent,
		mtKPI,
		mtKPIValue,
		mtKPIGoal,
		mtKPIStatus,
		mtKPITrend,
		mtAdditive,
		mtSum,
	}
}
