/*
 * Holds a year, month and week as plain integers, with no range checks.
 */
namespace OlapFramework.Olap.MDX.TreeMap.Configuration {
	public class TreeMapYearMonthWeek {
		private int _week;
		private int _month;
		private int _year;

		public TreeMapYearMonthWeek(int aYear, int aMonth, int aWeek) {
			_year = aYear;
			_month = aMonth;
			_week = aWeek;
		}

		public override string ToString() {
			return "Year=" + _year + ", Month=" + _month + ", Week=" + _week;
		}

		public bool EmptyIs {
			// Empty only when all three fields equal int.MinValue; one or two MinValue fields
			// still count as a value.
			get { return (_year == int.MinValue && _month == int.MinValue && _week == int.MinValue); }
		}

		public int Month {
			get { return _month; }
		}

		public int Week {
			get { return _week; }
		}

		public int Year {
			get { return _year; }
		}
	}
}
