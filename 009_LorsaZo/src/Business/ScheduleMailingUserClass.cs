/*
 * Loads the users who receive a schedule's mailing and keeps only those allowed to see the
 * schedule's report version. The collection constructor first fetches the schedule's roles and
 * registers an AD group pre-fetch action for each role bound to a Windows group. It then fetches
 * users through a stored procedure keyed by the schedule ID. Each user row carries the email,
 * Windows binding and report version ID that the permission check needs, and users who fail that
 * check are removed.
 */
using System;
using System.ComponentModel;

using FrameworkBase.Business.Attributes;
using FrameworkBase.Collections;

namespace LorsaZo.Business {
  #region ScheduleMailingUserClass
  [Serializable]
  [DBTable("", "rusrID")]
  public class ScheduleMailingUserClass : BATBusinessObjectBase {
    private string _Email;
    private bool _IsBindedToWindowsAccount;
    private int _ScheduleReportVersionID;
    private string _WindowsLogin;
    private string _WindowsDomain;

    public ScheduleMailingUserClass(int aID) : base(aID) {
    }

    #region init

    #endregion

    #region Property

    [DBField("usrEmail"), MaxLength(255)]
    public string Email {
      get { return _Email; }
      set { _Email = value; }
    }

    [DBField("usrIsBindedToWindowsAccount"), AllowNull(false), DefaultValue(false), Updatable(UpdateType.None)]
    public bool IsBindedToWindowsAccount {
      get { return _IsBindedToWindowsAccount; }
      set { _IsBindedToWindowsAccount = value; }
    }

    /// <summary>
    /// Report version checked against this user's permissions when the mailing list is pruned.
    /// </summary>
    [AllowNull(false), DBField("rverID"), Updatable(UpdateType.None)]
    public int ScheduleReportVersionID {
      get { return _ScheduleReportVersionID; }
      set { _ScheduleReportVersionID = value; }
    }

    [DBField("usrWindowsLogin"), MaxLength(50), Updatable(UpdateType.None)]
    public string WindowsLogin {
      get { return _WindowsLogin; }
      set { _WindowsLogin = value; }
    }

    [DBField("usrWindowsDomain"), MaxLength(50), Updatable(UpdateType.None)]
    public string WindowsDomain {
      get { return _WindowsDomain; }
      set { _WindowsDomain = value; }
    }

    #endregion

    #region Methods

    #region overrides

    #endregion

    #endregion
  }
  #endregion

  #region ScheduleMailingUsersClass
  [Serializable]
  public class ScheduleMailingUsersClass : BATBusinessCollectionBase {
    #region init
    /// <summary>
    /// Private, so instances come only through Get, and construction already performs the fetch and
    /// pruning.
    /// </summary>
    private ScheduleMailingUsersClass(int aScheduleID) : base(typeof(ScheduleMailingUserClass)) {
      SelectSP = "sprScheduleMailingUsers_SelectAll";
      Params.Add("@schID", aScheduleID);

      //first get schedule roles
      ScheduleRolesClass roles = new ScheduleRolesClass(aScheduleID);
      // Roles are read before the user fetch because the AD actions they add must be registered
      // before Fetch runs.
      roles.Fetch();
      //and check each role, if the role is bound to AD we must make group code execute
      foreach (ScheduleRoleClass role in roles.Values) {
        if (role.IsBindedToWindowsGroup) {
          PreExecuteActions.Add(new LorsaZo.Business.PreFetchActions.ADGroupUsersPreFetchAction(role.WindowsGroupName, role.WindowsDomain));
        }
      }
      // Runs the select with @schID and any AD group pre-fetch actions registered above.
      Fetch();

      //prune users that do not have permissions
      //go backwards
      for (int i = Count - 1; i >= 0; i--) {
        // The loop runs backwards so removals do not shift unvisited items; with 3 users, removing
        // index 2 leaves 0 and 1 in place.
        ScheduleMailingUserClass user = (ScheduleMailingUserClass)this[i];
        //if user has no permissions prune it out
        if (!ReportVersionClass.ReportPermissionCheck(user.ID, user.IsBindedToWindowsAccount, user.WindowsLogin, user.WindowsDomain, user.ScheduleReportVersionID)) {
          Remove(user.ID);
        }
      }
    }
    #endregion

    #region Properties
    #endregion

    #region Methods

    #region overrides
    /// <summary>
    /// Hides the base Get; the returned collection is already fetched and pruned.
    /// </summary>
    public static new ScheduleMailingUsersClass Get(int aScheduleID) {
      return new ScheduleMailingUsersClass(aScheduleID);
    }
    #endregion

    #endregion
  }
  #endregion

} //end of root namespace
