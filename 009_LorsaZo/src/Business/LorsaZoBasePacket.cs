using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using LorsaZo.Business.Interface;
using LorsaZo.Business.PreFetchActions;
using LorsaZo.Res;
using LorsaZo.Windows.Forms;
using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;

namespace LorsaZo.Business{
[global::System.Serializable()]
public class ReportPagesClass: BATBusinessCollectionBase, IReportPages
{
#region Private variables
/// <summary>
/// Stays 0 when the parameterless constructor is used.
/// </summary>
private readonly int _reportVersionID;
private int? _NonCustomPagesCount;
#endregion //Private variables
#region Constructor
/// <summary>
/// Конструктор коллекции страниц отчета
/// </summary>
public ReportPagesClass()
  : base(typeof(ReportPageClass))
{
  SelectSP = "sprReportPages_SelectAll";
  Sorted = false;
}
/// <summary>
/// Конструктор коллекции страниц отчета
/// </summary>
/// <param name="aReportVersionID">ID версии отчета</param>
public ReportPagesClass(int aReportVersionID)
  : this()
{
  // Kept for ReorderPages, which runs after every Save.
  _reportVersionID = aReportVersionID;
  Params.Add("@rpage_rverID", aReportVersionID);
}

/// <summary>
/// Конструктор коллекции страниц отчета
/// </summary>
/// <param name="aReportVersionID">ID версии отчета</param>
/// <param name="aUserID">ID пользователя</param>
public ReportPagesClass(int aReportVersionID, int aUserID)
  : this(aReportVersionID)
{
  // Narrows the selection to one user in addition to the report version.
  Params.Add("@Report_usrID", aUserID);
}
#endregion //Constructor
#region Methods
private void ReorderPages()
{
  DBParameterCollection dbParameterCollection = new DBParameterCollection();
  dbParameterCollection.Add("rverID", _reportVersionID);
  // Administrators send no user ID, and non-administrators send the active user's ID. With the
  // parameterless constructor the version ID sent is 0.
  if (!MideLia.IsAdminUser)
    dbParameterCollection.Add("usrID", MideLia.ActiveUserID);
  DataPortableBusinessCollection.ScalarExecute("sprReportPages_SortOrderUpdate", CommandType.StoredProcedure, dbParameterCollection);
}
#endregion //Methods
#region Overriden methods
/// <summary>
/// Создание нового элемента коллекции
/// </summary>
/// <returns></returns>
public override BusinessObjectBase New()
{
  var result = (ReportPageClass)base.New();
  // Trimmed so that a missing first or last name leaves no stray space. For example, "" and
  // "Smith" give "Smith".
  result.UserCreatedNameFull = string.Format("{0} {1}", MideLia.ActiveUser.UserInfo.UserNameFirst, MideLia.ActiveUser.UserInfo.UserNameLast).Trim();
  return result;
}
/// <summary>
/// Сохранение состояния страниц отчета
/// </summary>
public override void Save()
{
  // New items get their quick-dirty flag cleared first because base.Save writes them in full, so
  // they must never also go through QuickUpdate.
  foreach (ReportPageClass item in NewItems)
    item.IsQuickDirty = false;
  foreach (ReportPageClass item in base.Values)
  {
    // A QuickUpdate runs only for items that are not fully dirty, are flagged quick-dirty and are
    // not deleted in the database. Fully dirty items are left to base.Save, so an item is never
    // written twice.
    if ((!item.IsDirty) && (item.IsQuickDirty) && (!item.DeletedCheck()))
      item.QuickUpdate();
    // The flag is reset on every item, including skipped and deleted ones, so a failed or skipped
    // quick update is not retried on the next Save.
    item.IsQuickDirty = false;
  }
  base.Save();
  // Runs after base.Save so that the sort order is recomputed over pages that were just inserted
  // or deleted.
  ReorderPages();
}
#endregion //Overriden methods
#region Properties
/// <summary>
/// Количество всех некастомных страниц, недоступных администратору отчета
/// </summary>
public int NonCustomPagesCount
{
  get
  {
    // Administrators always get 0, and for them the cache is never filled.
    if (MideLia.IsAdminUser)
      return 0;
    // Lazy load
    if (!_NonCustomPagesCount.HasValue)
    {
      _NonCustomPagesCount = 0;
      foreach (ReportPageClass item in Values)
      {
        if (!item.IsCustom)
          _NonCustomPagesCount = _NonCustomPagesCount + 1;
      }
    }
    return _NonCustomPagesCount.Value;
  }
}

/// <summary>
/// Список страниц поддерживает новый функционал нумерации страниц и управления их видимостью
/// Редакция, закладки, заголовки, размеры и константы
/// </summary>
public override bool SupportsNewFeatures
{
  get
  {
    return true;
  }
}
#endregion //Properties
}
}
namespace LorsaZo.Business{
/// <summary>
/// Коллекция отчетов
/// </summary>
[global::System.Serializable()]
public class ReportsClass
  : BATBusinessCollectionBase
{
#region Constructor
/// <summary>
/// Конструктор коллекции отчетов
/// </summary>
public ReportsClass()
  : base(typeof(ReportClass))
{
  SelectSP = "sprReports_SelectAll";
}
/// <summary>
/// Конструктор коллекции отчетов
/// </summary>
/// <param name="aReportFolderID">id папки с отчетами</param>
/// <param name="aUserID">id пользователя</param>
public ReportsClass(int aReportFolderID, int aUserID)
  : this()
{
  Params.Add("@rpt_rpfID", aReportFolderID);
  // Both the folder and the user ID are sent to the select procedure.
  Params.Add("@userID", aUserID);
}
#endregion //Constructor
}
}
namespace LorsaZo.Business{
/// <summary>
/// Ссылка на дополнительный отчет
/// </summary>
[DBTable("tblReportUrls", "rurlID")]
[global::System.Serializable()]
public class ReportUrlClass : BATLoggedBOBase
{
#region Private variables
private string _Content;
private string _Notes;
private int _Number;
private int _ReportID;
private ReportUrlStatus _Status;
#endregion //Private variables
#region Constructor
/// <summary>
/// Конструктор ссылки на дополнительный отчет
/// </summary>
/// <param name="aID"> ID ссылки </param>

public ReportUrlClass(int aID) : base(aID) {
  DeletedCheckSP = "sprReportUrl_DeletedCheck";
  DeleteSP = "sprReportUrl_Delete";
  SelectSP = "sprReportUrl_Select";
  UpdateSP = "sprReportUrl_Update";
}
#endregion //Constructor
#region Properties
/// <summary>
/// Адрес и заголовок дополнительного отчёта
/// </summary>
[DBField("rurlContent"), AllowNull(false), MaxLength(1024)]
public string Content {
  get { return _Content; }
  set {
    _Content = value; 
  }
}

/// <summary>
///  Описание
/// </summary>
[DBField("rurlNotes"), MaxLength(1024)]
public string Notes {
  get { return _Notes; }
  set {
    _Notes = value; 
  }
}

/// <summary>
///  Номер ссылки
/// </summary>
[Updatable(UpdateType.Insert), AutoGenerated(true)]
[DBField("rurlNumber")]
public int Number {
  get { return _Number; }
  set {
    _Number = value; 
  }
}

/// <summary>
/// ID отчета
/// </summary>
[DBField("rurl_rptID"), AllowNull(false)]
public int ReportID {
  get { return _ReportID; }
  set {
    _ReportID = value; 
  }
}

/// <summary>
/// Статус ссылки
/// </summary>
[DBField("rurlStatus"), AllowNull(false), DefaultValue(1)]
public ReportUrlStatus Status {
  get { return _Status; }
  set {
    _Status = value; 
  }
}

#endregion //Properties
}
}
namespace LorsaZo.Business{
/// <summary>
/// Коллекция ссылок на дополнительный отчет
/// </summary>
[global::System.Serializable()]
public class ReportUrlsClass
  : BATBusinessCollectionBase
{
#region Constructor
/// <summary>
/// Конструктор коллекции ссылок на дополнительный отчет
/// </summary>
public ReportUrlsClass()
  : base(typeof(ReportUrlClass))
{
  SelectSP = "sprReportUrls_SelectAll";
}
#endregion //Constructor
}
}
namespace LorsaZo.Business{
/// <summary>
/// Доверитель
/// </summary>
[DBTable("tblReportUsers", "rusrID")]
[global::System.Serializable()]
public class ReportUserClass
  : UserClass
{
#region Private variables
private DateTime _DateExpire;
private int _DesignerProfileID  ;
private object _DesignerSettings;
private string _SecurityHandle;
private string _SecurityRole;
/// <summary>
/// Starts as true, so a new user's own SecurityRole is passed on by ASRolesGet unless this is
/// turned off.
/// </summary>
private bool _UseInSecurity = true;
private int _UserID;
#endregion //Private variables
#region Constructors
/// <summary>
/// The parameterless form passes -1 as the ID.
/// </summary>
public ReportUserClass(): this(-1){}
/// <summary>
/// Конструктор доверителя
/// </summary>
/// <param name="aID"> ID доверителя</param>
public ReportUserClass(int aID) : base(aID) {
	DeleteSP = "sprReportUser_Delete";
	SelectSP = "sprReportUser_Select";
	UpdateSP = "sprReportUser_Update";
}
#endregion //Constructors
#region Overriden Methods

/// <summary>
/// Начало удаления доверителя
/// </summary>
/// <returns></returns>
protected override DataPortalParameter[] DeleteProcessBegin()
{
  var result = base.DeleteProcessBegin();
  // The output parameter is added to the first parameter set, and DeleteProcessEnd reads it back.
  result[0].DBParameters.Add(new DBParameter("@Deleted", ParameterDirection.Output, DbType.Boolean));
  return result;
}

/// <summary>
/// Окончание удаления пользователя
/// </summary>
/// <param name="aDataPortalResult">результат DataPortalResult</param>
/// <returns>возвращаемый объект</returns>
protected override object DeleteProcessEnd(DataPortalResult aDataPortalResult)
{
  // The delete procedure reports through @Deleted whether the row was removed. If an existing user
  // was not removed, the user is only marked deleted and null is returned. New users, or rows that
  // were removed, go through the base handling.
  if((!IsNew) && (!(bool)aDataPortalResult.DBParameters["@Deleted"].Value))
    Status = UserStatus.usDeleted;
  else
    return base.DeleteProcessEnd(aDataPortalResult);
  return null;
}

/// <summary>
/// Начало обновления пользователя
/// </summary>
/// <returns>специфичные параметры запроса к БД</returns>
protected override DataPortalParameter[] UpdateProcessBegin(out int aIndex)
{
  // The report-user limit is applied only when restrictions exist and limit report users.
  // Otherwise the base parameters are sent unchanged.
  if (MideLia.Restrictions != null && MideLia.Restrictions.ReportUsersCountLimited)
  {
    DataPortalParameter[] result = base.UpdateProcessBegin(out aIndex);
    // Passes the allowed count, the table and column that are counted, and the message key to use
    // when the limit is exceeded.
    DataPortalParameterModify(result[0],
        MideLia.Restrictions.ReportUsersCount,
        "tblReportUsers",
        "rusr_usrID",
        "<<!REPORT_USER_COUNT_OVERFLOW!>>");
    return result;
  }
  return base.UpdateProcessBegin(out aIndex);
}
#endregion //Overriden Methods
#region Properties
/// <summary>
/// Хранимая процедура смены пароля
/// </summary>
protected override string ChangePasswordSP
{
  get
  {
    return "sprReportUser_ChangePassword";
  }
}
#endregion //Properties

#region Methods
/// <summary>
/// Возвращает полное имя пользователя (включая домен)
/// </summary>
public string ASEffectiveUserNameGet()
{
  // Loads the user on first use so that the Windows binding and the login fields are available.
  if (!IsFetched)
    Fetch();
  // Users without a Windows account get null, not an empty string.
  if(IsBindedToWindowsAccount)
    return FullWinName;
  return null;
}

/// <summary>
/// Возвращает роли пользователя
/// </summary>
public string ASRolesGet()
{
  if (!IsFetched)
    Fetch();
  var result = new StringBuilder();
  // The user's own role comes first and is included only when UseInSecurity is set. It defaults to
  // true for new objects.
  if(UseInSecurity)
    result.Append(string.Format("{0},", SecurityRole));
  // Users bound to a Windows account also get roles resolved through their login and domain.
  var roles = IsBindedToWindowsAccount ? new RolesClass(ID, WindowsLogin, WindowsDomain) : new RolesClass(ID);
  roles.Fetch();
  foreach(RoleClass role in roles.Values)
  {
    if(role.UseInSecurity)
      result.Append(string.Format("{0},", role.SecurityRole));
  }
  // Removes the trailing comma. For example, own role "A" and group role "B" give "A,B". With no
  // roles the result is an empty string.
  if(result.Length > 0)
    result.Remove(result.Length - 1, 1);
  return result.ToString();
}

/// <summary>
/// Возвращает роли пользователя
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public static string ASRolesGet(int aUserID)
{
  return new ReportUserClass(aUserID).ASRolesGet();
}

/// <summary>
/// Возвращает сгенерированный пароль
/// </summary>
/// <returns>Пароль</returns>
public static string RandomPasswordGet()
{
  string result = string.Empty;
  using (var rng = new RNGCryptoServiceProvider())
  {
    var buffer = new byte[4];
    // Adds one letter per pass, so the result is exactly 8 lowercase letters.
    while (result.Length < 8)
    {
      rng.GetBytes(buffer);
      // Each letter comes from 4 random bytes reduced modulo 26. For example, 27 % 26 = 1 gives
      // 'b'.
      result = result + (char)('a' + (int)(BitConverter.ToUInt32(buffer, 0) % 26));
    }
  }
  return result;
}

/// <summary>
/// Возвращает список ролей, которым принадлежит пользователь
/// </summary>
public IList RoleIDsGet()
{
  if (!IsFetched)
    Fetch();
  // The list holds Int32 role IDs and is empty when the user has no roles.
  IList result = new List<Int32>();
  RolesClass roles = IsBindedToWindowsAccount ? new RolesClass(ID, WindowsLogin, WindowsDomain) : new RolesClass(ID);
  roles.Fetch();
  foreach (RoleClass role in roles.Values)
    result.Add(role.ID);
  return result;
}

/// <summary>
/// Возвращает список ролей, которым принадлежит пользователь
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public static IList RoleIDsGet(int aUserID)
{
  return new ReportUserClass(aUserID).RoleIDsGet();
}
#endregion Methods
#region Business Properties

/// <summary>
///  Дата окончания периода действия версии пользователя 
/// </summary>
[DBField("rusrDateExpire")]
public DateTime DateExpire {
  get { return _DateExpire; }
  set {
    _DateExpire = value; 
  }
}

/// <summary>
///  Идентификатор профиля
/// </summary>
[DBField("rusr_dpID"), AllowNull(false), DefaultValue(0)]
public int DesignerProfileID {
  get { return _DesignerProfileID; }
  set {
    _DesignerProfileID = value; 
  }
}

/// <summary>
///  Произвольные настройки для дизайнера
/// </summary>
[DBField("rusrDesignerSettings"), AllowNull(false)]
public object DesignerSettings {
  get { return _DesignerSettings; }
  set {
    _DesignerSettings = value; 
  }
}

/// <summary>
///  Дескриптор должности
/// </summary>
[DBField("rusrSecurityHandle"), Updatable(UpdateType.Insert), MaxLength(50)]
public string SecurityHandle {
  get { return _SecurityHandle; }
  set {
    _SecurityHandle = value; 
  }
}

/// <summary>
///  Роли в схеме безопасности
/// </summary>
[DBField("rusrSecurityRole"), Updatable(UpdateType.Insert), MaxLength(100)]
public string SecurityRole {
  get { return _SecurityRole; }
  set {
    _SecurityRole = value; 
  }
}

/// <summary>
///  Признак передачи данных о доверителе модулям безопасности
/// </summary>
[DBField("rusrUseInSecurity"), AllowNull(false)]
public bool UseInSecurity {
  get { return _UseInSecurity; }
  set {
    _UseInSecurity = value; 
  }
}

/// <summary>
///  Идентификатор пользователя 
/// </summary>
[DBField("rusr_usrID"), Updatable(UpdateType.Insert), AllowNull(false)]
public int UserID {
  get { return _UserID; }
  set {
    _UserID = value; 
  }
}
#endregion //Business Properties
}
}
namespace LorsaZo.Business{
/// <summary>
/// Параметр доверителя
/// </summary>
[DBTable("tblParams", "prmID")]
[global::System.Serializable()]
public class ReportUserParameterClass : BATBusinessObjectBase
{
#region Private variables
private string _Applicable;
private string _Name;
private string _Notes;
private int _ReportUserID;
#endregion //Private variables
#region Constructors
/// <summary>
/// Конструктор параметра доверителя
/// </summary>
/// <param name="aID">Id в базе</param>
public ReportUserParameterClass(int aID): base(aID)
{
	SelectSP = "sprReportUserParameter_Select";
}
#endregion //Constructors
#region Overriden Methods
/// <summary>
/// Начало фетча параметра доверителя
/// </summary>
/// <returns></returns>
protected override DataPortalParameter[] FetchProcessBegin()
{
  DataPortalParameter[] result = base.FetchProcessBegin();
  // The select procedure receives the report user ID, so ReportUserID must be set before Fetch. If
  // it is not set, 0 is sent.
  result[0].DBParameters.Add("@rurl_rusrID", _ReportUserID);
  return result;
}
#endregion //Overriden Methods
#region Business Properties
/// <summary>
///  Применимость к параметру
/// </summary>
[DBField("Applicable"), MaxLength(4000)]
public string Applicable {
  get { return _Applicable; }
  set {
    _Applicable = value; 
  }
}

/// <summary>
///  Имя
/// </summary>
[DBField("prmName"), MaxLength(255)]
public string Name {
  get { return _Name; }
  set {
    _Name = value; 
  }
}

/// <summary>
///  Примечание
/// </summary>
[DBField("prmNotes"), MaxLength(1024)]
public string Notes {
  get { return _Notes; }
  set {
    _Notes = value; 
  }
}

/// <summary>
///  ID доверителя
/// </summary>
[DBField("rurl_rusrID")]
public int ReportUserID {
  get { return _ReportUserID; }
  set {
    _ReportUserID = value; 
  }
}
#endregion //Business Properties
}
}
namespace LorsaZo.Business{
/// <summary>
/// Значения параметров доверителя
/// </summary>
[DBTable("tblReportUserParamLinks", "pdlID")]
[global::System.Serializable()]
public class ReportUserParameterLookupClass
  : BATNonEditableBOBase
{
#region Private variables
private bool _Applicable;
private int _ParameterID;
private string _ParameterCaption;
private string _ParameterIDValue;
private int _ReportUserID;
#endregion //Private variables
#region Constructor
/// <summary>
/// Конструктор значения параметра
/// </summary>
/// <param name="aID">ID значения параметра</param>
public ReportUserParameterLookupClass(int aID) : base(aID) {
  UpdateSP = "sprReportUserParameterLookup_Update";
}
#endregion //Constructor
#region Business Properties
/// <summary>
///  Применимость значения
/// </summary>
[DBField("upl_applicable"), AllowNull(false), Updatable(UpdateType.Insert)]
public bool Applicable {
  get { return _Applicable; }
  set {
    _Applicable = value; 
  }
}

/// <summary>
/// ID параметра
/// </summary>
[DBField("pdl_prmID"), AllowNull(false)]
public int ParameterID {
  get { return _ParameterID; }
  set {
    _ParameterID = value; 
  }
}

/// <summary>
///  Значение параметра
/// </summary>
[DBField("pdlCaptionValue"), MaxLength(1024), AllowNull(false), Updatable(UpdateType.Insert)]
public string ParameterCaption {
  get { return _ParameterCaption; }
  set {
    _ParameterCaption = value; 
  }
}

/// <summary>
/// Значение ID параметра
/// </summary>
[DBField("pdlIDValue"), AllowNull(false), Updatable(UpdateType.Insert), MaxLength(400)]
public string ParameterIDValue {
  get { return _ParameterIDValue; }
  set {
    _ParameterIDValue = value; 
  }
}

/// <summary>
///  ID доверителя
/// </summary>
[DBField("upl_rusrID"), AllowNull(false)]
public int ReportUserID {
  get { return _ReportUserID; }
  set {
    _ReportUserID = value; 
  }
}
#endregion //Business Properties
}
}
namespace LorsaZo.Business{
/// <summary>
/// Коллекция значений параметров доверителя
/// </summary>
[global::System.Serializable()]
public class ReportUserParameterLookupsClass
  : BATBusinessCollectionBase
{
#region Constructor
/// <summary>
/// Конструктор коллекции значений параметра
/// </summary>
public ReportUserParameterLookupsClass()
  : base(typeof(ReportUserParameterLookupClass))
{
  DeleteSP = "sprReportUserParameterLookups_DeleteAll";
  SelectSP = "sprReportUserParameterLookups_SelectAll";
}

/// <summary>
/// Конструктор коллекции значений параметра
/// </summary>
/// <param name="aReportUserID">ID доверителя</param>
/// <param name="aPermissionID">ID параметра</param>
public ReportUserParameterLookupsClass(int aReportUserID, int aPermissionID)
  : this()
{
  // Both the report user and the parameter ID filter the values. The same collection is also the
  // one that is deleted as a whole through DeleteSP.
  Params.Add(new DBParameter("@upl_rusrID", aReportUserID));
  Params.Add(new DBParameter("@pdl_prmID", aPermissionID));
}
#endregion //Constructor
}
}
namespace LorsaZo.Business{
/// <summary>
/// Коллекция параметров доверителя
/// </summary>
[global::System.Serializable()]
public class ReportUserParametersClass
  : BATBusinessCollectionBase
{
#region Private Constructor
/// <summary>
/// Конструктор коллекции параметров доверителя
/// </summary>
private ReportUserParametersClass()
  : base(typeof(ReportUserParameterClass))
{
  SelectSP = "sprReportUserParameters_SelectAll";
}
/// <summary>
/// Конструктор коллекции параметров доверителя. Будут загружены только параметры, доступные для этого доверителя
/// </summary>
public ReportUserParametersClass(ReportUserClass aReportUser)
  : this()
{
  Params.Add("@rurl_rusrID", aReportUser.ID);
  // A pre-fetch action is always added. Users without a Windows account pass null login and
  // domain, not no action.
  if (aReportUser.IsBindedToWindowsAccount)
    PreExecuteActions.Add(new ADGroupsPreFetchAction(aReportUser.WindowsLogin, aReportUser.WindowsDomain));
  else
    PreExecuteActions.Add(new ADGroupsPreFetchAction(null,null));
}
#endregion //Private Constructor
}
}
