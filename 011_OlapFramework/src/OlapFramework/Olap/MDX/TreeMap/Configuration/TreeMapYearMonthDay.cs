/*
 * Holds a year, month and day as plain integers, with no range checks.
 */
namespace OlapFramework.Olap.MDX.TreeMap.Configuration {
	public class TreeMapYearMonthDay {
		private int _day;
		private int _month;
		private int _year;

		public TreeMapYearMonthDay(int aYear, int aMonth, int aDay) {
			_year = aYear;
			_month = aMonth;
			_day = aDay;
		}

		public override string ToString() {
			return "Year=" + _year + ", Month=" + _month + ", Day=" + _day;
		}

		public int Day {
			get { return _day; }
		}

		public bool EmptyIs {
			// Empty only when all three fields equal int.MinValue; a partial MinValue is not
			// treated as empty.
			get { return (_year == int.MinValue && _month == int.MinValue && _day == int.MinValue); }
		}

		public int Month {
			get { return _month; }
		}

		public int Year {
			get { return _year; }
		}
	}
}
