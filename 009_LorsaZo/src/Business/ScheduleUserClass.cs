using System;

using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business {
  #region ScheduleUserClass
  /// <summary>
  /// Class represents schedule user <seealso cref="tblScheduleUsers"/>
  /// </summary>
  [Serializable]
  [DBTable("tblScheduleUsers", "schu_rusrID")]
  public class ScheduleUserClass : BATNonEditableBOBase {
    #region vars
    private bool _IsAssigned;
    private bool _IsBound;
    private int _ScheduleID;
    private string _UserFullName;
    private string _WindowsDomain;
    private string _WindowsLogin;
    #endregion

    #region init
    /// <summary>
    /// Loads a schedule user with a dummy ID (we create a bo, we don't load it from the DB)
    /// </summary>
    public ScheduleUserClass() : this(-1) { }

    /// <summary>
    /// Loads a schedule user with a given ID
    /// </summary>
    /// <param name="aID">Schedule user ID (schu_rusrID)</param>
    public ScheduleUserClass(int aID) : base(aID) {
      UpdateSP = "sprScheduleUser_Update";
    }
    #endregion

    #region properties
    /// <summary>
    /// Is the user assigned to the schedule
    /// </summary>
    [DBField("schuIsAssigned")]
    public bool IsAssigned {
      get { return _IsAssigned; }
      set { _IsAssigned = value; }
    }

    /// <summary>
    /// Is the user bound to a windows account
    /// </summary>
    [DBField("usrIsBindedToWindowsAccount"), Updatable(UpdateType.None)]
    public bool IsBound {
      get { return _IsBound; }
      set { _IsBound = value; }
    }

    /// <summary>
    /// Schedule ID to which this schedule user is assigned
    /// </summary>
    [DBField("schu_schID")]
    public int ScheduleID {
      get { return _ScheduleID; }
      set { _ScheduleID = value; }
    }

    /// <summary>
    /// User's full name
    /// </summary>
    [DBField("schu_rusrFullName"), MaxLength(160), Updatable(UpdateType.None)]
    public string UserFullName {
      get { return _UserFullName; }
      set { _UserFullName = value; }
    }

    /// <summary>
    /// Windows domain name <seealso cref="tblUsers.usrWindowsDomain"/>
    /// </summary>
    [DBField("usrWindowsDomain"), MaxLength(50), Updatable(UpdateType.None)]
    public string WindowsDomain {
      get { return _WindowsDomain; }
      set { _WindowsDomain = value; }
    }

    /// <summary>
    /// Windows login name <seealso cref="tblUsers.usrWindowsLogin"/>
    /// </summary>
    [DBField("usrWindowsLogin"), MaxLength(50), Updatable(UpdateType.None)]
    public string WindowsLogin {
      get { return _WindowsLogin; }
      set { _WindowsLogin = value; }
    }

    #endregion

    #region overrides
    #endregion
  }
  #endregion

  #region ScheduleUsersClass
  /// <summary>
  /// Class represents schedule users
  /// </summary>
  [Serializable]
  public class ScheduleUsersClass : BATBusinessCollectionBase {
    #region init
    /// <summary>
    /// Initializes all schedule users
    /// </summary>
    public ScheduleUsersClass() : base(typeof(ScheduleUserClass)) {
      // Every overload chains to this constructor, so @InStatus is always sent with the
      // ScheduleSystem status.
      SelectSP = "sprScheduleUsers_SelectAll";
      Params.Add("@InStatus", (int)BATBusinessObjectBase.InboxStatus.ScheduleSystem);
    }

    /// <summary>
    /// Initializes schedule users assigned to a given role
    /// </summary>
    /// <param name="aRoleID">Schedule role ID</param>
    public ScheduleUsersClass(int aRoleID)
      : this() {
      // The single int is a role ID, unlike ScheduleRolesClass(int), where it is a schedule ID.
      Params.Add("@roleID", aRoleID);
    }

    /// <summary>
    /// Initializes schedule users form a given AD group assigned to a given role
    /// </summary>
    /// <param name="aRoleID">Schedule role ID</param>
    /// <param name="aWindowsGroupName">AD group name</param>
    /// <param name="aWindowsDomain">AD domain name</param>
    public ScheduleUsersClass(int aRoleID, string aWindowsGroupName, string aWindowsDomain)
      : this(aRoleID) {
      // The AD group filter is added on top of the role parameter. It does not replace it.
      Filters.Add(new LorsaZo.Business.Filters.ADUserFilter(aWindowsGroupName, aWindowsDomain));
    }

    /// <summary>
    /// Initializes schedule users assigned to a given schedule and given role
    /// </summary>
    /// <param name="aScheduleID">Schedule ID</param>
    /// <param name="aRoleID">Schedule role ID</param>
    public ScheduleUsersClass(int aScheduleID, int aRoleID)
      : this(aRoleID) {
      Params.Add("@schID", aScheduleID);
    }

    /// <summary>
    /// Initializes schedule users form a given AD group assigned to a given schedule and given role
    /// </summary>
    /// <param name="aScheduleID">Schedule ID</param>
    /// <param name="aRoleID">Schedule role ID</param>
    /// <param name="aWindowsGroupName">AD group name</param>
    /// <param name="aWindowsDomain">AD domain name</param>
    public ScheduleUsersClass(int aScheduleID, int aRoleID, string aWindowsGroupName, string aWindowsDomain)
      : this(aScheduleID, aRoleID) {
      Filters.Add(new LorsaZo.Business.Filters.ADUserFilter(aWindowsGroupName, aWindowsDomain));
    }

    /// <summary>
    /// Initializes schedule users for a given schedule
    /// </summary>
    /// <param name="aScheduleID">Schedule ID</param>
    /// <param name="aAssignedOnly">True if only selected users should be loaded</param>
    public ScheduleUsersClass(int aScheduleID, bool aAssignedOnly)
      : this() {
      // This overload chains straight to this(), so no @roleID is sent. @AssignedOnly is sent even
      // when false.
      Params.Add("@schID", aScheduleID);
      Params.Add("@AssignedOnly", aAssignedOnly);
    }
    #endregion

    #region properties
    #endregion
  }
  #endregion

} //end of root namespace
