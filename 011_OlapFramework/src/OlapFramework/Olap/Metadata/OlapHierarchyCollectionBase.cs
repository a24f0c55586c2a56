/*
 * Holds the hierarchies of one dimension of a cube in a database, fetches them from the data
 * portal and keeps them ordered by icon index and then by caption. FetchProcessBegin adds the
 * hierarchy request kind and the database, cube and dimension names from the first constructor to
 * the base request. FetchProcessEnd takes the prepared result list, sorts it and rebuilds the
 * collection from it.
 */
using System;
using System.Collections.Generic;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using FrameworkBase.Collections;
using System.Xml;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap;

namespace OlapFramework.Olap.Metadata
{
  /// <summary>
  /// Коллекция иерархий измерения
  /// </summary>
  public abstract class OlapHierarchyCollectionBase : OlapMetadataCollectionBase,
    OlapInterfaces.IOlapCube, IOlapDataBase, IOlapDimension
  {

    #region Fields
    /// <summary>
    /// Assigned only by the first constructor in this class and read-only afterwards; the XML
    /// constructor does not set them here.
    /// </summary>
    private string _Cube;
    private string _Database;
    private string _Dimension;
    #endregion


    #region Constructor
    public OlapHierarchyCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType,
      string aDatabase, string aCube, string aDimension) 
      : base(aConnectionInfo, aItemType) 
    {
      _Database = aDatabase;
      _Cube = aCube;
      _Dimension = aDimension;
    }
    public OlapHierarchyCollectionBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) 
      : base(aConnectionInfo, aXmlNode) { }
    #endregion


    #region Protected methods
    protected override OlapDataPortalParameterMetadata FetchProcessBegin()
    {
      // The base request is kept and extended; the Database, Cube and Dimension parameters carry
      // exactly the values passed to the constructor.
      OlapDataPortalParameterMetadata p = base.FetchProcessBegin();
      p.RequestKind = OlapRequestKind.orHierarchies;
      p.Parameters.Add("Database", _Database);
      p.Parameters.Add("Cube", _Cube); p.Parameters.Add("Dimension", _Dimension);
      return p;
    }

    protected override void FetchProcessEnd(OlapDataPortalResultTable aDataPortalResult)
    {
      List<OlapMetadataObjectBase> ResultCollection = ResultCollectionPrepare(aDataPortalResult);
      #region // Сортировка

      {
        // Insertion sort into rc. Each item is placed after every item with a smaller ImageIndex,
        // and after items with the same index whose Caption compares less than or equal to its
        // own, so equal keys keep their input order. For example, B(7), A(6), C(6) becomes A(6),
        // C(6), B(7). String.Compare here uses the current culture, and the cost grows with the
        // square of the item count.
        List<OlapMetadataObjectBase> rc = new List<OlapMetadataObjectBase>(ResultCollection.Count);
        foreach (OlapMetadataObjectBase i in ResultCollection)
        {
          int v = 0;
          while (v < rc.Count && (i.ImageIndex > rc[v].ImageIndex
            || i.ImageIndex == rc[v].ImageIndex && String.Compare(i.Caption, rc[v].Caption) >= 0))
            v++;
          rc.Insert(v, i);
        }
        // The collection is emptied, its Capacity is set to the result count, and it is refilled
        // from rc keyed by ID, with Sorted turned off before any Add call.
        Clear();
        Capacity = ResultCollection.Count;
        Sorted = false;
        foreach (OlapMetadataObjectBase i in rc)
          Add(i.ID, i);
      }

      #endregion
    }

    protected override string XmlNodeName { get { return "Hierarchies"; } }
    #endregion
    
    
    #region Public properties
    /// <summary>Куб, к которому принадлежат иерархии</summary>
    public string Cube { get { return _Cube; } }
    /// <summary>База, к которой принадлежат иерархии</summary>
    public string Database { get { return _Database; } }
    /// <summary>Измерение, к которому принадлежат иерархии</summary>
    public string Dimension { get { return _Dimension; } }
    #endregion
    
    
  }
}
