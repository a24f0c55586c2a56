/*
 * One weekday in a schedule together with whether it is selected. The static mask method gives
 * each weekday its own bit, which ScheduleClass uses to convert between its Days mask and a list
 * of these objects. The display text is the day's localised name, read from the FrameworkBase
 * resources.
 */
namespace LorsaZo.Business
{
	using System;

	using FrameworkBase;
	using FrameworkBase.Exceptions;
	using FrameworkBase.Utils;

	/// <summary>
	/// Pojedyńczy dzień harmonogramu
	/// </summary>
	[Serializable]
	public class ScheduleDay
	{
		#region Fields

		private readonly DayOfWeek _Day;
		private bool _Selected;

		#endregion
		#region Constructors

		public ScheduleDay(DayOfWeek aDay, bool aSelected)
		{
			_Day = aDay;
			_Selected = aSelected;
		}

		#endregion
		#region Methods

		/// <summary>
		/// Monday takes the lowest bit and Sunday the seventh, so a full week is 0x007F, which fits
		/// within Int16.
		/// </summary>
		public static Int16 DayOfWeekMaskGet(DayOfWeek aDay)
		{
			switch(aDay)
			{
				case DayOfWeek.Monday:
					return 0x0001;
				case DayOfWeek.Tuesday:
					return 0x0002;
				case DayOfWeek.Wednesday:
					return 0x0004;
				case DayOfWeek.Thursday:
					return 0x0008;
				case DayOfWeek.Friday:
					return 0x0010;
				case DayOfWeek.Saturday:
					return 0x0020;
				case DayOfWeek.Sunday:
					return 0x0040;
				default:
					// Reached only by a DayOfWeek value outside the seven named days, such as a
					// cast integer.
					throw new ExceptionFramework("DayOfWeek enum changed");
			}
		}

		public override string ToString()
		{
			// The day's enum value is used as the resource key, so Caption in ScheduleClass shows
			// localised day names.
			return ResourceUtils.StringGet(_Day, typeof(FrameworkBaseDefs).Assembly);
		}

		#endregion
		#region Properties

		public DayOfWeek Day
		{
			get
			{
				return _Day;
			}
		}

		public bool Selected
		{
			get
			{
				return _Selected;
			}
			set
			{
				_Selected = value;
			}
		}

		#endregion
	}
}
