/*
 * Holds the settings used to generate a time dimension: calendar date range, first weekday,
 * calendar language, and the first month, week or day of the fiscal, reporting and manufacturing
 * calendars. Each value sits in a private field with a default. The numeric setters throw
 * ArgumentOutOfRangeException for values outside a fixed inclusive range and leave the field
 * unchanged. The date, language and enum setters accept any value. Clone builds a default instance
 * and passes it to CopyTo, which first copies the base Binding state and then every property of
 * this class.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents a time dimension binding that generates a dynamic time dimension structure.
    /// </summary>
    /// <seealso cref="T:Microsoft.AnalysisServices.Binding" />
    /// <exclude/>
    [Guid("FB05BD95-07DA-4e76-99A4-649C73E19F33")]
    [TypeConverter("Microsoft.AnalysisServices.Design.TimeStructureTypeConverter, Microsoft.AnalysisServices.Design")]
    public sealed class TimeBinding : Binding
    {
        /// <summary>
        /// With no initializer this field holds the enum's zero value, which matches the
        /// DefaultValue(0) on its property.
        /// </summary>
        ReportingWeekToMonthPattern reportingWeekToMonthPattern;
        /// <summary>
        /// Both dates start at DateTime.MinValue, and no setter checks that the start date comes
        /// before the end date.
        /// </summary>
        DateTime calendarEndDate = DateTime.MinValue;
        /// <summary>
        /// The default matches the DefaultValue(1033) attribute on CalendarLanguage, whose setter
        /// accepts any int.
        /// </summary>
        int calendarLanguage = 1033;
        DateTime calendarStartDate = DateTime.MinValue;
        /// <summary>
        /// Field initializers skip the property setters, so each numeric default here is chosen
        /// inside its setter's range and a new instance already holds valid values.
        /// </summary>
        int firstDayOfWeek = 1;
        int fiscalFirstDayOfMonth = 1;
        int fiscalFirstMonth = 1;
        FiscalYearName fiscalYearName = FiscalYearName.NextCalendarYearName;
        int manufacturingExtraMonthQuarter = 4;
        int manufacturingFirstMonth = 1;
        int manufacturingFirstWeekOfMonth = 1;
        int reportingFirstMonth = 1;
        int reportingFirstWeekOfMonth = 1;

        /// <summary>
        /// Intializes a new instance of the <see cref="Microsoft.AnalysisServices.TimeBinding"/> class.
        /// </summary>
        public TimeBinding()
        {
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>The copy of this instance.</returns>
        public override Binding Clone()
        {
            // The new instance only supplies a target with default values; CopyTo overwrites all
            // of them and returns that same object, so the result is a TimeBinding typed as
            // Binding.
            return CopyTo(new TimeBinding());
        }

        /// <summary>
        /// Writes this instance's values into obj and returns obj. Any earlier values on obj are
        /// replaced. Every assignment goes through a public setter, so each value is checked again.
        /// The source fields can only hold their defaults or values that passed the same checks, so
        /// these range checks do not throw during the copy.
        /// </summary>
        public TimeBinding CopyTo(TimeBinding obj)
        {
            // Binding's own state is copied before the time settings, so this class's assignments
            // come after anything the base copy writes.
            base.CopyTo(obj);
            obj.CalendarStartDate = this.CalendarStartDate;
            obj.CalendarEndDate = this.CalendarEndDate;
            obj.FirstDayOfWeek = this.FirstDayOfWeek;
            obj.CalendarLanguage = this.CalendarLanguage;
            obj.FiscalFirstMonth = this.FiscalFirstMonth;
            obj.FiscalFirstDayOfMonth = this.FiscalFirstDayOfMonth;
            obj.FiscalYearName = this.FiscalYearName;
            obj.ReportingFirstMonth = this.ReportingFirstMonth;
            obj.ReportingFirstWeekOfMonth = this.ReportingFirstWeekOfMonth;
            // The enum is copied as it stands, because its setter has no check.
            obj.ReportingWeekToMonthPattern = this.ReportingWeekToMonthPattern;
            obj.ManufacturingFirstMonth = this.ManufacturingFirstMonth;
            obj.ManufacturingFirstWeekOfMonth = this.ManufacturingFirstWeekOfMonth;
            obj.ManufacturingExtraMonthQuarter = this.ManufacturingExtraMonthQuarter;
            return obj;
        }

        /// <summary>
        /// Gets or sets the calendar end date.
        /// </summary>
        [LocalizedDescription("PropertyDescription_TimeBinding_CalendarEndDate")]
        public DateTime CalendarEndDate
        {
            // The value is stored as given; a default-constructed DateTime here reads as
            // DateTime.MinValue.
            get { return this.calendarEndDate; }
            set { this.calendarEndDate = value; }
        }

        /// <summary>
        /// Gets or sets the calendar language.
        /// </summary>
        [System.ComponentModel.DefaultValue(1033)]
        [LocalizedDescription("PropertyDescription_TimeBinding_CalendarLanguage")]
        [TypeConverter("Microsoft.AnalysisServices.Design.CalendarLanguageTypeConverter, Microsoft.AnalysisServices.Design")]
        public int CalendarLanguage
        {
            get { return this.calendarLanguage; }
            // Any int is stored, including zero or a negative number.
            set { this.calendarLanguage = value; }
        }

        /// <summary>
        /// Gets or sets the calendar start date.
        /// </summary>
        [LocalizedDescription("PropertyDescription_TimeBinding_CalendarStartDate")]
        public DateTime CalendarStartDate
        {
            get { return this.calendarStartDate; }
            // The value is stored as given, even if it falls after CalendarEndDate.
            set { this.calendarStartDate = value; }
        }

        /// <summary>
        /// Gets or sets the first day of the week.
        /// </summary>
        [Editor("Microsoft.AnalysisServices.Design.DayOfWeekPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("PropertyDescription_TimeBinding_FirstDayOfWeek")]
        [System.ComponentModel.DefaultValue(1)]
        public int FirstDayOfWeek
        {
            get { return this.firstDayOfWeek; }
            set
            {
                // The inclusive range is 1 to 7. For example, 7 is stored, while 0 or 8 throws and
                // the previous value stays.
                if (value < 1 || value > 7)
                    throw new ArgumentOutOfRangeException("value", value, SR.TimeBinding_DayOfWeek_OutOfRange);
                this.firstDayOfWeek = value;
            }
        }

        /// <summary>
        /// Gets or sets the first day of the fiscal month.
        /// </summary>
        [Editor("Microsoft.AnalysisServices.Design.DateOfMonthPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("PropertyDescription_TimeBinding_FiscalFirstDayOfMonth")]
        [System.ComponentModel.DefaultValue(1)]
        public int FiscalFirstDayOfMonth
        {
            get { return this.fiscalFirstDayOfMonth; }
            set
            {
                // The range is 1 to 31 for every month, because the check does not look at
                // FiscalFirstMonth. So 31 is stored even when the fiscal first month is a 30-day
                // month.
                if (value < 1 || value > 31)
                    throw new ArgumentOutOfRangeException("value", value, SR.TimeBinding_DayOfMonth_OutOfRange);
                this.fiscalFirstDayOfMonth = value;
            }
        }

        /// <summary>
        /// Gets or sets the first month of the fiscal year.
        /// </summary>
        [Editor("Microsoft.AnalysisServices.Design.MonthOfYearPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("PropertyDescription_TimeBinding_FiscalFirstMonth")]
        [System.ComponentModel.DefaultValue(1)]
        public int FiscalFirstMonth
        {
            get { return this.fiscalFirstMonth; }
            set
            {
                // The range is 1 to 12. For example, 12 is stored and 13 throws with the month
                // out-of-range message.
                if (value < 1 || value > 12)
                    throw new ArgumentOutOfRangeException("value", value, SR.TimeBinding_Month_OutOfRange);
                this.fiscalFirstMonth = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the fiscal year.
        /// </summary>
        [LocalizedDescription("PropertyDescription_TimeBinding_FiscalYearName")]
        [System.ComponentModel.DefaultValue(1)]
        public FiscalYearName FiscalYearName
        {
            get { return this.fiscalYearName; }
            // The value is stored without a check, so an integer cast to FiscalYearName that
            // matches no named member is also kept.
            set { this.fiscalYearName = value; }
        }

        /// <summary>
        /// Gets or sets the quarter in which the extra month falls.
        /// </summary>
        [Editor("Microsoft.AnalysisServices.Design.WeekOfMonthPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DefaultValue(4)]
        [LocalizedDescription("PropertyDescription_TimeBinding_ManufacturingExtraMonthQuarter")]
        public int ManufacturingExtraMonthQuarter
        {
            get { return this.manufacturingExtraMonthQuarter; }
            set
            {
                // The range is 1 to 4. For example, 4 is stored (the default) and 5 throws with
                // the quarter out-of-range message.
                if (value < 1 || value > 4)
                    throw new ArgumentOutOfRangeException("value", value, SR.TimeBinding_Quarter_OutOfRange);
                this.manufacturingExtraMonthQuarter = value;
            }
        }

        /// <summary>
        /// Gets or sets the first month of the manufacturing year.
        /// </summary>
        [Editor("Microsoft.AnalysisServices.Design.MonthOfYearPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DefaultValue(1)]
        [LocalizedDescription("PropertyDescription_TimeBinding_ManufacturingFirstMonth")]
        public int ManufacturingFirstMonth
        {
            get { return this.manufacturingFirstMonth; }
            set
            {
                // The range is 1 to 12, the same check used by FiscalFirstMonth and
                // ReportingFirstMonth.
                if (value < 1 || value > 12)
                    throw new ArgumentOutOfRangeException("value", value, SR.TimeBinding_Month_OutOfRange);
                this.manufacturingFirstMonth = value;
            }
        }

        /// <summary>
        /// Gets or sets the first week of the manufacturing month.
        /// </summary>
        [Editor("Microsoft.AnalysisServices.Design.WeekOfMonthPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("PropertyDescription_TimeBinding_ManufacturingFirstWeekOfMonth")]
        [System.ComponentModel.DefaultValue(1)]
        public int ManufacturingFirstWeekOfMonth
        {
            get { return this.manufacturingFirstWeekOfMonth; }
            set
            {
                // The accepted range is 1 to 12. For example, 12 is stored and 13 throws with the
                // week-of-month out-of-range message.
                if (value < 1 || value > 12)
                    throw new ArgumentOutOfRangeException("value", value, SR.TimeBinding_WeekOfMonth_OutOfRange);
                this.manufacturingFirstWeekOfMonth = value;
            }
        }

        /// <summary>
        /// Gets or sets the first month in the reporting year.
        /// </summary>
        [LocalizedDescription("PropertyDescription_TimeBinding_ReportingFirstMonth")]
        [System.ComponentModel.DefaultValue(1)]
        [Editor("Microsoft.AnalysisServices.Design.MonthOfYearPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public int ReportingFirstMonth
        {
            get { return this.reportingFirstMonth; }
            set
            {
                // The range is 1 to 12, and a value outside it leaves reportingFirstMonth
                // unchanged.
                if (value < 1 || value > 12)
                    throw new ArgumentOutOfRangeException("value", value, SR.TimeBinding_Month_OutOfRange);
                this.reportingFirstMonth = value;
            }
        }

        /// <summary>
        /// Gets or sets the first week of the reporting month.
        /// </summary>
        [Editor("Microsoft.AnalysisServices.Design.WeekOfMonthPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("PropertyDescription_TimeBinding_ReportingFirstWeekOfMonth")]
        [System.ComponentModel.DefaultValue(1)]
        public int ReportingFirstWeekOfMonth
        {
            get { return this.reportingFirstWeekOfMonth; }
            set
            {
                // The range is 1 to 4. For example, 4 is stored, while 5 throws with the
                // week-of-month out-of-range message.
                if (value < 1 || value > 4)
                    throw new ArgumentOutOfRangeException("value", value, SR.TimeBinding_WeekOfMonth_OutOfRange);
                this.reportingFirstWeekOfMonth = value;
            }
        }

        /// <summary>
        /// Gets or sets the rule for distributing weeks to months in the reporting year hierarchy.
        /// </summary>
        [LocalizedDescription("PropertyDescription_TimeBinding_ReportingWeekToMonthPattern")]
        [System.ComponentModel.DefaultValue(0)]
        public ReportingWeekToMonthPattern ReportingWeekToMonthPattern
        {
            get { return this.reportingWeekToMonthPattern; }
            // The value is stored without a check; CopyTo passes it through this setter unchanged.
            set { this.reportingWeekToMonthPattern = value; }
        }
    }
}//namespace Microsoft.AnalysisServices
