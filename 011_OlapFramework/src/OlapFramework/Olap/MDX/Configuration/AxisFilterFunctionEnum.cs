/*
 * Filter functions of an axis: six Top/Bottom ranking functions by count, percent or sum, then
 * seven value comparisons.
 */
namespace OlapFramework.Olap.MDX.Configuration
{
	/// <summary>
	/// Function of an axis filter.
	/// </summary>
	public enum AxisFilterFunctionEnum
	{
		affTopCount,
		affTopPercent,
		affTopSum,
		affBottomCount,
		affBottomPercent,
		affBottomSum,
		affFilterEqual,
		affFilterNotEqual,
		affFilterGreater,
		affFilterGreaterNotEqual,
		affFilterLess,
		affFilterLessNotEqual,
		affFilterBetween,
	}
}
