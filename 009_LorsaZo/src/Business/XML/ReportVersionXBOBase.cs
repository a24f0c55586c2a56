/*
 * Holds one report version as XML fields: a version number, a collection of report pages and a
 * collection of calculated members. The collection types are generic and must have parameterless
 * constructors, so the explicit interface getters can create an empty collection on first request.
 * Those getters ignore their ID and load arguments and return the same cached instance on every
 * call. The public properties do no such creation and may return null until assigned or created.
 */
using System;
using System.Xml.Serialization;
using LorsaZo.Business.Interface;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business.XML
{
  [Serializable]
  public class ReportVersionXBOBase<TReportPages, TCalculatedMembers> : XmlBusinessObjectBase, IReportVersion
    where TReportPages : XmlBusinessCollectionBase, IReportPages, new()
    where TCalculatedMembers : XmlBusinessCollectionBase, ICalculatedMembers, new()
  {
    private int _Number;

    private TReportPages _Pages;

    private TCalculatedMembers _CalculatedMembers;

    public ReportVersionXBOBase()
      : base()
    {
    }

    #region IReportVersion members
    [XmlField( "Number" )]
    public int Number
    {
      get { return _Number; }
      set { _Number = value; }
    }

    [XmlField( "Pages" )]
    public TReportPages Pages
    {
      get { return _Pages; }
      set { _Pages = value; }
    }

    [XmlField( "CalculatedMembers" )]
    public TCalculatedMembers CalculatedMembers
    {
      get { return _CalculatedMembers; }
      set { _CalculatedMembers = value; }
    }
    #endregion

    /// <summary>
    /// Always false for this class.
    /// </summary>
    public bool SubSelect
    {
      get { return false; }
    }

    /// <summary>
    /// loadFromDB and selectedSubID have no effect; the collection is created once and then reused.
    /// </summary>
    ICalculatedMembers IReportVersion.CalculatedMembersGet( bool loadFromDB, int selectedSubID )
    {
      if ( CalculatedMembers == null )
        _CalculatedMembers = new TCalculatedMembers();

      return CalculatedMembers;
    }

    /// <summary>
    /// Both overloads share the same _Pages instance, so pages added through one overload are seen
    /// through the other.
    /// </summary>
    IReportPages IReportVersion.ReportPagesGet( int selectedSubID )
    {
      if ( _Pages == null )
        _Pages = new TReportPages();

      return _Pages;
    }

    IReportPages IReportVersion.ReportPagesGet( int selectedSubID, int filterId )
    {
      if ( _Pages == null )
        _Pages = new TReportPages();

      return _Pages;
    }

  }
}
