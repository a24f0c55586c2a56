/*
 * A timed record of one use of a page against a server, database and cube, stored in
 * tblMDXStatistics with its MDX details as a child collection. The five-argument constructor makes
 * a new record and starts its clock, and an update of an existing record that has no end time
 * stops the clock first. The page configuration can be fetched lazily from the database when it
 * holds a delay marker.
 */
using System;
using System.Data;

using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Business.Attributes;

namespace OlapFramework.Business
{
  [DBTable("tblMDXStatistics", "stID"), Serializable, DataPortal("Statistics")]
  public class MDXStatisticsClass : FrameworkBase.Business.DataPortableBusinessObject
  {
    private string _Cube;
    private MDXStatisticsDetailsClass _Details;
    private string _Database;
    private DateTime _EndTime;
    private bool _IsError;
    private bool _isPageConfigFetched;
    private string _Login;
    private FrameworkBase.Business.ZipString _PageConfig;
    private string _Server;
    private int _UserID;
    /// <summary>
    /// The start time is already set at construction, before Start is called.
    /// </summary>
    private DateTime _StartTime = DateTime.Now;

    public MDXStatisticsClass(int aID) : base(aID) 
    {
      // Saving goes through this stored procedure.
      base.UpdateSP = "sprMDXStatistics_Update";
    }

    /// <summary>
    /// The ID of -1 marks a new record, and the clock starts once the fields are set.
    /// </summary>
    public MDXStatisticsClass(int aUserID, string aPageConfig, string aServer, string aDatabase, string aCube) : this(-1)
    {
      _UserID = aUserID;
      _PageConfig = (ZipString)aPageConfig;
      _Server = aServer;
      _Database = aDatabase;
      _Cube = aCube;
      Start();
    }

    protected override FrameworkBase.Business.DataPortal.DataPortalParameter[] UpdateProcessBegin(out int aIndex)
    {
      // An existing record still holding the framework's null end time gets the current time as
      // EndTime before it is saved, and a new record is saved without this step.
      if (!IsNew && (_EndTime == FrameworkBase.FrameworkBaseDefs.BC_DATETIME_PROPERTY_VALUE_NULL)) Stop();
      return base.UpdateProcessBegin(out aIndex);
    }

    public void Start()
    {
      _StartTime = DateTime.Now;
    }

    public void Stop()
    {
      _EndTime = DateTime.Now;
    }

    [DBField("stCube"), AllowNull(false), MaxLength(128)]
    public string Cube
    {
      get { return _Cube; }
      set { _Cube = value; }
    }

    [DBField("stDatabase"), AllowNull(false), MaxLength(128)]
    public string Database
    {
      get { return _Database; }
      set { _Database = value; }
    }

    /// <summary>
    /// The details are saved together with this record on insert and update, linked by std_stID.
    /// </summary>
    [Updatable(UpdateType.Insert | UpdateType.Update), ChildCollection("std_stID")]
    public MDXStatisticsDetailsClass Details
    {
      get
      {
        // The collection is made on first read and bound to the ID held at that moment.
        if (_Details == null) 
          _Details = new MDXStatisticsDetailsClass(base.ID);
        return _Details;
      }
      set { _Details = value; }
    }

    [DBField("stEnd"), AllowNull(false)]
    public DateTime EndTime
    {
      get { return _EndTime; }
      set { _EndTime = value; }
    }

    [DBField("stIsError"), AllowNull(false)]
    public bool IsError
    {
      get { return _IsError; }
      set { _IsError = value; }
    }

    /// <summary>
    /// Login is marked as not updatable, so it is read from usrLogin but not written back.
    /// </summary>
    [Updatable(UpdateType.None), DBField("usrLogin"), AllowNull(false), MaxLength(50)]
    public string Login
    {
      get { return _Login; }
      set { _Login = value; }
    }

    public int Duration
    {
      // Seconds are truncated: a start at 10:00:00.0 and an end at 10:00:02.9 give 2.
      get { return (int)(EndTime - StartTime).TotalSeconds; }
    }

    [DBField("stPageConfig"), AllowNull(false)]
    public FrameworkBase.Business.ZipString PageConfig
    {
      get 
      {
        if (!_isPageConfigFetched)
        {
          // Only the "@DELAY@" marker triggers a fetch, and any other value is returned as it
          // stands.
          if ((string)_PageConfig == "@DELAY@")
          {
            DBParameterCollection lParams = new DBParameterCollection(1);
            lParams.Add("@stID", base.ID);
            if (_PageConfig == null) _PageConfig = new ZipString();
            // The text is fetched by this record's ID, and the flag below stops any further fetch.
            _PageConfig = (ZipString)(string)ScalarExecute("sprMDXStatistics_PageConfigGet", CommandType.StoredProcedure, lParams);
            _isPageConfigFetched = true;
          }
        }
        return _PageConfig; 
      }
      set { _PageConfig = value; }
    }

    [DBField("stServer"), AllowNull(false), MaxLength(128)]
    public string Server
    {
      get { return _Server; }
      set { _Server = value; }
    }

    [DBField("stStart"), AllowNull(false)]
    public DateTime StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }

    [DBField("st_usrID"), AllowNull(false)]
    public int UserID
    {
      get { return _UserID; }
      set { _UserID = value; }
    }
  }
}
