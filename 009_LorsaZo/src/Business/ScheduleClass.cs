/*
 * Describes one report-sending schedule and maps it to the tblSchedules row through select, update
 * and delete procedures. The days of the week are stored as one bit mask and shown as a list of
 * ScheduleDay objects; the start and end times are stored as minutes after midnight and shown as
 * DateTime values on today's date. Related roles, users and mailing users are loaded lazily the
 * first time they are read and then cached. Caption and Type are worked out from the stored fields
 * and have no column of their own.
 */
using System;
using System.Collections.Generic;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace LorsaZo.Business
{
    using System.Linq;
    using System.Text;
    using FrameworkBase.Data;

    /// <summary>
    ///   Klasa przechowująca informacje dotyczące harmonogramu wysyłania raportów.
    /// </summary>
    [Serializable]
    [DBTable("tblSchedules", "schID")]
    public class ScheduleClass : BATBusinessObjectBase
    {
        #region Constants

        /// <summary>
        /// Display names for the two export formats.
        /// </summary>
        public const string FORMAT_NRP = "Native Report Format (NRP)";
        public const string FORMAT_XLSX = "Excel 2007 (XLSX)";

        #endregion
        #region Fields

        /// <summary>
        /// Days of the week as a bit mask: Monday is 0x0001 and Sunday is 0x0040, following
        /// ScheduleDay.DayOfWeekMaskGet.
        /// </summary>
        private Int16 _Days;

        /// <summary>
        /// Minutes after midnight; 14:30 is stored as 870.
        /// </summary>
        private Int16 _EndTimeMinutes;

        private bool _IsLastModifiedByAdmin;

        /// <summary>
        /// Hours between repeated sends; 0 means the schedule sends only once at Time.
        /// </summary>
        private Int16 _RepeatEvery;

        private Int32 _ReportVersionID;

        private ScheduleRolesClass _Roles;

        private List<ScheduleDay> _ScheduleDays;

        private ScheduleUsersClass _Users;

        private ScheduleMailingUsersClass _MailingUsers;

        /// <summary>
        /// Start time in minutes after midnight, in the same form as _EndTimeMinutes.
        /// </summary>
        private Int16 _TimeMinutes;

        private Int32 _UserCreated;

        private Int32 _UserModified;

        private string _UserModifiedFullName;

        private string _LCConfig;

        private ScheduleFormatType _Format;

        #endregion

        #region Constructors

        /// <summary>
        /// -1 marks a schedule that has not yet been saved.
        /// </summary>
        public ScheduleClass()
            : this(-1)
        {
        }

        public ScheduleClass(Int32 aID)
            : base(aID)
        {
            DeleteSP = "sprSchedule_Delete";
            SelectSP = "sprSchedule_Select";
            UpdateSP = "sprSchedule_Update";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Loaded on first read using the current ID and cached from then on, so a later change of
        /// ID does not reload it.
        /// </summary>
        public ScheduleMailingUsersClass MailingUsers
        {
            get
            {
                if (_MailingUsers == null)
                    _MailingUsers = ScheduleMailingUsersClass.Get(ID);
                return _MailingUsers;
            }
        }

        public ScheduleRolesClass Roles
        {
            get
            {
                if (_Roles == null)
                {
                    // The second argument and the explicit Fetch load the roles at once; the
                    // result is cached in the same way as MailingUsers.
                    _Roles = new ScheduleRolesClass(ID, true);
                    _Roles.Fetch();
                }

                return _Roles;
            }
        }

        public ScheduleUsersClass Users
        {
            get
            {
                if (_Users == null)
                {
                    _Users = new ScheduleUsersClass(ID, true);
                    _Users.Fetch();
                }

                return _Users;
            }
        }

        public String Caption
        {
            get
            {
                // The selected days are joined by commas, for example "Monday,Friday," with the
                // trailing comma removed. Repeating schedules use the full template with start
                // time, interval and end time; others give only days and start time.
                var sb = new StringBuilder();

                foreach (ScheduleDay scheduleDay in ScheduleDays)
                    if (scheduleDay.Selected)
                        sb.Append(string.Format("{0},", scheduleDay));
                // Guards the trailing-comma removal so that an empty selection produces an empty
                // day list.
                if (sb.Length > 0)
                    sb.Remove(sb.Length - 1, 1);

                if (RepeatEvery > 0)
                    return ResourceUtils.StringFormat(ResourceAssembly, "ScheduleClass_CaptionFull_Template", sb,
                                                      Time.ToString("HH:mm"), RepeatEvery,
                                                      EndTime.ToString("HH:mm"));
                else
                    return ResourceUtils.StringFormat(ResourceAssembly, "ScheduleClass_Caption_Template", sb,
                                                      Time.ToString("HH:mm"));
            }
        }

        [DBField("schDays")]
        public Int16 Days
        {
            get { return _Days; }
            set { _Days = value; }
        }

        [DBField("schEndTime")]
        public Int16 EndTimeMinutes
        {
            get { return _EndTimeMinutes; }
            set { _EndTimeMinutes = value; }
        }

        public DateTime EndTime
        {
            // The stored value gives only a time of day, so the date part is always today; 870
            // minutes gives today at 14:30.
            get { return DateTime.Now.Date.AddMinutes(_EndTimeMinutes); }
            // Only the time of day is kept: 14:30 on any date gives 870, and seconds are dropped
            // by the cast to Int16.
            set { _EndTimeMinutes = (Int16)((TimeSpan)(value - value.Date)).TotalMinutes; }
        }

        /// <summary>
        /// Interwał wyrażony w godzinach. Wiadomość jest wysyłana w interwałach żeby mógł być wykonany eksport.
        /// </summary>
        [DBField("schRepeatEvery")]
        [NumberRange(0, 12)]
        public Int16 RepeatEvery
        {
            get { return _RepeatEvery; }
            set { _RepeatEvery = value; }
        }

        [DBField("sch_usrIsAdmin")]
        [Updatable(UpdateType.None)]
        public bool IsLastModifiedByAdmin
        {
            get { return _IsLastModifiedByAdmin; }
            set { _IsLastModifiedByAdmin = value; }
        }

        [DBField("sch_rverID")]
        public Int32 ReportVersionID
        {
            get { return _ReportVersionID; }
            set { _ReportVersionID = value; }
        }

        /// <summary>
        /// On first read, one entry is built per weekday, Monday to Sunday, by testing its bit in
        /// Days: Days 0x0015 selects Monday, Wednesday and Friday. The list is then cached, so
        /// later direct changes to Days are not reflected in it.
        /// </summary>
        public List<ScheduleDay> ScheduleDays
        {
            get
            {
                if (_ScheduleDays == null)
                {
                    _ScheduleDays = new List<ScheduleDay>();
                    _ScheduleDays.Add(new ScheduleDay(DayOfWeek.Monday,
                                                      ((Days & ScheduleDay.DayOfWeekMaskGet(DayOfWeek.Monday)) !=
                                                       0)));
                    _ScheduleDays.Add(new ScheduleDay(DayOfWeek.Tuesday,
                                                      ((Days & ScheduleDay.DayOfWeekMaskGet(DayOfWeek.Tuesday)) !=
                                                       0)));
                    _ScheduleDays.Add(new ScheduleDay(DayOfWeek.Wednesday,
                                                      ((Days & ScheduleDay.DayOfWeekMaskGet(DayOfWeek.Wednesday)) !=
                                                       0)));
                    _ScheduleDays.Add(new ScheduleDay(DayOfWeek.Thursday,
                                                      ((Days & ScheduleDay.DayOfWeekMaskGet(DayOfWeek.Thursday)) !=
                                                       0)));
                    _ScheduleDays.Add(new ScheduleDay(DayOfWeek.Friday,
                                                      ((Days & ScheduleDay.DayOfWeekMaskGet(DayOfWeek.Friday)) != 0)));
                    _ScheduleDays.Add(new ScheduleDay(DayOfWeek.Saturday,
                                                      ((Days & ScheduleDay.DayOfWeekMaskGet(DayOfWeek.Saturday)) !=
                                                       0)));
                    _ScheduleDays.Add(new ScheduleDay(DayOfWeek.Sunday,
                                                      ((Days & ScheduleDay.DayOfWeekMaskGet(DayOfWeek.Sunday)) !=
                                                       0)));
                }
                return _ScheduleDays;
            }
            set
            {
                _ScheduleDays = value;

                // Rebuilt from zero so that days no longer selected lose their bits; selecting
                // Monday and Friday gives 0x0001 | 0x0010 = 0x0011.
                _Days = 0;
                foreach (ScheduleDay scheduleDay in value)
                    if (scheduleDay.Selected)
                        _Days |= ScheduleDay.DayOfWeekMaskGet(scheduleDay.Day);
            }
        }

        [DBField("schTime")]
        public Int16 TimeMinutes
        {
            get { return _TimeMinutes; }
            set { _TimeMinutes = value; }
        }

        public DateTime Time
        {
            get { return DateTime.Now.Date.AddMinutes(_TimeMinutes); }
            set { _TimeMinutes = (Int16)((TimeSpan)(value - value.Date)).TotalMinutes; }
        }

        [DBField("schUM")]
        public Int32 UserModified
        {
            get { return _UserModified; }
            set
            {
                _UserModified = value;

                // For a new schedule, the first modifier is also recorded as its creator;
                // afterwards the creator stays unchanged.
                if (IsNew)
                    _UserCreated = value;
            }
        }

        [DBField("schUC")]
        public Int32 UserCreated
        {
            get { return _UserCreated; }
            set { _UserCreated = value; }
        }

        [DBField("sch_usrFullName")]
        [MaxLength(160)]
        [Updatable(UpdateType.None)]
        public string UserModifiedFullName
        {
            get { return _UserModifiedFullName; }
            set { _UserModifiedFullName = value; }
        }

        [DBField("schLCConfig")]
        [MaxLength(Int32.MaxValue)]
        public string LCConfig
        {
            get { return _LCConfig; }
            set { _LCConfig = value; }
        }

        [DBField("schFormat")]
        public ScheduleFormatType Format
        {
            get { return _Format; }
            set { _Format = value; }
        }

        //========= NON-DB FIELDS ==============
        public ScheduleBroadcastType Type
        {
            get
            {
                // Any non-empty LCConfig gives the cube type whatever the format; otherwise NRP
                // gives the NRP type and every other format gives XLSX.
                if (!string.IsNullOrEmpty(LCConfig))
                    return ScheduleBroadcastType.sbtCub;

                switch (Format)
                {
                    case ScheduleFormatType.sftNRP:
                        return ScheduleBroadcastType.sbtNrp;
                    default:
                        return ScheduleBroadcastType.sbtXlsx;
                }
            }
        }

        #endregion
    }
}
