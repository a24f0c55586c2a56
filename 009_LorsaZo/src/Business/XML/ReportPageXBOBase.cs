/*
 * Holds one report page that is persisted as XML: its name, page type, sort order, raw settings
 * text and a page-options object. The options object is chosen by page type and created on first
 * read, then cached. Before save it is written out to the PageOptions string, and after fetch it
 * is loaded back from that string. Pages compare by SortOrder so that page lists can be ordered.
 * Several interface members return fixed values and discard writes.
 */
using System;
using System.Xml.Serialization;
using LorsaZo.Business.Interface;
using LorsaZo.Business.Settings;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using OlapFramework;

using TextResources = LorsaZo.Res.Properties.Resources;

namespace LorsaZo.Business.XML
{
  [Serializable]
  public class ReportPageXBOBase : XmlBusinessObjectBase, IReportPage, IBusinessObject, IComparable
  {
    private string _Name;

    /// <summary>
    /// Kept out of binary and XML serialization; its content is persisted only through the
    /// _PageOptions string.
    /// </summary>
    [NonSerialized]
    [XmlIgnore]
    private ReportPageOptionsBase _Options;

    /// <summary>
    /// Text form of Options, written in OnBeforeSave and read back in OnAfterFetch.
    /// </summary>
    private string _PageOptions;

    private PageType _PageType;

    private ScatterReportPageSettings _ScatterSettings;

    [NonSerialized]
    [XmlIgnore]
    private ReportPageSettings _Settings;

    private string _SettingsData;

    private int _SortOrder;

    [NonSerialized]
    [XmlIgnore]
    private TreeMapReportPageSettings _TreeMapSettings;

    public ReportPageXBOBase()
      : base()
    {
    }

    public ReportPageXBOBase( int aID )
      : base( aID )
    {
    }

    [XmlField( "PageOptions" )]
    public string PageOptions
    {
      get { return _PageOptions; }
      set { _PageOptions = value; }
    }

    /// <summary>
    /// When the stored text is null or empty the load is skipped and Options is not created here,
    /// so it is later built with its defaults.
    /// </summary>
    protected override void OnAfterFetch()
    {
      base.OnAfterFetch();

      // Options desirilization
      if ( string.IsNullOrEmpty( _PageOptions ) )
        return;
      Options.Load( _PageOptions );
    }

    /// <summary>
    /// Reading Options here creates it first if needed, so _PageOptions is always overwritten, even
    /// when nothing was loaded.
    /// </summary>
    protected override void OnBeforeSave()
    {
      base.OnBeforeSave();

      // Options serialization
      _PageOptions = Options.Save();
    }

    public override bool SupportsNewFeatures
    {
      get { return true; }
    }
    #region IBORportPage Members

    public bool IsCustom
    {
      get { return false; }
      // Writes are discarded; the getter keeps returning false.
      set { return; }
    }

    public bool IsQuickDirty
    {
      get { return false; }
      set { return; }
    }

    [XmlField( "Name" )]
    public virtual string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    /// <summary>
    /// Created once, based on PageType at the moment of the first read; changing PageType later
    /// does not replace the cached object, so PageType must be set before Options is first used.
    /// </summary>
    [XmlIgnore]
    public ReportPageOptionsBase Options
    {
      get
      {
        // A PageType other than Table, Scatter or TreeMap leaves the field null, and null is
        // returned.
        if ( _Options == null )
          switch ( PageType )
          {

            case PageType.Table:
              _Options = new DesignerPageOptions();
              break;

            case PageType.Scatter:
              _Options = new ScatterPageOptions();
              break;

            case PageType.TreeMap:
              _Options = new TreeMapPageOptions();
              break;

          }

        return _Options;
      }
    }

    [XmlField( "PageType" )]
    public PageType PageType
    {
      get { return _PageType; }
      set { _PageType = value; }
    }

    public int ReportVersionID
    {
      get { return 0; }
      set { return; }
    }

    /// <summary>
    /// Excluded from XML by this attribute and created empty on first read, so the getter never
    /// returns null.
    /// </summary>
    [XmlIgnore]
    public ScatterReportPageSettings ScatterSettings
    {
      get
      {
        if ( _ScatterSettings == null )
          _ScatterSettings = new ScatterReportPageSettings();

        return _ScatterSettings;
      }
      set { _ScatterSettings = value; }
    }

    [XmlIgnore]
    public ReportPageSettings Settings
    {
      get
      {
        if ( _Settings == null )
          _Settings = new ReportPageSettings();

        return _Settings;
      }
      set { _Settings = value; }
    }

    [XmlField( "SettingsData" )]
    public string SettingsData
    {
      get { return _SettingsData; }
      set { _SettingsData = value; }
    }

    [XmlField( "SortOrder" )]
    public int SortOrder
    {
      get { return _SortOrder; }
      set { _SortOrder = value; }
    }

    [XmlIgnore]
    public TreeMapReportPageSettings TreeMapSettings
    {
      get
      {
        if ( _TreeMapSettings == null )
          _TreeMapSettings = new TreeMapReportPageSettings();

        return _TreeMapSettings;
      }
      set { _TreeMapSettings = value; }
    }

    /// <summary>
    /// Always null; assigned values are ignored.
    /// </summary>
    public string UserCreatedNameFull
    {
      get { return null; }
      set { return; }
    }

    #endregion

    #region IComparable Members

    /// <summary>
    /// A null argument or an object that is not a page gives 1, so this page orders after it;
    /// otherwise, for example, SortOrder 2 against 5 gives a negative result and this page comes
    /// first.
    /// </summary>
    public int CompareTo( object aObj )
    {
      ReportPageXBOBase lrPage = aObj as ReportPageXBOBase;

      if ( lrPage == null )
        return 1;

      // Equal sort orders give 0, including a page compared with itself.
      return _SortOrder.CompareTo( lrPage.SortOrder );
    }

    #endregion
  }
}
