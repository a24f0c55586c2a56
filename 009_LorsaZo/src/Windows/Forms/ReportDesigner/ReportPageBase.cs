/*
 * Backs an OLAP report designer page: it keeps the page's drag-and-drop item controls, saved
 * settings, undo history and refresh state in step, and runs drill, hide, set-conversion,
 * drillthrough and URL actions against the cube. Control actions rewrite a control's XML
 * configuration through the configurator helpers, swap controls when a set becomes a selection,
 * then call OnEventChangedConfiguration, which refreshes data through DataUpdate. Each settled
 * change is serialized by SettingsSave and pushed into the UpdateManager for undo and redo, but
 * only while the page-state stack shows psNormal. Settings loading validates either on a worker
 * thread or inline, and the warnings are held until ValidationReportShow displays them. PageLoad
 * must run before the page is treated as loaded; derived pages supply settings I/O, MDX text,
 * options and the concrete controls.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using FormsFramework.Common.Actions;
using FormsFramework.Common.Module;
using FormsFramework.Windows.Forms;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using LorsaZo;
using LorsaZo.AppSettings;
using LorsaZo.Business.Interface;
using LorsaZo.Business.Settings;
using LorsaZo.EventArguments;
using LorsaZo.Exceptions;
using LorsaZo.Log;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using LorsaZo.Windows.Forms.Description;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.Validation;
using OlapFramework;
using OlapFramework.Common.AbortableThreadPools;
using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFramework.Utils.Download;
using OlapFormsFramework;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using ICSharpCode.SharpZipLib.Zip;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
  /// <summary>
  /// Abstract page. Derived classes implement settings load and save, MDX text, action dispatch and
  /// the concrete drag controls, and this class supplies the shared action flows and the undo and
  /// update bookkeeping.
  /// </summary>
  public abstract class ReportPageBase : ModuleBase, IDesignerPage, IUpdatable, IActionListener
  {
    /// <summary>
    /// Carries the inputs of one background execute job. The id passed to the base is the job key
    /// used with the abortable thread pool, and the stream is the destination that the download
    /// callback reports progress for.
    /// </summary>
    protected class ExecuteRequestParameter : ThreadParameter
    {
      public ExecuteRequestParameter(string aID, WaitHandle aCancelDownloadEvent
        , EventHandlerDownloadProgressChanged aDownloadCallback, Stream aStream
        , string aExecuteJobID)
        : base(aID)
      {
        CancelDownloadEvent = aCancelDownloadEvent;
        DownloadCallback = aDownloadCallback;
        Stream = aStream;
        ExecuteJobID = aExecuteJobID;
      }

      public WaitHandle CancelDownloadEvent { get; private set; }
      public EventHandlerDownloadProgressChanged DownloadCallback { get; private set; }
      public string ExecuteJobID { get; private set; }
      public Stream Stream { get; private set; }
    }

    /// <summary>
    /// Result of an execute job. Each typed constructor stores its exception only in its own
    /// property and does not pass it to the base, so a consumer has to test each property to find
    /// out how the job failed.
    /// </summary>
    protected class ExecuteRequestResult : ThreadResult
    {
      public ExecuteRequestResult(Exception aException):base(aException)
      {
      }

      public ExecuteRequestResult(ExceptionOlapDataPortalExecutor aException)
      {
        ExceptionExecutor = aException;
      }

      public ExecuteRequestResult(Exception aException,object aData):base(aException)
      {
        Data = aData;
      }

      public ExecuteRequestResult(ExceptionPageValidation aExceptionValidation)
      {
        ExceptionValidation = aExceptionValidation;
      }

      public ExecuteRequestResult(WebException aExceptionWeb)
      {
        ExceptionWeb = aExceptionWeb;
      }

      public ExecuteRequestResult(ZipException aExceptionZip)
      {
        ExceptionZip = aExceptionZip;
      }

      public ExecuteRequestResult(ExceptionASReturnedErrorsInMDDataSet aException)
      {
        ExceptionMDDataSetError = aException;
      }

      public object Data { get; private set; }
      public ExceptionOlapDataPortalExecutor ExceptionExecutor { get; private set; }
      public ExceptionASReturnedErrorsInMDDataSet ExceptionMDDataSetError { get; private set; }
      public ExceptionPageValidation ExceptionValidation { get; private set; }
      public WebException ExceptionWeb { get; private set; }
      public ZipException ExceptionZip { get; private set; }
    }

    /// <summary>
    /// Inputs of the keep-alive loop in PingExecute. PingID is the session handed to
    /// MDXExecuter.Ping, and PingInterval is in seconds.
    /// </summary>
    protected class PingParameter : ThreadParameter
    {
      public PingParameter(string aID, string aPingID, int aPingInterval) : base(aID)
      {
        PingInterval = aPingInterval;
        PingID = aPingID;
      }

      public string PingID { get; private set; }
      public int PingInterval { get; private set; }
    }

    /// <summary>
    /// Outcome of the ping loop. It is null-exception when the loop ended by thread abort and
    /// carries the MDX exception otherwise.
    /// </summary>
    protected class PingResult : ThreadResult
    {
      public PingResult(Exception aException)
        : base(aException)
      {
      }

      /// <summary>
      /// Searches the stored exception chain for a WebException, so callers can tell network
      /// failures apart from other ping errors.
      /// </summary>
      public WebException ExceptionWeb
      {
        get { return FrameworkBase.Utils.ExceptionUtils.InnerWebExceptionFind(Exception); }
      }
    }

    /// <summary>
    /// Resource keys, each equal to its own name, looked up through StringGet or
    /// ResourceUtils.StringGet to get localized message text.
    /// </summary>
    protected const string Common_MSG_SetConvertToSelectionQuestion = "Common_MSG_SetConvertToSelectionQuestion";
    protected const string ReportPageBase_DrillBy_NotImpossible = "ReportPageBase_DrillBy_NotImpossible";
    protected const string ReportPageBase_Drillthrough_CalculatedMember = "ReportPageBase_Drillthrough_CalculatedMember";
    protected const string ReportPageBase_Drillthrough_ContextError = "ReportPageBase_Drillthrough_ContextError";
    protected const string ReportPageBase_Drillthrough_Errors = "ReportPageBase_Drillthrough_Errors";
    protected const string ReportPageBase_Drillthrough_Timeout = "ReportPageBase_Drillthrough_Timeout";
    protected const string ReportPageBase_MSG_ExceptionMDDataSetError = "ReportPageBase_MSG_ExceptionMDDataSetError";
    protected const string ReportPageBase_MSG_ExceptionMDXExecution = "ReportPageBase_MSG_ExceptionMDXExecution";
    protected const string ReportPageBase_MSG_ExceptionTokenMDXExecution = "ReportPageBase_MSG_ExceptionTokenMDXExecution";
    protected const string ReportPageBase_MSG_ExceptionTokenMDXExecution_MoreInfo = "ReportPageBase_MSG_ExceptionTokenMDXExecution_MoreInfo";
    protected const string ReportPageBase_MSG_MemberNotExistsInCube = "ReportPageBase_MSG_MemberNotExistsInCube";
    protected const string ReportPageBase_MSG_SetConvertToSelectionError = "ReportPageBase_MSG_SetConvertToSelectionError";
    protected const string ReportPageBase_MSG_SetConvertToSelectionError_EmptySet = "ReportPageBase_MSG_SetConvertToSelectionError_EmptySet";
    protected const string ReportPageBase_MSG_SelectLevel = "ReportPageBase_MSG_SelectLevel";
    protected const string ReportPageBase_OlapAction_CalculatedMemberContextError = "ReportPageBase_OlapAction_CalculatedMemberContextError";
    protected const string ReportPageBase_URL_Report_Action_CalculatedMember = "ReportPageBase_URL_Report_Action_CalculatedMember";
    protected const string ReportPageBase_URL_Report_Action_Errors = "ReportPageBase_URL_Report_Action_Errors";
    /// <summary>
    /// Action keys passed to ActionPerform, which derived pages implement; DataUpdate and MDXShow
    /// send ACTION_DATA_UPDATE and ACTION_DATA_SHOW_MDX.
    /// </summary>
    protected const string ACTION_DATA_AUTO = "Auto";
    protected const string ACTION_DATA_SHOW_MDX = "ShowMDX";
    protected const string ACTION_DATA_UPDATE = "Update";
    protected const string ACTION_OLAP_ACTION = "OlapAction";
    /// <summary>
    /// Compared as a string with column 2 of a drillthrough error row to choose the context-error
    /// message over the generic error list.
    /// </summary>
    protected const string EXCEPTION_DRILLTHROUGH_CONTEXT_ERROR_CODE = "-2147217900";
    protected const int EXCEPTION_TOKEN_ERROR_CODE = -1056047099;
    /// <summary>
    /// Job ids used as keys in the abortable thread pool for the execute and ping jobs.
    /// </summary>
    protected const string JOB_ID_RESULTGET = "ExecuteRequest";
    protected const string JOB_ID_PING = "PingExecutor";
    public const string ACTION_VIEV_ALL_SHOW = "ShowAll";
    public const string ACTION_VIEV_ALL_HIDE = "HideAll";

    private readonly ActionCollection actions;
    private readonly AppSettings.BATPrivateRegSettings regSettings = AppSettings.BATPrivateRegSettings.Instance;
    /// <summary>
    /// Page-state stack. The constructor seeds it with psNormal and only psUpdating entries are
    /// ever popped, so Peek always has an element. Settings events fire only when psNormal is on
    /// top.
    /// </summary>
    private readonly Stack<PageState> currentState = new Stack<PageState>();
    private readonly SelectorCalculatedMemberCollection calculatedMembers;
    private readonly Dictionary<string, CalculationMDX> calculatedMembersMDXInfo;
    private readonly Designer designer;
    private readonly DesignerDimensionCollection dimensions;
    private List<string> initParams;
    /// <summary>
    /// Set when a data refresh is owed but was postponed, for example a calculation change on a
    /// page that is not selected. DataLoad consumes it.
    /// </summary>
    private bool initializeData;
    private readonly DesignerMeasureCollection measures;
    /// <summary>
    /// Defaults to true so the first DataLoad also fetches init parameters.
    /// </summary>
    private bool initializeParams = true;
    private readonly DesignerPropertyCollection properties;
    private readonly IReport report;
    private readonly IReportPage reportPage;
    private readonly IReportVersion reportVersion;
    /// <summary>
    /// One-shot refresh mode read by the parameterless DataUpdate and reset to ubDefault after
    /// every use.
    /// </summary>
    private UpdateBehavior updateBehavior = UpdateBehavior.ubDefault;
    private readonly DesignerSetCollection sets;
    /// <summary>
    /// Undo and redo history of serialized settings strings, compared with SettingsCompare.
    /// </summary>
    private readonly UpdateManager updateManager;
    /// <summary>
    /// Lazily created temp file path. Dispose deletes it together with tmpStream.
    /// </summary>
    private string tmpFile;
    private Stream tmpStream;
    /// <summary>
    /// Nesting counter for suspended data updates. CanUpdateData is true only while it is zero or
    /// below, so every Suspend needs a matching Resume.
    /// </summary>
    private int updateDataSuspendCount;
    private readonly List<string> dimensionsRestrictions;
    private readonly List<string> measuresRestrictions;
    private readonly List<string> kPIsRestrictions;
    private AbortableThreadPool abortableThreadPool;
    private Dictionary<string, KeyRangeInfo> keyRangeInfos;
    private bool canChangeStructure;
    /// <summary>
    /// isPageLoad is set once PageLoad finishes. isPageLoading guards against re-entry while
    /// PageLoad is running.
    /// </summary>
    private bool isPageLoad;
    private bool isPageLoading;
    private bool isSelected;
    private PageConfigurationBase pageConfiguration;

    /// <summary>
    /// Registration is kept in the component's Events list, and the virtual Add and Remove hooks
    /// let derived pages react when a listener subscribes or unsubscribes.
    /// </summary>
    public event EventHandlerActionsRequired EventActionsRequired
    {
      add { Events.AddHandler(EventActionsRequired_UID, value); EventActionsRequiredAdd(value); }
      remove { Events.RemoveHandler(EventActionsRequired_UID, value); EventActionsRequiredRemove(value); }
    }
    public event EventHandler EventOptionsChanged
    {
      add { Events.AddHandler(EventOptionsChanged_UID, value); }
      remove { Events.RemoveHandler(EventOptionsChanged_UID, value); }
    }
    public event EventHandler EventSettingsChanged
    {
      add { Events.AddHandler(EventSettingsChanged_UID, value); }
      remove { Events.RemoveHandler(EventSettingsChanged_UID, value); }
    }
    /// <summary>
    /// Static keys identifying each event in the Events list. They are shared by all instances,
    /// which is correct because each instance has its own list.
    /// </summary>
    private static readonly object EventActionsRequired_UID = new object();
    private static readonly object EventOptionsChanged_UID = new object();
    private static readonly object EventSettingsChanged_UID = new object();
    /// <summary>
    /// Raised directly by EventTestMDXPropertyChangedRaise whenever settings are modified or saved.
    /// </summary>
    protected EventHandler<EventArgsTestMDXPropertyChanged> EventTestMDXPropertyChanged;

    public ReportPageBase(Designer aDesigner, DesignerMeasureCollection aMeasures, DesignerDimensionCollection aDimensions
      , DesignerSetCollection aSets, DesignerPropertyCollection aProperties, SelectorCalculatedMemberCollection aCalculatedMembers
      , Dictionary<string, CalculationMDX> aCalculatedMembersMDXInfo, ModuleShowInfo aShowInfo, IReportPage aReportPage
      , IReport aReport, IReportVersion aReportVersion, bool aCanChangeStructure):base(aShowInfo)
    {
      // SettingsCompare is virtual, so a derived page can change how the undo history decides
      // whether two settings strings are the same state.
      updateManager = new UpdateManager(SettingsCompare);
      actions = new ActionCollection(this);
      // Seeds the base psNormal state that UpdateEnd and UpdateDone test against.
      currentState.Push(PageState.psNormal);
      calculatedMembers = aCalculatedMembers;
      calculatedMembersMDXInfo = aCalculatedMembersMDXInfo;
      CanChangeStructure = aCanChangeStructure;
      reportPage = aReportPage;
      designer = aDesigner;
      report = aReport;
      reportVersion = aReportVersion;
      measures = aMeasures;
      dimensions = aDimensions;
      sets = aSets;
      properties = aProperties;

      // The restriction lists are read from the designer once, at construction.
      dimensionsRestrictions = aDesigner.DimensionsRestrictions;
      measuresRestrictions = aDesigner.MeasuresRestrictions;
      kPIsRestrictions = aDesigner.KPIsRestrictions;
    }

    #region public properties
    public ActionCollection Actions
    {
      get { return actions; }
    }

    public SelectorCalculatedMemberCollection CalculatedMembers
    {
      get { return calculatedMembers; }
    }

    /// <summary>
    /// Until PageLoad has completed this reports true without consulting the designer, so
    /// validation during construction or loading never reports calculated members as invalid.
    /// </summary>
    public bool CalculatedMembersValidate
    {
      get
      {
        if (isPageLoad)
        {
          return designer.CalculatedMembersValidate; 
        }
        else
        {
          return true;
        }
      }
    }

    public bool CanChangeStructure
    {
      get { return canChangeStructure; } 
      protected set { canChangeStructure = value; }
    }

    public virtual PageConfigurationBase Configuration
    {
      get { return pageConfiguration; }
      protected set { pageConfiguration = value; }
    }

    public bool InitializeData
    {
      get { return initializeData; }
      set { initializeData = value; }
    }

    public bool InitializeParameters
    {
      get { return initializeParams; }
      set { initializeParams = value; }
    }

    /// <summary>
    /// The setter ignores null and the same list instance. A different list is recorded in the undo
    /// history through UpdateDone(true), which only takes effect while the page state is psNormal.
    /// </summary>
    public List<string> InitParams
    {
      get { return initParams; }
      set 
      {
        if (value != null)
        {
          if (!ReferenceEquals(initParams, value))
          {
            initParams = value;
            ((IUpdatable)this).UpdateDone(true);            
          }
        }
      }
    }

    public bool IsPageLoad
    {
      get { return isPageLoad; }
    }

    public bool IsSelected
    {
      get { return isSelected; }
      protected set { isSelected = value; }
    }

    public DesignerMeasureCollection Measures
    {
      get { return measures; }
    }

    /// <summary>
    /// Tied to the control's Enabled flag: a disabled page is reported as read-only.
    /// </summary>
    public bool ReadOnly
    {
      get { return !Enabled; }
    }

    public DesignerSetCollection Sets
    {
      get { return sets; }
    }

    public Stream TmpFileNameStream
    {
      get { return tmpStream; }
      protected set { tmpStream = value; }
    }
    #endregion

    #region protected properties
    /// <summary>
    /// Created on first use, so pages that never start a background job never allocate a pool.
    /// </summary>
    protected AbortableThreadPool AbortableThreadPool
    {
      get { return abortableThreadPool ?? (abortableThreadPool = new AbortableThreadPool()); }
    }

    protected Dictionary<string, CalculationMDX> CalculatedMembersMDXInfo
    {
      get { return calculatedMembersMDXInfo; }
    }

    protected Designer Designer
    {
      get { return designer; }
    }

    protected DesignerDimensionCollection Dimensions
    {
      get { return dimensions; }
    }

    protected virtual string FirstMeasure
    {
      get { return null; }
    }

    protected Dictionary<string, KeyRangeInfo> KeyRangeInfos
    {
      get {return keyRangeInfos; }
      set { keyRangeInfos = value; }
    }

    public DesignerPropertyCollection Properties
    {
      get { return properties; }
    }

    protected AppSettings.BATPrivateRegSettings RegSettings
    {
      get { return regSettings; }
    }

    protected IReport Report
    {
      get { return report; }
    }

    protected IReportPage ReportPage
    {
      get { return reportPage; }
    }
    
    protected IReportVersion ReportVersion
    {
      get { return reportVersion; }
    }

    /// <summary>
    /// On first access it takes a new path from FileTemp.Get and ensures its folder exists. Later
    /// accesses return the same path until Dispose clears it.
    /// </summary>
    protected string TmpFileName
    {
      get
      {
        if (tmpFile == null)
        {
          tmpFile = FileTemp.Get();
          SystemUtils.FolderCreatedEnsure(tmpFile);
        }
        return tmpFile;
      }
    }

    protected UpdateBehavior UpdateBehavior
    {
      get { return updateBehavior; }
      set { updateBehavior = value; }
    }
    #endregion

    #region protected readonly properties
    protected List<string> DimensionsRestrictions
    {
       get { return dimensionsRestrictions; }
    }

    protected List<string> MeasuresRestrictions
    {
       get { return measuresRestrictions; }
    }

    protected List<string> KPIsRestrictions
    {
       get { return kPIsRestrictions; }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Handles a change to a single calculated member and returns true when the page is affected. A
    /// delete is detected by a plain substring search of the member ID in the serialized settings;
    /// the page then reloads those same settings and, if selected, shows any collected validation
    /// warnings. For other actions only tooltips are refreshed, on measure containers, and the
    /// result is true when some control shows that member.
    /// </summary>
    private bool CalculatedMemberDeleted(object aState)
    {
      EventArgsCalculatedMemberChanged eventArgs = aState as EventArgsCalculatedMemberChanged;
      if (eventArgs != null)
      {
        if (eventArgs.Action == CalculatedMemberAction.cmaDelete)
        {
          string configuration = SettingsSave();
          if (configuration.Contains(eventArgs.MemberID))
          {
            // Reloading the page's own settings string rebuilds the controls from it now that the
            // member is gone.
            SettingsLoad(configuration);
            if (IsSelected)
            {
              ValidationReportShow(ValidationDefs.CalculatedMemberMessage);
            }
            return true;
          }
        }
        else
        {
          bool changed = false;
          foreach (OlapDragableContainer container in DragableContainersGet(true))
          {
            foreach(OlapDragableControl control in container.ItemControls)
            {
              if (control.Item.ID == eventArgs.MemberID)
              {
                control.ToolTipReset();
                changed = true;
                // This break leaves only the inner loop, so a matching control in every measure
                // container still gets its tooltip reset.
                break;
              }
            }
          }
          return changed;
        }
      }
      return false;
    }

    /// <summary>
    /// Handles a batch change of several calculated members. exists becomes true when any member ID
    /// appears in the saved settings, and removeIDs when one of those appearing members is a
    /// delete. Example: members {A: delete, B: update} with only B in the settings give exists true
    /// and removeIDs false, so only tooltips are reset. When no member appears, the hierarchy ID
    /// alone still marks the page as affected.
    /// </summary>
    private bool CalculatedMemberSetDeleted(object aState)
    {
      EventArgsCalculatedMembersChanged eventArgs = aState as EventArgsCalculatedMembersChanged;
      if (eventArgs != null)
      {
        Dictionary<string, CalculatedMemberAction> members = eventArgs.Members;
        string configuration = SettingsSave();
        bool exists = false;
        bool removeIDs = false;
        foreach (KeyValuePair<string, CalculatedMemberAction> pair in members)
        {
          if (configuration.Contains(pair.Key))
          {
            exists = true;
            // The loop keeps going past updated members until it finds a delete, so the order of
            // the dictionary does not decide the outcome.
            if (pair.Value == CalculatedMemberAction.cmaDelete)
            {
              removeIDs = true;
              break;
            }
          }
        }
        if (removeIDs)
        {
          SettingsLoad(configuration);
          if (IsSelected)
          {
            ValidationReportShow(ValidationDefs.CalculatedMemberMessage);
          }
        }
        else
        {
          if (exists)
          {
            // Without knowing which control shows which member, every tooltip on the non-measure
            // containers is reset.
            foreach (OlapDragableContainer container in DragableContainersGet(false))
            {
              foreach(OlapDragableControl control in container.ItemControls)
              {
                control.ToolTipReset();
              }
            }
          }
          else if (configuration.Contains(eventArgs.HierarchyID))
          {
            exists = true;
          }
        }
        return exists;
      }
      return false;
    }

    /// <summary>
    /// Same flow as CalculatedMemberDeleted, but for calculated sets: it searches the non-measure
    /// containers and shows the set-specific validation caption.
    /// </summary>
    private bool CalculatedSetDeleted(object aState)
    {
      EventArgsCalculatedMemberChanged eventArgs = aState as EventArgsCalculatedMemberChanged;
      if (eventArgs != null)
      {
        if (eventArgs.Action == CalculatedMemberAction.cmaDelete)
        {
          string configuration = SettingsSave();
          if (configuration.Contains(eventArgs.MemberID))
          {
            SettingsLoad(configuration);
            if (IsSelected)
            {
              ValidationReportShow(ValidationDefs.CalculatedSetMessage);
            }
            return true;
          }
        }
        else
        {
          bool changed = false;
          foreach (OlapDragableContainer container in DragableContainersGet(false))
          {
            foreach(OlapDragableControl control in container.ItemControls)
            {
              if (control.Item.ID == eventArgs.MemberID)
              {
                control.ToolTipReset();
                changed = true;
                break;
              }
            }
          }
          return changed;
        }
      }
      return false;
    }

    /// <summary>
    /// Runs a server-defined drillthrough or rowset action. It rejects coordinates that touch
    /// calculated members, re-fetches cell actions for the exact coordinate, caps MAXROWS at the
    /// report limit, executes the query and shows the rows in DrillthroughForm. Every error path
    /// shows a message and returns before the form opens.
    /// </summary>
    private void DrillthroughRowsetActionPerform(OlapActionObjectBase aAction, object aState)
    {
      Cursor cursor = Cursor.Current;
      // Lets pending paint messages run before the wait cursor is shown; the previous cursor is
      // restored in the finally block.
      Application.DoEvents();
      Cursor.Current = Cursors.WaitCursor;
      DataTable rowset;
      List<string> captions = new List<string>();
      string maxRows = null;
      string drillthrough = null;
      try
      {
        string coordinate = ActionCoordinateGet(aState, out captions);
        // Drillthrough cannot address calculated members, so any calculated member or calculated
        // measure ID in the coordinate stops the action.
        if (CalculatedMembersExists(coordinate))
        {
          AdvancedMessageBox.Show(this
            , new string[]
                {
                  StringGet(ReportPageBase_Drillthrough_Errors)
                , StringGet(ReportPageBase_OlapAction_CalculatedMemberContextError)
                }
            , null
            , MessageBoxButtons.OK
            , MessageBoxIcon.Hand
            );
          return;
        }
        try
        {
          // A cell action's content depends on the cell, so the action is reloaded for this
          // coordinate and dropped silently when the server no longer offers it there.
          if (aAction.CoordinateType == OlapCoordinateType.octCell)
          {
            OlapActionCollectionBase actions = ActionsDataLoad(aAction.ActionType, OlapCoordinateType.octCell, coordinate);
            if (!actions.Contains(aAction.ID))
            {
              return;
            }
            aAction = (OlapActionObjectBase)actions[aAction.ID];
          }
          // The action content, with its MAXROWS clamped, is the query sent. The caption becomes
          // the form's title text.
          maxRows = DrillthroughMaxRowsPrepare(aAction.Content); 
          drillthrough = aAction.Caption;
          bool multipleRowsets;
          rowset = MDXExecuter.Instance.Drillthrough(Measures.ConnectionInfo, Measures.Database 
            , maxRows, null, null, out multipleRowsets);
          // With multiple rowsets the returned table holds error rows instead of data: column 1 is
          // the message and column 2 the error code, when that column exists.
          if (multipleRowsets)
          {
            StringBuilder errors = new StringBuilder();
            foreach (DataRow row in rowset.Rows)
            {
              if (rowset.Columns.Count > 2)
              {
                string errorCode = row[2].ToString();
                // The context error gets its own message and stops reporting the other rows.
                if (errorCode == EXCEPTION_DRILLTHROUGH_CONTEXT_ERROR_CODE)
                {
                  AdvancedMessageBox.Show(this,
                    new string[]
                    {
                      StringGet(ReportPageBase_Drillthrough_Errors),
                      StringGet(ReportPageBase_Drillthrough_ContextError)                      
                    }
                    , null
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Hand
                    );                  
                  return;
                }
                errors.Append("ErrorCode: ");
                errors.Append(errorCode);
                errors.Append("; ");
              }
              errors.Append("Message: ");
              errors.AppendLine(row[1].ToString());              
            }
            AdvancedMessageBox.Show(this
              ,new string[] {ResourceUtils.StringGet(ReportPageBase_Drillthrough_Errors,ResourceAssembly), errors.ToString()}
              ,null
              ,MessageBoxButtons.OK
              ,MessageBoxIcon.Hand
              );
            return;
          }
        }
        catch (ExceptionOlapMDXBase exception)
        {
          string message;
          // An OleDb inner exception is shown directly. The substring "timeout" in its message,
          // matched case-insensitively, selects the timeout text. Any other MDX failure is logged
          // and its innermost message shown.
          if (FrameworkBase.Utils.ExceptionUtils.InnerFindFirst(exception,typeof(OleDbException),out message))
          {
            if (message.ToLower().Contains("timeout"))
            {
              AdvancedMessageBox.Show(this
                ,ResourceUtils.StringGet(ReportPageBase_Drillthrough_Timeout,ResourceAssembly)
                ,null
                ,MessageBoxButtons.OK
                ,MessageBoxIcon.Hand
                );
            }
            else
            {
              AdvancedMessageBox.Show(this
                , new[]{ResourceUtils.StringGet(ReportPageBase_Drillthrough_Errors,ResourceAssembly),message}
                ,null
                ,MessageBoxButtons.OK
                ,MessageBoxIcon.Hand
                );
            }
            return;
          }
          AlviRen.Instance.Write(new LogRecord(
            ExceptionPlaceGet("ReportPageBase.DrillthroughRowsetActionPerform")
            ,LogLevel.Error
            ,exception.Message
            ,exception)
            );
          Exception inner = exception;
          while (inner.InnerException != null)
          {
            inner = inner.InnerException;
          }
          AdvancedMessageBox.Show(this
            , new[]{ResourceUtils.StringGet(ReportPageBase_Drillthrough_Errors,ResourceAssembly),inner.Message}
            ,null
            ,MessageBoxButtons.OK
            ,MessageBoxIcon.Hand
            );
          return;
        }
        catch (ExceptionDrillthroughMDXBuilder)
        {
          AdvancedMessageBox.Show(this
            , new[] {StringGet(ReportPageBase_Drillthrough_Errors),StringGet(ReportPageBase_Drillthrough_ContextError)}
            ,null
            ,MessageBoxButtons.OK
            ,MessageBoxIcon.Hand
            );
          return;
        }
      }
      finally
      {
        Cursor.Current = cursor;
      }
      // Only reached on success, because every failure branch above returns, so rowset is assigned
      // here. The captions of the coordinate are joined with ", " for display.
      using (DrillthroughForm form = new DrillthroughForm(rowset, maxRows, String.Join(", ", captions.ToArray()), Report.DrillThroughMaxRows, drillthrough))
      {
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
      }

    }

    /// <summary>
    /// Asks subscribers of EventActionsRequired for the actions valid at a coordinate through the
    /// event args. Returns null when nobody is subscribed.
    /// </summary>
    private OlapActionCollectionBase ActionsDataLoad(OlapActionType aActionType, OlapCoordinateType aCoordinateType, string aCoordinate)
    {
      if (Events[EventActionsRequired_UID] != null)
      {
        EventArgsActionsRequired eventArgsActionsRequired = new EventArgsActionsRequired(aActionType, aCoordinateType, aCoordinate);
        ((EventHandlerActionsRequired)Events[EventActionsRequired_UID])(this, eventArgsActionsRequired);
        return eventArgsActionsRequired.Actions;
      }
      return null;
    }

    /// <summary>
    /// Records the settings in the undo history first, then notifies settings listeners, then flags
    /// the test-MDX configuration as modified.
    /// </summary>
    private void EventSettingsChangedRaise(string aSettings, bool aUpdateActualFlag)
    {
      updateManager.Add(aSettings, aUpdateActualFlag);
      if (Events[EventSettingsChanged_UID] != null)
      {
        ((EventHandler)Events[EventSettingsChanged_UID])(this, EventArgs.Empty);
      }
      EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationModified);
    }

    /// <summary>
    /// Runs a URL or report action. Cell actions are re-fetched for the clicked coordinate, with
    /// the same calculated-member rejection as drillthrough; member actions use their content
    /// directly. The URL is opened only when it parses as an absolute http or https URI, and a
    /// failure to launch is reported rather than thrown.
    /// </summary>
    private void OlapReportActionPerform(OlapActionObjectBase aAction, object aState)
    {
      Cursor cursor = Cursor.Current;
      Application.DoEvents();
      Cursor.Current = Cursors.WaitCursor;
      string url = string.Empty;
      try
      {
        if (aAction.CoordinateType == OlapCoordinateType.octCell)
        {
          string coordinate = ActionCoordinateGet(aState, out _);
          if (CalculatedMembersExists(coordinate))
          {
            AdvancedMessageBox.Show(this
              , new string[]
                {
                  StringGet(ReportPageBase_URL_Report_Action_Errors)
                , StringGet(ReportPageBase_OlapAction_CalculatedMemberContextError)
                }
              , null
              , MessageBoxButtons.OK
              , MessageBoxIcon.Hand
              );
            return;
          }
          OlapActionCollectionBase actions = ActionsDataLoad(aAction.ActionType, OlapCoordinateType.octCell, coordinate);
          if (!actions.Contains(aAction.ID))
          {
            return;
          }
          url = ((OlapActionObjectBase)actions[aAction.ID]).Content;
        }
        else if (aAction.CoordinateType == OlapCoordinateType.octMember)
        {
          url = aAction.Content;
        }
      }
      catch (ExceptionDrillthroughMDXBuilder exception)
      {
        string message;
        if (FrameworkBase.Utils.ExceptionUtils.InnerFindFirst(exception, typeof(ExceptionDrillthroughMDXBuilder), out message))
        {
          AdvancedMessageBox.Show(this,
            new[]
            {
              StringGet(ReportPageBase_URL_Report_Action_Errors, ResourceAssembly), message
            }
            , null
            , MessageBoxButtons.OK
            , MessageBoxIcon.Hand
          );
        }
        return;        
      }
      finally
      {
        Cursor.Current = cursor;
      }
      Uri uri;
      // Any other scheme, a relative URL, or the empty string left when the coordinate type
      // matched neither branch is refused with the error message.
      if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
        || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
      {
        AdvancedMessageBox.Show(this
          , StringGet(ReportPageBase_URL_Report_Action_Errors)
          , null
          , MessageBoxButtons.OK
          , MessageBoxIcon.Hand
          );
        return;
      }
      try
      {
        Process.Start(uri.AbsoluteUri);
      }
      catch (Exception exception)
      {
        AdvancedMessageBox.Show(this
          , StringGet(ReportPageBase_URL_Report_Action_Errors)
          , null
          , MessageBoxButtons.OK
          , MessageBoxIcon.Hand
          , exception.Message
          );
      }
    }

    #endregion
    #region protected methods
    /// <summary>
    /// Default has no coordinate. Derived pages map the action state to a coordinate string and the
    /// member captions shown in the drillthrough title.
    /// </summary>
    protected virtual string ActionCoordinateGet(object aState, out List<string> aCaptions)
    {
      aCaptions = null;
      return null;
    }
    #region CalculatedMembersExists
    /// <summary>
    /// Substring check of calculated member and calculated measure IDs against a coordinate or
    /// configuration string; null input gives false. The measure loop stops at the first measure
    /// that is not a DesignerCalculationObject, so only calculated measures enumerated before any
    /// ordinary measure are checked.
    /// </summary>
    protected bool CalculatedMembersExists(string aConfiguration)
    {
      if (aConfiguration != null)
      {
        foreach (OlapMemberObjectBase value in CalculatedMembers.Values)
        {
          if (aConfiguration.Contains(value.ID))
          {
            return true;
          }
        }
        foreach (OlapMeasureObjectBase measure in measures.Values)
        {
          if (!(measure is DesignerCalculationObject))
          {
            break;
          }
          if (aConfiguration.Contains(measure.ID))
          {
            return true;
          }
        }
      }
      return false;
    }
    #endregion
    /// <summary>
    /// Applies the one-shot UpdateBehavior: ubNone skips the refresh, ubForce refreshes even with
    /// auto update off, and anything else follows the auto-update setting. Afterwards the new state
    /// goes into the undo history. The finally block resets the mode to ubDefault even if the
    /// refresh throws, so a forced mode never leaks into the next change.
    /// </summary>
    protected void DataUpdate()
    {
      try
      {
        if (updateBehavior != UpdateBehavior.ubNone)
        {
          DataUpdate(updateBehavior == UpdateBehavior.ubForce);
          ((IUpdatable)this).UpdateDone(true);
        }
      }
      finally
      {
        updateBehavior = UpdateBehavior.ubDefault;
      }
    }

    /// <summary>
    /// The temp stream and temp file are released on both the dispose and the finalizer path, and a
    /// failed delete is ignored. The action collection is disposed only when disposing, and the
    /// base always runs through the finally block.
    /// </summary>
    protected override void Dispose(bool aDisposing)
    {
      try
      {
        if (tmpStream != null)
        {
          tmpStream.Dispose();
          tmpStream = null;
        }
        if (tmpFile != null)
        {
          try
          {
            File.Delete(tmpFile);
          }
          catch
          {
          }
          tmpFile = null;
        }
        if (aDisposing)
        {
          ((IDisposable)actions).Dispose();
        }
      }
      finally
      {
        base.Dispose(aDisposing);
      }
    }

    /// <summary>
    /// Default returns no containers, so the calculated-member tooltip refresh does nothing unless
    /// a derived page lists its measure (true) or other containers.
    /// </summary>
    protected virtual OlapDragableContainer[] DragableContainersGet(bool aIsMeasure)
    {
      return new OlapDragableContainer[] { };
    }

    /// <summary>
    /// Adds a dimensions control for the drill-by target level. Its configuration is built from the
    /// one taken off the old control by DrillByContextPrepare, plus the chosen member.
    /// </summary>
    protected void DrillByContextControlAdd(OlapDragableContainer aContainer, XmlNode aConfiguration, OlapLevelObjectBase aLevel, string aMemberID, bool aHasChildren)
    {
      DimensionsDragableControl control = DimensionsDragableControlCreate(aLevel);
      control.XmlConfiguration = ReportPageDrillByConfigurator.ControlConfigurationCreate(aConfiguration
          , (OlapHierarchyObjectBase)aLevel.ParentObject, aMemberID
          , CalculatedMembers.Contains(aMemberID), aHasChildren);
      aContainer.DragableControlAdd(control, false);
    }

    /// <summary>
    /// Removes the first control whose hierarchy matches the level's and returns its XML
    /// configuration, so the drill-by can re-create it at the new level. Returns null when the
    /// container has no control for that hierarchy.
    /// </summary>
    protected static XmlNode DrillByContextPrepare(OlapDragableContainer aContainer, OlapLevelObjectBase aLevel)
    {
      foreach (OlapDragableXmlControl control in aContainer.ItemControls)
      {
        if (((IOlapHierarchy)control.Item).Hierarchy == aLevel.Hierarchy)
        {
          XmlNode configuration = control.XmlConfiguration;
          aContainer.DragableControlRemove(control, false);
          return configuration;
        }
      }
      return null;
    }

    protected virtual void DrillUpDownAfter()
    {
    }

    /// <summary>
    /// Drills a control's member up or down through the configurator. A set control needs a
    /// confirmation first, because a successful drill replaces it with a rows/columns control at
    /// level 0 of its hierarchy that carries the new configuration. When the configurator reports
    /// no children, the member is missing from the cube: a message is shown and data refreshed
    /// without forcing.
    /// </summary>
    protected void DrillUpDownPerform(OlapDragableXmlControl aControl, string aMemberID, bool aIsUp)
    {
      bool isSet = aControl is SetDragableControl;
      if (isSet)
      {
        if (AdvancedMessageBox.Show(this, StringGet(Common_MSG_SetConvertToSelectionQuestion), null, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
        {
          return;
        }
      }
      OlapHierarchyObjectBase hierarchy = ControlHierarchyGet(aControl);
      bool hasChildren;
      XmlNode configuration = aIsUp 
        ? OlapConfiguratorBase.ItemDrillUp(aControl.XmlConfiguration, hierarchy, aMemberID, CalculatedMembers.Contains(aMemberID), out hasChildren) 
        : OlapConfiguratorBase.ItemDrillDown(aControl.XmlConfiguration, hierarchy, aMemberID, CalculatedMembers.Contains(aMemberID), out hasChildren);
      // hasChildren is the configurator's signal that the drilled member still exists; false leads
      // to the missing-member message.
      if (hasChildren)
      {
        if (isSet)
        {
          OlapDragableXmlControl rowsColumnControl = aControl;
          aControl = RowsColumnsDragableControlCreate(hierarchy.LevelGet(0));
          aControl.XmlConfiguration = configuration;
          rowsColumnControl.ParentContainer.DragableControlReplace(rowsColumnControl, aControl, false);          
        }
        else
        {
          aControl.XmlConfiguration = configuration;
        }
        DrillUpDownAfter();
        // Forcing makes the refresh happen even when auto update is off, because the user asked
        // for this drill explicitly.
        UpdateBehavior = UpdateBehavior.ubForce;
        OnEventChangedConfiguration(aControl, null);
      }
      else
      {
        AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_MemberNotExistsInCube), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        DataUpdate(false);
      }
    }

    /// <summary>
    /// Ensures a drillthrough statement respects Report.DrillThroughMaxRows. With a limit of 1000,
    /// "DRILLTHROUGH MAXROWS 5000 SELECT…" becomes "DRILLTHROUGH MAXROWS 1000 SELECT…", "MAXROWS
    /// 200" stays unchanged, and "DRILLTHROUGH SELECT…" becomes "DRILLTHROUGH MAXROWS 1000
    /// SELECT…". Because of Multiline, every line starting with DRILLTHROUGH is rewritten, and the
    /// match ignores case.
    /// </summary>
    protected string DrillthroughMaxRowsPrepare(string aActionQuery)
    {
      const string rtp =  @"^DRILLTHROUGH (MAXROWS (?<num>\d+)){0,1}";
      Regex rtex = new Regex(rtp, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
      return rtex.Replace(aActionQuery
        , new MatchEvaluator(
            delegate (Match m )
            {
              if (m.Groups["num"].Success)
              {
                int value =  int.Parse(m.Groups["num"].Value,CultureInfo.InvariantCulture);
                // A larger number is lowered by replacing its digits with the limit, and a smaller
                // or equal number is kept.
                return Report.DrillThroughMaxRows < value 
                  ? m.Value.Replace(value.ToString(),Report.DrillThroughMaxRows.ToString())
                  : m.Value;
              }
              else
              {
                // With no MAXROWS clause the match ends with the space after DRILLTHROUGH, so the
                // clause is inserted before the rest of the statement with its own trailing space.
                return m.Value + String.Format("MAXROWS {0} ", Report.DrillThroughMaxRows);
              }
            }
          )
        );
    }

    /// <summary>
    /// Builds and runs an ad hoc drillthrough for a set of members and one measure, then shows the
    /// rows together with the MDX that produced them. With aUseSubCube the members become a
    /// temporary subcube: the statements are create, drillthrough filtered only by the measure,
    /// then drop, and all three go to MDXExecuter. Without it a single DRILLTHROUGH statement
    /// carries both members and measure.
    /// </summary>
    protected void DrillthroughPerform(IList<string> aMembers, string aMeasure, List<string> aCaptions, bool aUseSubCube)
    {
      Application.DoEvents();
      CursorSwitch(Cursors.WaitCursor);
      DataTable rowset;
      string drillthroughMDX;
      string createSubCubeMDX = null;
      string dropSubCubeMDX = null;
      try
      {
        try
        {
          // Brackets are added only when missing: "Sales" becomes "[Sales]" and "[Sales]" is left
          // as is.
          string cube = Measures.Cube.StartsWith("[") ? Measures.Cube : "[" + Measures.Cube + "]";
          if (aUseSubCube)
          {
            StringBuilder createSubCube = new StringBuilder();
            createSubCube.Append("CREATE SUBCUBE ");
            createSubCube.Append(cube);
            createSubCube.Append(" AS ");
            // For servers other than as2005 the subcube body is wrapped in single quotes and inner
            // quotes are doubled, so a'b becomes 'a''b'.
            bool quoted = !(Measures.ConnectionInfo.ServerVersion == ASServerVersion.as2005);
            if (quoted)
            {
              createSubCube.Append("'");
            }
            createSubCube.Append(Environment.NewLine);
            string subCube = MDXBuilderBase.MDXForDrillthroughGet(cube, aMembers, null);
            createSubCube.Append(quoted ? subCube.Replace("'", "''") : subCube);
            if (quoted)
            {
              createSubCube.Append("'");
            }
            createSubCubeMDX = createSubCube.ToString();
            StringBuilder drillthrough = new StringBuilder();
            drillthrough.Append("DRILLTHROUGH MAXROWS ");
            drillthrough.Append(Report.DrillThroughMaxRows);
            drillthrough.Append(Environment.NewLine);
            drillthrough.Append("SELECT");
            drillthrough.Append(Environment.NewLine);
            drillthrough.Append("FROM ");
            drillthrough.Append(cube);
            drillthrough.Append(Environment.NewLine);
            drillthrough.Append("WHERE (");
            drillthrough.Append(aMeasure);
            drillthrough.Append(")");
            drillthroughMDX = drillthrough.ToString();
            dropSubCubeMDX = "DROP SUBCUBE " + cube;
          }
          else
          {
            StringBuilder drillthrough = new StringBuilder();
            drillthrough.Append("DRILLTHROUGH MAXROWS ");
            drillthrough.Append(Report.DrillThroughMaxRows);
            drillthrough.Append(Environment.NewLine);
            drillthrough.Append(MDXBuilderBase.MDXForDrillthroughGet(cube, aMembers, aMeasure));
            drillthroughMDX = drillthrough.ToString();
          }
          bool multipleRowsets;
          rowset = MDXExecuter.Instance.Drillthrough(Measures.ConnectionInfo, Measures.Database
            , drillthroughMDX, createSubCubeMDX, dropSubCubeMDX, out multipleRowsets);
          // The error rows use the same layout as in DrillthroughRowsetActionPerform: message in
          // column 1, code in column 2 when present.
          if (multipleRowsets)
          {
            StringBuilder errors = new StringBuilder();
            foreach (DataRow row in rowset.Rows)
            {
              if (rowset.Columns.Count > 2)
              {
                errors.Append("ErrorCode: ");
                errors.Append(row[2].ToString());
                errors.Append("; ");
              }
              errors.Append("Message: ");
              errors.AppendLine(row[1].ToString());
            }
            AdvancedMessageBox.Show(this
              , new string[] { ResourceUtils.StringGet(ReportPageBase_Drillthrough_Errors, ResourceAssembly), errors.ToString() }
              , null
              , MessageBoxButtons.OK
              , MessageBoxIcon.Hand
              );
            return;
          }
        }
        catch (ExceptionOlapMDXBase exception)
        {
          string message;
          if (FrameworkBase.Utils.ExceptionUtils.InnerFindFirst(exception, typeof(OleDbException), out message))
          {
            if (message.ToLower().Contains("timeout"))
            {
              AdvancedMessageBox.Show(this
                , ResourceUtils.StringGet(ReportPageBase_Drillthrough_Timeout, ResourceAssembly)
                , null
                , MessageBoxButtons.OK
                , MessageBoxIcon.Hand
                );
            }
            else
            {
              AdvancedMessageBox.Show(this
                , new[] { ResourceUtils.StringGet(ReportPageBase_Drillthrough_Errors, ResourceAssembly), message }
                , null
                , MessageBoxButtons.OK
                , MessageBoxIcon.Hand
                );
            }
            return;
          }
          AlviRen.Instance.Write(new LogRecord(
            ExceptionPlaceGet("ReportPageBase.DrillthroughPerform")
            , LogLevel.Error
            , exception.Message
            , exception)
            );
          Exception inner = exception;
          while (inner.InnerException != null)
          {
            inner = inner.InnerException;
          }
          AdvancedMessageBox.Show(this
            , new[] { ResourceUtils.StringGet(ReportPageBase_Drillthrough_Errors, ResourceAssembly), inner.Message }
            , null
            , MessageBoxButtons.OK
            , MessageBoxIcon.Hand
            );
          return;
        }
      }
      finally
      {
        CursorRestore();
      }
      // The text shown in the form lists the create, drillthrough and drop statements in run
      // order, each under a header line, and leaves out the subcube parts when none were built.
      StringBuilder mdx = new StringBuilder();
      if (createSubCubeMDX != null)
      {
        mdx.Append("--========== Create SubCube MDX ==========--");
        mdx.Append(Environment.NewLine);
        mdx.Append(Environment.NewLine);
        mdx.Append(createSubCubeMDX);
        mdx.Append(Environment.NewLine);
        mdx.Append(Environment.NewLine);
        mdx.Append(Environment.NewLine);
      }
      mdx.Append("--========== Drillthrought MDX ===========--");
      mdx.Append(Environment.NewLine);
      mdx.Append(Environment.NewLine);
      mdx.Append(drillthroughMDX);
      if (dropSubCubeMDX != null)
      {
        mdx.Append(Environment.NewLine);
        mdx.Append(Environment.NewLine);
        mdx.Append(Environment.NewLine);
        mdx.Append("--========== Drop SubCube MDX ============--");
        mdx.Append(Environment.NewLine);
        mdx.Append(Environment.NewLine);
        mdx.Append(dropSubCubeMDX);
      }
      using (DrillthroughForm form = new DrillthroughForm(rowset, mdx.ToString(), String.Join(", ", aCaptions.ToArray()), Report.DrillThroughMaxRows, null))
      {
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
      }
    }

    /// <summary>
    /// Returns the page configuration's root element as XML text. It requires Configuration to be
    /// set.
    /// </summary>
    protected string ConfigInformationGet()
    {
      return Configuration.XmlDocument.DocumentElement.OuterXml;
    }

    /// <summary>
    /// Assembles a pseudo-XML diagnostic block: page id, connection and cube, then configuration
    /// and MDX when requested, then the formatted exception when there is one.
    /// </summary>
    protected string LogInformationGet(bool aLogConfigAndMDX, Exception aException)
    {
      StringBuilder log = new StringBuilder();
      log.AppendLine("<root>");
      log.Append("<rpageID>");
      log.Append(ReportPage.ID);
      log.AppendLine("</rpageID>");
      log.Append("<ConnectionInfo>");
      log.Append(Measures.ConnectionInfo);
      log.AppendLine("</ConnectionInfo>");
      log.Append("<Cube>");
      log.Append(Configuration.CubeID);
      log.AppendLine("</Cube>");
      if (aLogConfigAndMDX)
      {
        log.AppendLine("<CONFIGURATION>");
        log.AppendLine(ConfigInformationGet());
        log.AppendLine("</CONFIGURATION>");
        log.AppendLine("<MDX>");
        log.AppendLine(MDXInformationGet());
        log.AppendLine("</MDX>");
      }
      if (aException != null)
      {
        log.AppendLine("<EXCEPTION>");
        log.AppendLine(FrameworkBase.Utils.ExceptionUtils.ToString(aException));
        log.AppendLine("</EXCEPTION>");
      }
      log.AppendLine("</root>");
      return log.ToString();
    }

    protected abstract string MDXInformationGet();

    protected abstract void OptionsLoad();

    protected abstract void PanelsVisibleUpdate();

    /// <summary>
    /// Keep-alive loop run on the abortable thread pool. It pings the session and sleeps
    /// PingInterval seconds (30 gives 30000 ms) until an MDX error ends it or the thread is
    /// aborted. The finally block posts a PingResult under the job id in every case, with a null
    /// exception after an abort.
    /// </summary>
    protected void PingExecute(object aState)
    {
      Tracer.EnterMethod("DesignerPage.PingExecute");
      Exception exception = null;
      PingResult taskResult = null;
      PingParameter parameter = (PingParameter)aState;
      try
      {
        for(;;)
        {
          Tracer.Write(TraceLevel.Info, "DesignerPage.PingExecute.label.1","Pinging " + parameter.PingID);
          MDXExecuter instance = MDXExecuter.Instance;
          instance.Ping(parameter.PingID);
          Thread.Sleep(parameter.PingInterval*1000);
        }
      }
      catch (ExceptionOlapMDXBase ex)
      {
        Tracer.WriteError("DesignerPage.PingExecute.catch.1",ex);
        exception = ex;
      }
      catch (ThreadAbortException)
      {
        Tracer.Write(TraceLevel.Info,"DesignerPage.PingExecute.catch.2","Thread 'PingExecute' was aborted during Thread.Sleep");
      }
      finally
      {
        if (taskResult == null)
        {
          taskResult = new PingResult(exception);
        }
        AbortableThreadPool.ResultSet(parameter.ID, taskResult);
      }
      Tracer.ExitMethod("DesignerPage.PingExecute");
    }
    #endregion
    #region public methods
    /// <summary>
    /// Entry point for calculation changes. A batch event goes to CalculatedMemberSetDeleted, and a
    /// single change goes to the set or member handler depending on IsSet. When the page is
    /// affected, a selected page refreshes now, honouring auto update; otherwise the refresh is
    /// deferred through InitializeData until the next DataLoad.
    /// </summary>
    public void CalculationsUpdate(object aState)
    {
      if ((aState is EventArgsCalculatedMembersChanged) ? CalculatedMemberSetDeleted(aState) : (((EventArgsCalculatedMemberChanged)aState).IsSet ? CalculatedSetDeleted(aState) : CalculatedMemberDeleted(aState)))
      {
        if (IsSelected)
        {
          DataUpdate(IsAutoUpdate);
        }
        else
        {
          InitializeData = true;
        }
      }
    }

    /// <summary>
    /// True when the container already holds the same hierarchy (when both items are hierarchies)
    /// or the same dimension otherwise. A null object gives false.
    /// </summary>
    public static bool ContainsHierarchyCheck(OlapDragableContainer aContainer, IOlapDimension aBusinessObject)
    {
      if (aBusinessObject == null)
      {
        return false;
      }
      foreach (OlapDragableControl control in aContainer.ItemControls)
      {
        if ((control.Item is IOlapHierarchy) && (aBusinessObject is IOlapHierarchy))
        {
          if (((IOlapHierarchy)control.Item).Hierarchy == ((IOlapHierarchy)aBusinessObject).Hierarchy)
          {
            return true;
          }
        }
        else if (((IOlapDimension)control.Item).Dimension == aBusinessObject.Dimension)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Resolves a control's hierarchy: the parent of a level, the hierarchy of a set, or the item
    /// itself. Other items give null.
    /// </summary>
    public static OlapHierarchyObjectBase ControlHierarchyGet(OlapDragableControl aControl)
    {
      if (aControl.Item is OlapLevelObjectBase)
      {
        return (OlapHierarchyObjectBase)aControl.Item.ParentObject;
      }
      if (aControl.Item is OlapSetObjectBase)
      {
        return ((OlapSetObjectBase)aControl.Item).HierarchyObject;
      }
      if (aControl.Item is OlapHierarchyObjectBase)
      {
        return (OlapHierarchyObjectBase)aControl.Item;
      }
      return null;
    }

    /// <summary>
    /// Rows/columns controls hold a level directly. A set control uses its chosen level, falling
    /// back to level 0 of its hierarchy; any other control gives null.
    /// </summary>
    public static OlapLevelObjectBase ControlLevelGet(OlapDragableControl aControl)
    {
      if (aControl is RowsColumnsDragableControl)
      {
        return (OlapLevelObjectBase)aControl.Item;
      }
      if (aControl is SetDragableControl)
      {
        return ((SetDragableControl)aControl).Level ?? ((OlapSetObjectBase)aControl.Item).HierarchyObject.LevelGet(0);
      }
      return null;
    }

    /// <summary>
    /// The loop body runs exactly once. It shows pending validation warnings, fetches init
    /// parameters if requested, and performs a deferred data refresh, which does not force past
    /// auto update.
    /// </summary>
    public void DataLoad()
    {
      Tracer.EnterMethod($"{GetType().Name}.DataLoad");
      for(;;)
      {
        ValidationReportShow();
        if (InitializeParameters)
        {
          InitParamsGet();
        }
        if (InitializeData)
        {
          DataUpdate(false);
        }
        Tracer.ExitMethod($"{GetType().Name}.DataLoad");
        return;
      }
    }

    /// <summary>
    /// Without auto update and without force, the page is only marked not actual and no query runs.
    /// Either way the deferred-refresh flag is cleared, because the request has been handled.
    /// </summary>
    public void DataUpdate(bool aForceUpdate)
    {
      for(;;)
      {
        if ((!IsAutoUpdate)&&(!aForceUpdate))
        {
          IsActual = false;
          InitializeData = false;
          break;
        }
        ((IActionListener)this).ActionPerform(ACTION_DATA_UPDATE,null);
        InitializeData = false;
        break;
      }
    }

    public virtual void Deinitialize()
    {
      base.Deinitialize();
    }

    /// <summary>
    /// Completes a drill-by, either on this page or on a freshly prepared configuration when
    /// aNewPage is set. For the current page the settings are saved first, so that a drill-by
    /// failure or an MDX error can restore them and refresh; on a new page the exception is
    /// rethrown to the caller after the message. A successful drill on this page is followed by a
    /// forced refresh.
    /// </summary>
    public void DrillByEnd(object aState, bool aNewPage)
    {
      CursorSwitch(Cursors.WaitCursor);
      try 
      {
        string settings = aNewPage ? null : SettingsSave();
        try
        {
          if (aNewPage)
          {
            ConfigurationPrepare();
          }
          DrillByPerform(aState);
        } 
        catch (ExceptionDrillBy )
        {
          AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_MemberNotExistsInCube), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          if (!aNewPage)
          {
            SettingsLoad(settings);
            DataUpdate(false);
            // Returning inside the catch skips the forced refresh below; the finally block still
            // restores the cursor.
            return;
          }
          else
          {
            throw;
          }
        }
        catch (ExceptionOlapMDXBase exception)
        {
          AlviRen.Instance.Write(
            new LogRecord(ExceptionPlaceGet(String.Format("{0}.DrillByPerform()",GetType()))
              , LogLevel.Warning
              , StringGet(ReportPageBase_MSG_ExceptionMDXExecution)
              , exception));
          AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_ExceptionMDXExecution), null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
          if (!aNewPage)
          {
            SettingsLoad(settings);
            DataUpdate(false);
            return;
          }
          else
          {
            throw;
          }
        }
      }
      finally
      {
        CursorRestore();
      }
      if (!aNewPage)
      {
        updateBehavior = UpdateBehavior.ubForce;
        DataUpdate();
      }
    }

    public void EventTestMDXPropertyChangedRaise(TestMDXProperty aProperty)
    {
      if (EventTestMDXPropertyChanged != null)
      {
        EventTestMDXPropertyChanged(this, new EventArgsTestMDXPropertyChanged(aProperty));
      }
    }

    public virtual void Initialize()
    {
      base.Initialize();
    }

    public void MDXShow()
    {
      ((IActionListener)this).ActionPerform(ACTION_DATA_SHOW_MDX,null);
    }

    public virtual void MeasureAdd(OlapMeasureObjectBase aMeasure)
    {
    }

    /// <summary>
    /// Maps a metadata object to a level to place on a control. A level is returned as is. A
    /// hierarchy gives its first level whose ID does not end in "[(All)]", falling back to its
    /// first child. A dimension applies the same rule to its first child hierarchy. For children
    /// "[Date].[(All)]" and "[Date].[Year]" the result is Year. Other types give null.
    /// </summary>
    public static OlapMetadataObjectBase OlapMetadataObjectSink(OlapMetadataObjectBase aMetadataObject)
    {
      if (aMetadataObject is OlapLevelObjectBase)
      {
        return aMetadataObject;
      }
      if (aMetadataObject is OlapHierarchyObjectBase)
      {
        foreach (OlapMetadataObjectBase child in aMetadataObject.Children.Values)
        {
          if ((child is OlapLevelObjectBase) && !child.ID.EndsWith("[(All)]"))
          {
            return child;
          }
        }
        return (OlapMetadataObjectBase)((IList)aMetadataObject.Children)[0];
      }
      if (aMetadataObject is OlapDimensionObjectBase)
      {
        OlapMetadataObjectBase child = (OlapMetadataObjectBase)((IList)aMetadataObject.Children)[0];
        foreach (OlapMetadataObjectBase grandChild in child.Children.Values)
        {
          if ((grandChild is OlapLevelObjectBase) && !grandChild.ID.EndsWith("[(All)]"))
          {
            return grandChild;
          }
        }
        return (OlapMetadataObjectBase)((IList)child.Children)[0];
      }
      return null;
    }

    public void PageLoad()
    {
      PageLoad(true);
    }

    /// <summary>
    /// Loads the page once. It is skipped when already loaded, while loading, or during and after
    /// disposal. Options come before settings, and allowed actions and panel visibility are applied
    /// to the loaded controls. The undo history is then reset and seeded with the loaded settings
    /// as its base state. isPageLoad is set last, so CalculatedMembersValidate stays true
    /// throughout loading. Layout is resumed even if a step throws.
    /// </summary>
    public void PageLoad(bool aThreadValidate)
    {
      if (isPageLoad || isPageLoading || IsDisposed || Disposing)
      {
        return;
      }
      isPageLoading = true;
      SuspendLayout();
      try
      {
        OptionsLoad();
        SettingsLoad(ReportPage.SettingsData, aThreadValidate);
        AllowedActionsApply();
        PanelsVisibleUpdate();
        ((IUpdatable)this).Reset();
        ((IUpdatable)this).UpdateDone(true);
        TestMDXPrepare();
        isPageLoad = true;
      }
      finally
      {
        ResumeLayout(true);
        isPageLoading = false;
      }
    }

    /// <summary>
    /// Picks the level for a newly dropped set control that has none. With several candidates the
    /// user chooses from a list of their captions; with one it is used directly; with none an
    /// ExceptionFramework is thrown. Choosing a level also enables CanLevels on the control.
    /// </summary>
    public static void SetDragableControlAdded(IWin32Window aOwner, SetDragableControl aControl, IList<OlapLevelObjectBase> aLevels)
    {
      if (aControl.Level != null)
      {
        return;
      }
      if (aLevels.Count > 1)
      {
        Dictionary<OlapLevelObjectBase, string> levels = new Dictionary<OlapLevelObjectBase, string>();
        StringBuilder captions = new StringBuilder();
        foreach (OlapLevelObjectBase level in aLevels)
        {
          levels.Add(level, level.Caption);
          if (captions.Length > 0)
          {
            captions.Append(Environment.NewLine);
          }
          captions.Append(level.Caption);
        }
        object selected;
        AdvancedMessageBox.Show(aOwner
          , new string[] { ResourceUtils.StringGet(ReportPageBase_MSG_SelectLevel, typeof(LorsaZoDefs).Assembly), captions.ToString() }
          , null
          , MessageBoxButtons.OK
          , MessageBoxIcon.Question
          , levels
          , null
          , out selected);
        aControl.CanLevels = true;
        aControl.Level = (OlapLevelObjectBase)selected;
      }
      else if (aLevels.Count == 1)
      {
        aControl.CanLevels = true;
        aControl.Level = aLevels[0];
      }
      else
      {
        throw new ExceptionFramework("SetDragableControlAdded - aLevels.Count == 0", ExceptionKind.Framework);
      }
    }

    protected abstract void AllowedActionsApply();
    protected abstract void ConfigurationPrepare();
    protected abstract void DrillByPerform(object aState);
    protected virtual void EventActionsRequiredAdd(EventHandlerActionsRequired aValue)
    {
    }
    protected virtual void EventActionsRequiredRemove(EventHandlerActionsRequired aValue)
    {
    }

    protected void EventOptionsChangedRaise()
    {
      if (Events[EventOptionsChanged_UID] != null)
      {
        ((EventHandler)Events[EventOptionsChanged_UID])(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Formats a location string for log records, with the caller's point first:
    /// "ReportPageBase.DrillthroughPerform ; rptID = 7; rptName = 'Sales'; …". It needs Report,
    /// ReportVersion and ReportPage to be set.
    /// </summary>
    protected string ExceptionPlaceGet(string aExceptionPoint)
    {
      return string.Format("{6} ; rptID = {0}; rptName = '{1}'; rverID = {2}; rverNumber = {3}; rpageID = {4}; rpageName = '{5}';"
        , Report.ID, Report.Name, ReportVersion.ID, ReportVersion.Number, ReportPage.ID, ReportPage.Name, aExceptionPoint);
    }
    protected abstract bool IsAutoUpdate { get; set; }
    protected abstract bool IsContext { get; }

    protected void HideItemPerform(OlapDragableXmlControl aControl, string aMemberID)
    {
      HideItemPerform(aControl, aMemberID, null, false);
    }

    /// <summary>
    /// Hides a member. A set control collapses the member when aHasChildren is set, passing its ID
    /// and level as a Pair, and otherwise hides just that item, both through
    /// SetDragebleControlActionPerform. A level control has its configuration rewritten by the
    /// configurator, followed by a forced refresh, or the missing-member message when the
    /// configurator reports nothing left.
    /// </summary>
    protected void HideItemPerform(OlapDragableXmlControl aControl, string aMemberID, string aMemberLevel, bool aHasChildren)
    {
      if (aControl is SetDragableControl)
      {
        SetDragebleControlActionPerform((SetDragableControl)aControl, aHasChildren ? SetActionType.satCollapse : SetActionType.satHideItem, aHasChildren ? new Pair<string,string>(aMemberID,aMemberLevel) : (object)aMemberID);
      }
      else
      {
        bool hasChildren;
        XmlNode configuration = OlapConfiguratorBase.ItemHide(aControl.XmlConfiguration, (OlapLevelObjectBase)aControl.Item, CalculatedMembers, aMemberID, aHasChildren, out hasChildren);
        if (hasChildren)
        {
          aControl.XmlConfiguration = configuration;
          UpdateBehavior = UpdateBehavior.ubForce;
          OnEventChangedConfiguration(aControl, null);
        }
        else
        {
          AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_MemberNotExistsInCube), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          DataUpdate(false);
        }
      }
    }

    /// <summary>
    /// Handler for set controls of the dimensions containers: conversion yields a dimensions
    /// control, and SetEdit opens the designer only for calculated sets, throwing for any other
    /// set.
    /// </summary>
    protected void OdcItems_EventDragableControlAction(object aSender, EventArgsDragableControlAction aEventArgs)
    {
      switch (aEventArgs.Action)
      {
        case "ConvertToSelection":
          SetDragebleControlActionPerform((SetDragableControl)aSender, SetActionType.satConvertToDimensionsDC, null);
          break;
        case "SetEdit":
          DesignerCalculatedSetObject set = ((SetDragableControl)aSender).Item as DesignerCalculatedSetObject;
          if (set != null)
          {
            Designer.SetEditPerform(set);
          }
          else
          {
            throw new ExceptionFramework("Set must be calculated set.", ExceptionKind.Framework);
          }
          break;
      }
    }

    /// <summary>
    /// Dispatches server-defined actions by type. Types other than rowset, drillthrough, URL and
    /// report are ignored.
    /// </summary>
    protected void OlapActionPerform(OlapActionObjectBase aAction, object aState)
    {
      OlapActionType type = aAction.ActionType;
      switch (type)
      {
        case OlapActionType.oaRowset:
        case OlapActionType.oaDrillthrough:
          DrillthroughRowsetActionPerform(aAction, aState);
          break;
        case OlapActionType.oaURL:
        case OlapActionType.oaReport:
          OlapReportActionPerform(aAction, aState);
          break;
      }
    }

    /// <summary>
    /// Refreshes according to the pending UpdateBehavior; callers set ubForce first when the change
    /// must refresh even with auto update off. The refresh records the new settings in the undo
    /// history.
    /// </summary>
    protected virtual void OnEventChangedConfiguration(object aSender, EventArgs aEventArgs)
    {
      DataUpdate();
      EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationModified);
    }
    
    /// <summary>
    /// For changes that do not alter the query: the settings are recorded for undo, with a false
    /// flag for the actual state, and no data refresh runs.
    /// </summary>
    protected void OnEventChangedNonMDXConfiguration(object aSender, EventArgs aEventArgs)
    {
      ((IUpdatable)this).UpdateDone(false);
    }

    /// <summary>
    /// Handler for set controls of the rows/columns containers. Conversion yields a rows/columns
    /// control, and the advanced drill actions go through the same set-action flow.
    /// </summary>
    protected void OnEventDragableControlAction(object aSender, EventArgsDragableControlAction aEventArgs)
    {
      switch (aEventArgs.Action)
      {
        case "ConvertToSelection":
          SetDragebleControlActionPerform((SetDragableControl)aSender, SetActionType.satConvertToRowsColumnsDC, null);
          break;
        case "DrillUp":
          SetDragebleControlActionPerform((SetDragableControl)aSender, SetActionType.satAdvancedDrillUp, null);
          break;
        case "DrillDown":
          SetDragebleControlActionPerform((SetDragableControl)aSender, SetActionType.satAdvancedDrillDown, null);
          break;
        case "SetEdit":
          DesignerCalculatedSetObject set = ((SetDragableControl)aSender).Item as DesignerCalculatedSetObject;
          if (set != null)
          {
            Designer.SetEditPerform(set);
          }
          else
          {
            throw new ExceptionFramework("Set must be calculated set.", ExceptionKind.Framework);
          }
          break;
      }
    }

    /// <summary>
    /// Builds a description entry for a control. Sets show their caption, falling back to it when
    /// there is no tooltip. Other items show the parent caption with the tooltip, whose line breaks
    /// become "; ". With no tooltip, a context page uses ToolTipCaption whole and other pages use
    /// the text two characters after its first colon, so "Year: 2020" gives "2020".
    /// </summary>
    protected static SegmentItem PageDescriptionItemGet(OlapDragableControl aControl, bool aIsContext)
    {
      string toolTip = aControl.ToolTipGet();
      return (aControl.Item is OlapSetObjectBase) ? new SegmentItem(aControl.Item.Caption, String.IsNullOrEmpty(toolTip) ? aControl.Item.Caption : toolTip)
        : new SegmentItem(aControl.Item.ParentObject.Caption, String.IsNullOrEmpty(toolTip) ? (aIsContext ? aControl.ToolTipCaption : aControl.ToolTipCaption.Substring(aControl.ToolTipCaption.IndexOf(':') + 2)) : toolTip.Replace(Environment.NewLine, "; "));
    }
    protected static void RefreshItemShortcutSet(AdvancedBarButtonItem aItem)
    {
      // F5 is bound unless the page is hosted in a browser for a non-admin user.
      if (!MideLia.IsHostedInBrowser || MideLia.IsAdminUser)
      {
        aItem.ItemShortcut = new BarShortcut(Keys.F5);        
      }
    }

    /// <summary>
    /// Default returns null. Derived pages that drill or convert sets into rows/columns must
    /// override it, because those paths use the result unchecked.
    /// </summary>
    protected virtual RowsColumnsDragableControl RowsColumnsDragableControlCreate(OlapMetadataObjectBase aItem)
    {
      return null;
    }

    protected virtual void SetActionPerformAfter()
    {
    }

    /// <summary>
    /// Runs a set-level action by building a replacement control. Conversions ask for confirmation
    /// first. The replacement is a dimensions or rows/columns control at level 0 of the set's
    /// hierarchy, configured by OlapConfiguratorBase.ConfigurationGet. A null configuration means
    /// the set came out empty and the set is left in place. Exceptions are logged and reported,
    /// returning false. Conversions only record settings, while drill, hide and sibling actions
    /// force a refresh. Returns true when the control was replaced.
    /// </summary>
    protected bool SetDragebleControlActionPerform(SetDragableControl aControl, SetActionType aActionType, object aState)
    {
      if ((aActionType == SetActionType.satConvertToRowsColumnsDC) || (aActionType == SetActionType.satConvertToDimensionsDC))
      {
        if (AdvancedMessageBox.Show(this, StringGet(Common_MSG_SetConvertToSelectionQuestion), null, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
        {
          return false;
        }
      }
      OlapDragableXmlControl control = null;
      try
      {
        OlapSetObjectBase set = (OlapSetObjectBase)aControl.Item;
        OlapMetadataObjectBase level = set.HierarchyObject.LevelGet(0);
        if (aActionType == SetActionType.satConvertToDimensionsDC)
        {
          control = DimensionsDragableControlCreate(level);
        }
        else
        {
          control = (OlapDragableXmlControl)RowsColumnsDragableControlCreate(level);
        }
        string configInfo = null;
        // Context pages rebuild the full configuration first, so the configurator can evaluate the
        // set in the current context; dimensions conversions skip this.
        if ((aActionType != SetActionType.satConvertToDimensionsDC) && IsContext)
        {
          ConfigurationPrepare();
          configInfo = ConfigInformationGet();
        }
        XmlNode configuration = OlapConfiguratorBase.ConfigurationGet(aControl, configInfo, FirstMeasure, ReportVersion.SubSelect, ReportPage.PageType == PageType.Table, aActionType, aState);
        if (configuration == null)
        {
          AdvancedMessageBox.Show(this, new string[] { StringGet(ReportPageBase_MSG_SetConvertToSelectionError), StringGet(ReportPageBase_MSG_SetConvertToSelectionError_EmptySet) }, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return false;
        }
        control.XmlConfiguration = configuration;
      }
      catch (Exception exception)
      {
        AlviRen.Instance.Write(new LogRecord("SetDragebleControlActionPerform() - ConvertToSelection"
          , LogLevel.Warning
          , "Failed action " + aActionType
          , exception)
          );
        string exceptionMsg;
        // Only messages of exceptions recognised by KnownExceptionCheck are shown; for others the
        // detail line is empty.
        if (!MideLia.KnownExceptionCheck(exception,out exceptionMsg))
        {
          exceptionMsg = String.Empty;
        }
        AdvancedMessageBox.Show(this
          , new string[] { StringGet(ReportPageBase_MSG_SetConvertToSelectionError), exceptionMsg }
          , null
          , MessageBoxButtons.OK
          , MessageBoxIcon.Hand
          );
        return false;
      }
      aControl.ParentContainer.DragableControlReplace(aControl, control, false);
      SetActionPerformAfter();
      if ((aActionType == SetActionType.satConvertToRowsColumnsDC) || (aActionType == SetActionType.satConvertToDimensionsDC))
      {
        OnEventChangedNonMDXConfiguration(null, null);
      }
      else
      {
        UpdateBehavior = UpdateBehavior.ubForce;
        OnEventChangedConfiguration(control, null);
      }
      return true;
    }

    /// <summary>
    /// Ordinal string equality. The undo manager uses it to compare settings snapshots.
    /// </summary>
    protected virtual bool SettingsCompare(string aSettings1, string aSettings2)
    {
      return aSettings1 == aSettings2;
    }

    /// <summary>
    /// Hides the siblings of a member, or all members when aHideAll is set. A set control without
    /// aHideAll is handled entirely by the set flow. With aHideAll the set is confirmed, then
    /// converted into a rows/columns control carrying the new configuration. Level controls are
    /// rewritten in place. The missing-member path shows a message and refreshes unforced.
    /// </summary>
    protected void SiblingsHidePerform(OlapDragableXmlControl aControl, string aMemberID, bool aHideAll)
    {
      bool isSet = aControl is SetDragableControl;
      if (isSet)
      {
        if (aHideAll)
        {
          if (AdvancedMessageBox.Show(this, StringGet(Common_MSG_SetConvertToSelectionQuestion), null, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
          {
            return;
          }
        }
        else
        {
          SetDragebleControlActionPerform((SetDragableControl) aControl, SetActionType.satHideSiblings, aMemberID);
          return;
        }
      }
      OlapLevelObjectBase level = ControlLevelGet(aControl);
      bool hasChildren;
      XmlNode configuration = OlapTreeMapTreeConfigurator.SiblingsHide(aControl.XmlConfiguration, level, CalculatedMembers, aMemberID, aHideAll, out hasChildren);
      if (hasChildren)
      {
        if (isSet)
        {
          OlapDragableXmlControl rowsColumnControl = aControl;
          aControl = RowsColumnsDragableControlCreate(level);
          aControl.XmlConfiguration = configuration;
          rowsColumnControl.ParentContainer.DragableControlReplace(rowsColumnControl, aControl, false);
          SetActionPerformAfter();
        }
        else
        {
          aControl.XmlConfiguration = configuration;
        }
        UpdateBehavior = UpdateBehavior.ubForce;
        OnEventChangedConfiguration(aControl, null);
      }
      else
      {
        AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_MemberNotExistsInCube), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        DataUpdate(false);
      }
    }

    /// <summary>
    /// Shows siblings of a member. Set controls go through the set flow; level controls are
    /// rewritten by the configurator using the member's level number, followed by a forced refresh
    /// or the missing-member message.
    /// </summary>
    protected void SiblingsShowPerform(OlapDragableXmlControl aControl, string aMemberID, int aMemberLevelNumber)
    {
      if (aControl is SetDragableControl)
      {
        SetDragebleControlActionPerform((SetDragableControl) aControl, SetActionType.satShowSiblings, aMemberID);
      }
      else
      {
        bool hasChildren;
        XmlNode configuration = OlapConfiguratorBase.SiblingsShow(aControl.XmlConfiguration, (OlapLevelObjectBase)aControl.Item, CalculatedMembers, aMemberID, aMemberLevelNumber, out hasChildren);
        if (hasChildren)
        {
          aControl.XmlConfiguration = configuration;
          UpdateBehavior = UpdateBehavior.ubForce;
          OnEventChangedConfiguration(aControl, null);
        }
        else
        {
          AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_MemberNotExistsInCube), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          DataUpdate(false);
        }
      }
    }

    protected virtual void TestMDXPrepare()
    {
    }
    #endregion
    #region IActionListener methods
    public abstract object ActionPerform(object aKey, object aState);

    public abstract PageCopyData CopyDataGet();

    public abstract bool DrillByBegin(object aState);

    public abstract void InitParamsGet();

    public abstract PageDescription PageDescriptionGet();

    protected internal abstract bool PrintDataGet(out PrintData aPrintData, object aArgument);

    public abstract void SettingsChange();
    #endregion
    #region IUpdatable members
    public abstract bool IsActual { get; set; }

    /// <summary>
    /// Begins an update scope. Nested scopes push extra entries, and only the outermost UpdateEnd
    /// brings the stack back to psNormal.
    /// </summary>
    void IUpdatable.UpdateBegin()
    {
      currentState.Push(PageState.psUpdating);
    }

    /// <summary>
    /// Leaves an update scope without recording settings; it pops only when the top is psUpdating,
    /// so the base psNormal entry survives extra calls.
    /// </summary>
    void IUpdatable.UpdateCancel()
    {
      if (((IUpdatable)this).CurrentPageState == PageState.psUpdating)
      {
        PageState state = currentState.Pop();
      }
    }

    void IUpdatable.UpdateDataResume()
    {
      updateDataSuspendCount--;
    }

    void IUpdatable.UpdateDataSuspend()
    {
      updateDataSuspendCount++;
    }

    /// <summary>
    /// Records the current settings in the undo history and raises the change events, but only
    /// outside update scopes, so changes made during a batch are not recorded one by one.
    /// </summary>
    void IUpdatable.UpdateDone(bool aUpdateActualFlag)
    {
      if (((IUpdatable)this).CurrentPageState == PageState.psNormal)
      {
        EventSettingsChangedRaise(SettingsSave(), aUpdateActualFlag);
      }
    }

    /// <summary>
    /// Closes a scope; when that returns the page to psNormal, the settings passed in are recorded
    /// as one undo step.
    /// </summary>
    void IUpdatable.UpdateEnd(string aSettings)
    {
      if (((IUpdatable)this).CurrentPageState == PageState.psUpdating)
      {
        PageState state = currentState.Pop();
      }
      if (currentState.Peek() == PageState.psNormal)
      {
        EventSettingsChangedRaise(aSettings, true);
      }
    }

    PageState IUpdatable.CurrentPageState
    {
      get { return currentState.Peek(); }
    }
    #endregion

    #region IUpdatableUndo Members

    /// <summary>
    /// Returns the settings summary of the undo step taken, through aSummary, and the manager's
    /// success flag. Redo mirrors this.
    /// </summary>
    bool IUpdatable.Undo(ref string aSummary)
    {
      Pair<string, bool> pair = updateManager.Undo();
      aSummary = pair.First;
      return pair.Second;
    }

    bool IUpdatable.Redo(ref string aSummary)
    {
      Pair<string, bool> pair = updateManager.Redo();
      aSummary = pair.First;
      return pair.Second;
    }

    void IUpdatable.Reset()
    {
      updateManager.Reset();
    }

    bool IUpdatable.CanUndo
    {
      get { return updateManager.CanUndo; }
    }

    bool IUpdatable.CanRedo
    {
      get { return updateManager.CanRedo; }
    }

    #endregion

    #region IUpdatableData Members

    bool IUpdatable.CanUpdateData
    {
      get { return updateDataSuspendCount <= 0; }
    }
    #endregion


    /// <summary>
    /// Adds a dimensions control from saved item settings. The saved item is narrowed to a level by
    /// OlapMetadataObjectSink, and nothing is added when it no longer exists in the metadata. The
    /// saved XML is imported as a deep copy owned by the page document, and closing and dragging
    /// are locked when structure changes are not allowed.
    /// </summary>
    protected void DimensionsDragableControlAdd(ItemSettings aSettings, OlapDragableContainer aDragableContainer)
    {
      OlapMetadataObjectBase item = OlapMetadataObjectSink(OlapMetadataObjectGet(aSettings));
      if (item == null)
      {
        return;
      }
      DimensionsDragableControl control = DimensionsDragableControlCreate(item);
      control.XmlConfiguration = Configuration.XmlDocument.ImportNode(aSettings.XmlConfiguration, true);
      if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange)
      {
        control.CanClose = control.CanDrag = false;
      }
      aDragableContainer.DragableControlAdd(control, false);
    }

    protected DimensionsDragableControl DimensionsDragableControlCreate(OlapMetadataObjectBase aItem)
    {
      // Closing, dragging and slicing follow CanChangeStructure, and every control is bound to the
      // page's configuration root and collections.
      DimensionsDragableControl result = new DimensionsDragableControl(aItem, Configuration.XmlDocument.DocumentElement, CalculatedMembers, Measures, Dimensions, Properties, true)
      {
        CanClose = CanChangeStructure, CanDrag = CanChangeStructure, CanUseSlice = CanChangeStructure
      };
      return result;
    }

    /// <summary>
    /// Captures a control as ItemSettings. The type tests run in order: measure, then set, then
    /// level, then a fallback that treats the item as a hierarchy with no level.
    /// </summary>
    protected static ItemSettings ItemSettingsGet(OlapDragableXmlControl aControl)
    {
      if (aControl is MeasuresDragableControl)
      {
        return new ItemSettings(aControl.Item.ID, aControl.XmlConfiguration);
      }
      if (aControl is SetDragableControl)
      {
        IOlapHierarchy hierarchy = (IOlapHierarchy)aControl.Item;
        return new ItemSettings(aControl.Item.ID, hierarchy.Dimension, hierarchy.Hierarchy, aControl.XmlConfiguration, true);
      }
      IOlapLevel level = aControl.Item as IOlapLevel;
      if (level != null)
      {
        return new ItemSettings(level.Dimension, level.Hierarchy, level.Level, aControl.XmlConfiguration);
      }
      IOlapHierarchy iHierarchy = (IOlapHierarchy)aControl.Item;
      return new ItemSettings(iHierarchy.Dimension, iHierarchy.Hierarchy, null, aControl.XmlConfiguration);
    }

    /// <summary>
    /// Controls with no XML configuration are skipped, so the list can be shorter than the
    /// collection.
    /// </summary>
    protected static List<ItemSettings> ItemsSettingsGet(ICollection aControls)
    {
      List<ItemSettings> result = new List<ItemSettings>();
      foreach (OlapDragableXmlControl control in aControls)
      {
        if (control.XmlConfiguration != null)
        {
          result.Add(ItemSettingsGet(control));
        }
      }
      return result;
    }

    protected MeasuresDragableControl MeasuresDragableControlCreate(OlapMetadataObjectBase aItem)
    {
      MeasuresDragableControl result = new MeasuresDragableControl(aItem, Configuration.XmlDocument.DocumentElement)
      {
        CanDrag = CanChangeStructure, CanClose = CanChangeStructure
      };
      return result;
    }

    /// <summary>
    /// Finds the metadata object for saved settings and returns the deepest match: measure or set
    /// by ID, or else the dimension, its hierarchy and then the level by ID. A missing hierarchy
    /// returns the dimension, and a null or missing level ID returns the hierarchy. Unknown
    /// measures, sets or dimensions give null.
    /// </summary>
    protected OlapMetadataObjectBase OlapMetadataObjectGet(ItemSettings aSettings)
    {
      object item;
      if (aSettings.IsMeasure)
      {
        if (Measures.Find(aSettings.ID, out item))
        {
          return (OlapMeasureObjectBase)item;
        }
      }
      else
      {
        if (aSettings.IsSet)
        {
          if (Sets.Find(aSettings.ID, out item))
          {
            return (OlapSetObjectBase)item;
          }
        }
        else if (Dimensions.Find(aSettings.Dimension, out item))
        {
          OlapDimensionObjectBase dimension = (OlapDimensionObjectBase)item;
          object item2;
          if (dimension.Children.Find(aSettings.Hierarchy, out item2))
          {
            object item3;
            if ((aSettings.ID != null) && ((OlapHierarchyObjectBase)item2).Children.Find(aSettings.ID, out item3))
            {
              return (OlapMetadataObjectBase)item3;
            }
            return (OlapMetadataObjectBase)item2;
          }
          return (OlapMetadataObjectBase)item;
        }
      }
      return null;
    }

    protected void SetDragableControlAdd(ItemSettings aSettings, OlapDragableContainer aDragableContainer)
    {
      SetDragableControlAdd(aSettings, aDragableContainer, false);
    }

    /// <summary>
    /// Same as the dimensions variant, but the saved item is not narrowed to a level, and
    /// aCanLevels lets the control offer a level choice.
    /// </summary>
    protected void SetDragableControlAdd(ItemSettings aSettings, OlapDragableContainer aDragableContainer, bool aCanLevels)
    {
      OlapMetadataObjectBase item = OlapMetadataObjectGet(aSettings);
      if (item == null)
      {
        return;
      }
      SetDragableControl control = SetDragableControlCreate(item, aCanLevels);
      if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange)
      {
        control.CanClose = control.CanDrag = false;
      }
      control.XmlConfiguration = Configuration.XmlDocument.ImportNode(aSettings.XmlConfiguration, true);
      aDragableContainer.DragableControlAdd(control, false);
    }

    protected SetDragableControl SetDragableControlCreate(OlapMetadataObjectBase aItem)
    {
      return SetDragableControlCreate(aItem, false);
    }

    protected SetDragableControl SetDragableControlCreate(OlapMetadataObjectBase aItem, bool aCanLevels)
    {
      // Slicing on a set additionally needs admin rights or calculations to be allowed.
      SetDragableControl result = new SetDragableControl(aItem, Configuration.XmlDocument.DocumentElement)
      {
        CanClose = CanChangeStructure, CanDrag = CanChangeStructure
        , CanUseSlice = CanChangeStructure && (MideLia.IsAdminUser || MideLia.CalculationsAllowed)
        , CanLevels = aCanLevels
      };
      return result;
    }

    public void SettingsLoad(string aSettings)
    {
      SettingsLoad(aSettings, true);
    }

    /// <summary>
    /// Serializes the given settings object and signals that the configuration was saved.
    /// </summary>
    public string SettingsSave(object aSettings)
    {
      string settings = SettingsGet(aSettings).Save();
      EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationSaved);
      return settings;
    }

    public abstract string SettingsSave();

    public abstract ReportPageSettingsBase SettingsGet();
    protected abstract ReportPageSettingsBase SettingsGet(object aSettings);

    public abstract void SettingsLoad(string aSettings, bool aThreadValidate);

    /// <summary>
    /// Runs the page's validator on the settings. On errors it logs them at Info level and returns
    /// the collection; with no errors it returns null.
    /// </summary>
    private ReportPageSettingsValidationErrorCollection SettingsValidatorExecute(ReportPageSettingsBase aSettings)
    {
      ReportPageSettingsValidatorBase validator = SettingsValidatorGet(aSettings);
      validator.Validate();
      if (validator.ValidationErrorsCollection.HasErrors)
      {
        AlviRen.Instance.Write(
          new LogRecord(ExceptionPlaceGet(String.Format("{0}.SettingsValidate()", GetType().Name))
          , LogLevel.Info
          , ValidationDefs.Message
          , validator.ValidationErrorsCollection.ToString()));
        return validator.ValidationErrorsCollection;
      }
      return null;
    }

    /// <summary>
    /// Validation warnings collected across loads, combined with the collection type's += operator,
    /// and cleared once ValidationReportShow has displayed them.
    /// </summary>
    ReportPageSettingsValidationErrorCollection calculationsWarningMessage;

    /// <summary>
    /// Validates on a worker through ThreadExecute when aThreadValidate is set, otherwise on the
    /// calling thread. Both paths add the result to the pending warnings.
    /// </summary>
    protected void SettingsValidate(ReportPageSettingsBase aSettings, bool aThreadValidate)
    {
      object value;

      if (aThreadValidate)
      {
        DoWorkEventHandlerEx settingsDoWorkHandlerMethod = delegate(BackgroundWorkerEx sender, DoWorkEventArgs ex)
        {
          ex.Result = SettingsValidatorExecute((ReportPageSettingsBase)ex.Argument);
        };
        ThreadExecute(settingsDoWorkHandlerMethod, aSettings, false, out value);
        calculationsWarningMessage += (ReportPageSettingsValidationErrorCollection)value;
      }
      else
      {
        calculationsWarningMessage += SettingsValidatorExecute(aSettings);
      }

    }

    /// <summary>
    /// Derived pages must override this for settings validation; the default throws.
    /// </summary>
    protected virtual ReportPageSettingsValidatorBase SettingsValidatorGet(ReportPageSettingsBase aSettings)
    {
      throw new NotImplementedException("SettingsValidatorGet(...)");
    }

    public void ValidationReportShow()
    {
      ValidationReportShow(ValidationDefs.Message);
    }

    /// <summary>
    /// Shows pending warnings under the given caption once and then clears them. Does nothing when
    /// none are pending.
    /// </summary>
    void ValidationReportShow(string aMsgCaption)
    {
      if (calculationsWarningMessage != null)
      {
        AdvancedMessageBox.Show(this, aMsgCaption,
          ValidationDefs.Caption, MessageBoxButtons.OK,
          MessageBoxIcon.Warning, 
          calculationsWarningMessage.ToString());
        calculationsWarningMessage = null;
      }
    }
  }
}
