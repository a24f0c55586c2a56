using System;

using LorsaZo.Business.Filters;

namespace LorsaZo.Business {
  #region SchedulesClass
  /// <summary>
  /// Class represents schedules
  /// </summary>
  [Serializable]
  public class SchedulesClass : BATBusinessCollectionBase {
    #region vars
    /// <summary>
    /// Set only by the report-user constructor. It stays null for all other overloads.
    /// </summary>
    private readonly int? _reportUserID;
    #endregion

    #region Init
    /// <summary>
    /// Initilizes all schedules
    /// </summary>
    public SchedulesClass() : base(typeof(ScheduleClass)) {
      SelectSP = "sprSchedules_SelectAll";
    }

    /// <summary>
    /// Initializes the schedules of the given report version
    /// </summary>
    /// <param name="aReportVersionID">Report version ID (rverID)</param>
    public SchedulesClass(int aReportVersionID)
      : this() {
      Params.Add("@rverID", aReportVersionID);
    }

    /// <summary>
    /// Initializes the schedules of the given report user in the given report version
    /// </summary>
    /// <param name="aReportVersionID">Report version ID (rverID)</param>
    /// <param name="aReportUser">Report user (rusrID)</param>
    public SchedulesClass(int aReportVersionID, ReportUserClass aReportUser)
      : this(aReportVersionID) {
      // The assignment stores the user ID and also sends it as @rusrID.
      Params.Add("@rusrID", _reportUserID = aReportUser.ID);
      // Both branches queue an ADGroupsPreFetchAction. A user not bound to Windows gets one with a
      // null login and domain, so the action always runs before the select.
      if (aReportUser.IsBindedToWindowsAccount)
        PreExecuteActions.Add(new LorsaZo.Business.PreFetchActions.ADGroupsPreFetchAction(aReportUser.WindowsLogin, aReportUser.WindowsDomain));
      else
        PreExecuteActions.Add(new LorsaZo.Business.PreFetchActions.ADGroupsPreFetchAction(null, null));
    }

    /// <summary>
    /// Initializes the schedules of the given period
    /// </summary>
    /// <param name="aTimeStart">Schedule period start time</param>
    /// <param name="aTimeEnd">Schedule period end time</param>
    /// <param name="aDayMask">Schedule period days mask</param>
    public SchedulesClass(short aTimeStart, short aTimeEnd, short aDayMask)
      : this() {
      // Times are minutes since midnight, as produced by the DateTime overload.
      Params.Add("@TimeStart", aTimeStart);
      Params.Add("@TimeEnd", aTimeEnd);
      Params.Add("@Day", aDayMask);
    }

    /// <summary>
    /// Initializes the schedules of the given period
    /// </summary>
    /// <param name="aTimeStart">Schedule period start time as date/time - converted to short</param>
    /// <param name="aTimeEnd">Schedule period end time as date/time - converted to short</param>
    /// <param name="aDay">Schedule period day as day of week - converted to short</param>
    public SchedulesClass(DateTime aTimeStart, DateTime aTimeEnd, DayOfWeek aDay)
      : this((short)(aTimeStart - aTimeStart.Date).TotalMinutes, (short)(aTimeEnd - aTimeEnd.Date).TotalMinutes, ScheduleDay.DayOfWeekMaskGet(aDay)) {
    }
    #endregion

    #region Properties
    public int? ReportUserID { get { return _reportUserID; } }
    #endregion
  }
  #endregion

}
