/*
 * Pairs cube information with a report as the two XML fields of a workbook. Neither is created by
 * default, so both stay null until they are assigned.
 */
using System;
using System.Xml.Serialization;
using LorsaZo.Business.Interface;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business.XML
{
  [Serializable]
  public class WorkbookXBOBase<TCubeInfo, TReport> : XmlBusinessObjectBase
    where TCubeInfo : XmlBusinessObjectBase, ICubeInfo, new()
    where TReport : XmlBusinessObjectBase, IReport, new()
  {
    #region Members
    private TCubeInfo _CubeInfo;

    private TReport _Report;
    #endregion

    #region C'Tor
    public WorkbookXBOBase()
      : base()
    {
    }
    #endregion

    [XmlField( "CubeInfo" )]
    public TCubeInfo CubeInfo
    {
      get { return _CubeInfo; }
      set { _CubeInfo = value; }
    }

    [XmlField( "Report" )]
    public TReport Report
    {
      get { return _Report; }
      set { _Report = value; }
    }
  }
}
