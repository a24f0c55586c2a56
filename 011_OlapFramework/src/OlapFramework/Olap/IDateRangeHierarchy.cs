/*
 * Exposes a hierarchy's ID, a date-range flag, key range level names per period, and a read-write
 * slice configuration.
 */
namespace OlapFramework.Olap {
	public interface IDateRangeHierarchy {
		string ID { get; } 
		bool IsDateRange { get; }
		string KeyRangeLevelDay { get; }
		string KeyRangeLevelMonth { get; }
		string KeyRangeLevelQuarter { get; }
		string KeyRangeLevelYear { get; }
		string KeyRangeLevelWeek { get; }
		DateRangeSliceConfiguration SliceConfig { get; set; }
	}
}
