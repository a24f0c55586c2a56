using System;

using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business {
  #region ScheduleRoleClass
  /// <summary>
  /// Holds schedule roles <seealso cref="tblScheduleRoles"/>
  /// </summary>
  [Serializable]
  [DBTable("tblScheduleRoles", "schr_roleID")]
  public class ScheduleRoleClass : BATNonEditableBOBase {
    #region vars
    private bool _IsAssigned;
    private bool _IsBindedToWindowsGroup;
    private string _RoleName;
    private int _ScheduleID;
    private string _WindowsDomain;
    private string _WindowsGroupName;
    #endregion

    #region init
    /// <summary>
    /// Loads a schedule role from the database
    /// </summary>
    /// <param name="aID">Schedule role ID (schr_roleID)</param>
    public ScheduleRoleClass(int aID) : base(aID) {
      // Saving always goes through this procedure, whatever the ID.
      UpdateSP = "sprScheduleRole_Update";
    }
    #endregion

    #region properties
    /// <summary>
    /// Was the role assigned to the schedule
    /// </summary>
    [DBField("schrIsAssigned")]
    public bool IsAssigned {
      get { return _IsAssigned; }
      set { _IsAssigned = value; }
    }

    /// <summary>
    /// Indicates if the schedule role is bound to a Windows group
    /// </summary>
    [DBField("roleIsBindedToWindowsGroup"), AllowNull(false), Updatable(UpdateType.None)]
    public bool IsBindedToWindowsGroup {
      get { return _IsBindedToWindowsGroup; }
      set { _IsBindedToWindowsGroup = value; }
    }

    /// <summary>
    /// Schedule role's name
    /// </summary>
    [DBField("schr_roleName"), MaxLength(128), Updatable(UpdateType.None)]
    public string RoleName {
      get { return _RoleName; }
      set { _RoleName = value; }
    }

    /// <summary>
    /// Schedule ID to which this role belongs
    /// </summary>
    [DBField("schr_schID")]
    public int ScheduleID {
      get { return _ScheduleID; }
      set { _ScheduleID = value; }
    }

    /// <summary>
    /// Windows domain name
    /// </summary>
    [AllowNull(false), DBField("roleWindowsDomain"), CaptionResourceID("RoleClass_WindowsDomain"), MaxLength(50), Updatable(UpdateType.None)]
    public string WindowsDomain {
      get { return _WindowsDomain; }
      set { _WindowsDomain = value; }
    }

    /// <summary>
    /// Windows group name
    /// </summary>
    [AllowNull(false), DBField("roleWindowsGroupName"), MaxLength(50), CaptionResourceID("RoleClass_WindowsGroupName"), Updatable(UpdateType.None)]
    public string WindowsGroupName {
      get { return _WindowsGroupName; }
      set { _WindowsGroupName = value; }
    }
    #endregion

    #region overrides
    #endregion
  }
  #endregion

  #region ScheduleRolesClass
  /// <summary>
  /// Class represents roles used in schedules
  /// </summary>
  [Serializable]
  public class ScheduleRolesClass : BATBusinessCollectionBase {
    #region init
    /// <summary>
    /// Initializes all schedule roles
    /// </summary>
    public ScheduleRolesClass() : base(typeof(ScheduleRoleClass)) {
      // Every overload chains here, so they all share this procedure and differ only in the
      // parameters they add.
      SelectSP = "sprScheduleRoles_SelectAll";
    }

    /// <summary>
    /// Initializes schedule roles for the given schedule
    /// </summary>
    /// <param name="aScheduleID">Schedule ID</param>
    public ScheduleRolesClass(int aScheduleID) : this() {
      // This int is a schedule ID. In ScheduleUsersClass(int), the single int is a role ID
      // instead.
      Params.Add("@schID", aScheduleID);
    }

    /// <summary>
    /// Initializes roles assigned to the given schedule
    /// </summary>
    /// <param name="aScheduleID">Schedule ID</param>
    /// <param name="aAssignedOnly">True if only assigned roles should be loaded</param>
    public ScheduleRolesClass(int aScheduleID, bool aAssignedOnly) : this(aScheduleID) {
      // @AssignedOnly is sent even when false. That differs from the (int) overload, where the
      // parameter is absent altogether.
      Params.Add("@AssignedOnly", aAssignedOnly);
    }
    #endregion

    #region properties

    #endregion
  }
  #endregion

} //end of root namespace
