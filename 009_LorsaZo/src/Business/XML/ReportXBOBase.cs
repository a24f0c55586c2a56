/*
 * Holds a report made of a name and a single report version, both persisted as XML fields. The
 * constructor creates version number 1, so the version is present from the start. AllowView and
 * CanAdminUserEdit always return true, and DrillThroughMaxRows throws unless a subclass overrides
 * it.
 */
using System;
using LorsaZo.Business.Interface;
using LorsaZo.Business.Settings;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using OlapFramework;
using OlapFramework.Olap.Metadata;

using TextResources = LorsaZo.Res.Properties.Resources;

namespace LorsaZo.Business.XML
{
  [Serializable]
  public class ReportXBOBase<TReportVersion> : XmlBusinessObjectBase, IReport
    where TReportVersion : XmlBusinessObjectBase, IReportVersion, new()
  {
    #region Members
    private string _Name;

    private TReportVersion _ReportVersion;
    #endregion

    #region C'Tor
    public ReportXBOBase()
      : base()
    {
      // ReportVersion must be created always to avoid exceptions in UI.
      _ReportVersion = new TReportVersion();
      _ReportVersion.Number = 1;
    }
    #endregion

    #region IReport members

    public bool AllowView
    {
      get { return true; }
    }

    public bool CanAdminUserEdit
    {
      get { return true; }
    }

    /// <summary>
    /// Throws NotImplementedException here; subclasses must override it before any caller reads it.
    /// </summary>
    public virtual int DrillThroughMaxRows
    {
      get { throw new NotImplementedException(); }
    }

    [XmlField( "Name" )]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    [XmlField( "ReportVersion" )]
    public TReportVersion ReportVersion
    {
      // If the version was set to null, a new one is created here, but unlike the constructor this
      // path does not set its Number.
      get
      {
        if ( _ReportVersion == null )
        {
          _ReportVersion = new TReportVersion();
        }
        return _ReportVersion;
      }
      set { _ReportVersion = value; }
    }

    #endregion

  }

}
