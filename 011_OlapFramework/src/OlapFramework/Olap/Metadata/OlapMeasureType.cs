namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Kind of a measure: the low values are MEASURE_AGGREGATOR codes (1 sum, 127 calculated); mtCalculation and mtKPI are flag bits whose low word indexes the icon.
	/// </summary>
	public enum OlapMeasureType
	{
		mtUnknown = 0,
		mtSum = 1,
		mtMeasure = 16,
		mtCurrent = 17,
		mtAdditive = 18,
		mtCalculated = 127,
		mtCalculation = 0x10000,
		CalculatedMeasureAdminCube = mtCalculation | 1,
		CalculatedMeasureAdminReport = mtCalculation | 2,
		CalculatedMeasureUserReport = mtCalculation | 3,
		mtKPI = 0x20000,
		mtKPIValue = mtKPI | 1,
		mtKPIGoal = mtKPI | 2,
		mtKPIStatus = mtKPI | 3,
		mtKPITrend = mtKPI | 4,
	}
}
