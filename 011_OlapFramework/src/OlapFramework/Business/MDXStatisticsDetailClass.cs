/*
 * One MDX query run within a statistics record, stored in tblMDXStatisticsDetails with its kind,
 * text, timing and any error text, and linked to its parent through StatisticsID. The kind-and-MDX
 * constructors make a new detail and start its clock, and Stop sets the end time.
 */
using System;

using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace OlapFramework.Business
{
  [DBTable("tblMDXStatisticsDetails", "stdID"), Serializable, DataPortal("Statistics")]
  public class MDXStatisticsDetailClass : FrameworkBase.Business.DataPortableBusinessObject
  {
    private DateTime _EndTime;
    private MDXKind _Kind;
    private string _ErrorText;
    private FrameworkBase.Business.ZipString _MDX;
    private int _StatisticsID;
    /// <summary>
    /// The start time is already set at construction, before Start is called.
    /// </summary>
    private DateTime _StartTime = DateTime.Now;

    public MDXStatisticsDetailClass(int aID) : base(aID) 
    {
      base.UpdateSP = "sprMDXStatisticsDetail_Update";
    }

    /// <summary>
    /// The ID of -1 marks a new detail, and the clock restarts after the fields are set.
    /// </summary>
    public MDXStatisticsDetailClass(MDXKind aKind, ZipString aMDX) : this(-1)
    {
      _Kind = aKind;
      _MDX = aMDX;
      Start();
    }

    /// <summary>
    /// A plain string is converted to ZipString and passed to the constructor above.
    /// </summary>
    public MDXStatisticsDetailClass(MDXKind aKind, string aMDX) : this(aKind, (ZipString)aMDX)
    {
    }

    public void Start()
    {
      _StartTime = DateTime.Now;
    }

    public void Stop()
    {
      _EndTime = DateTime.Now;
    }

    public int DurationInSeconds
    {
      // Math.Round rounds halves to the even number, so 2.5 seconds gives 2 and 3.5 gives 4, while
      // 2.6 gives 3.
      get { return (int)Math.Round((EndTime - StartTime).TotalSeconds); }
    }

    [DBField("stdEnd"), AllowNull(false)]
    public DateTime EndTime
    {
      get { return _EndTime; }
      set { _EndTime = value; }
    }

    [DBField("stdErrorText"), AllowNull(true), MaxLength(-1)]
    public string ErrorText
    {
      get { return _ErrorText; }
      set { _ErrorText = value; }
    }

    [DBField("stdKind"), AllowNull(false)]
    public MDXKind Kind
    {
      get { return _Kind; }
      set { _Kind = value; }
    }

    [DBField("stdMDX"), AllowNull(false)]
    public FrameworkBase.Business.ZipString MDX
    {
      get { return _MDX; }
      set { _MDX = value; }
    }

    [DBField("stdStart"), AllowNull(false)]
    public DateTime StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }

    /// <summary>
    /// This holds the parent record's stID.
    /// </summary>
    [DBField("std_stID"), AllowNull(false)]
    public int StatisticsID
    {
      get { return _StatisticsID; }
      set { _StatisticsID = value; }
    }
  }
}
