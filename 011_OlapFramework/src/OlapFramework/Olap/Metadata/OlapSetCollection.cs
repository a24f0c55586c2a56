/*
 * Loads the named sets of one cube through the data portal and ties each set to a hierarchy among
 * the cube's dimensions. The collection adds the database and cube to the fetch request. When the
 * result arrives, each row becomes a set object whose Init looks up its HierarchyObject in the
 * collection's Dimensions, and the collection keeps only the sets where that lookup succeeded. Set
 * objects save their scope, description, expression, dimensions and display folder as XML
 * attributes, and derive a tree image index from their set type.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using FrameworkBase.Utils;

using OlapFramework.Olap;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.MDX;

namespace OlapFramework.Olap.Metadata
{
  #region class OlapSetCollectionBase

  /// <summary>
  /// Holds the database, cube, dimension collection and calculation dictionary that every set
  /// object reads from it during Init. The XML constructor assigns none of these, so they stay null
  /// on that path.
  /// </summary>
  public abstract class OlapSetCollectionBase : OlapMetadataCollectionBase
  {
    private readonly string _Cube;
    private readonly string _Database;
    private Dictionary<string, CalculationMDX> _CalculationMDXs;
    private OlapDimensionCollectionBase _Dimensions;

    public OlapSetCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType, string aDatabase, string aCube, OlapDimensionCollectionBase aDimensions, Dictionary<string, CalculationMDX> aCalculationMDXs)
      : base(aConnectionInfo, aItemType)
    {
      _Database = aDatabase;
      _Cube = aCube;
      this.Dimensions = aDimensions;
      this.CalculationMDXs = aCalculationMDXs;
    }
    public OlapSetCollectionBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
      : base(aConnectionInfo, aXmlNode)
    {
    }

    #region OlapMetadataCollectionBase Members

    /// <summary>
    /// Starts from the base parameters, then marks the request as a sets request and narrows it to
    /// this collection's database and cube.
    /// </summary>
    protected override OlapDataPortalParameterMetadata FetchProcessBegin()
    {
      OlapDataPortalParameterMetadata lParam = base.FetchProcessBegin();
      lParam.RequestKind = OlapRequestKind.orSets;
      lParam.Parameters.Add("Database", _Database);
      lParam.Parameters.Add("Cube", _Cube);

      return lParam;
    }
    protected override void FetchProcessEnd(OlapDataPortalResultTable aDataPortalResult)
    {
      // Clearing first makes a repeated fetch replace the earlier sets rather than add to them.
      Clear();

      List<OlapMetadataObjectBase> lResultCollection = ResultCollectionPrepare(aDataPortalResult);
      // Capacity counts every result row, including sets the loop below may skip.
      Capacity = lResultCollection.Count;

      // Each result is cast to OlapSetObjectBase, so an item of any other type throws
      // InvalidCastException here.
      foreach (OlapSetObjectBase lSetObject in lResultCollection)
      {
        // HierarchyObject is null when Init found no hierarchy whose ID equals the set's
        // Hierarchy; such sets are dropped.
        if (lSetObject.HierarchyObject != null)
          Add(lSetObject.ID, lSetObject);
      }
    }
    protected override string XmlNodeName
    {
      get
      {
        return "Sets";
      }
    }

    #endregion

    #region Properties

    public Dictionary<string, CalculationMDX> CalculationMDXs
    {
      get
      {
        return _CalculationMDXs;
      }
      private set
      {
        _CalculationMDXs = value;
      }
    }
    public string Cube
    {
      get
      {
        return _Cube;
      }
    }
    public string Database
    {
      get
      {
        return _Database;
      }
    }
    public OlapDimensionCollectionBase Dimensions
    {
      get
      {
        return _Dimensions;
      }
      private set
      {
        _Dimensions = value;
      }
    }

    #endregion
  }

  #endregion

  #region class OlapSetObjectBase

  /// <summary>
  /// A set has no child objects: ChildCollectionCreate returns null and EstimatedChildrenCount is
  /// always 0.
  /// </summary>
  [MetadataObject("SET_NAME", "SET_CAPTION")]
  public abstract class OlapSetObjectBase :
    OlapMetadataObjectBase, // Base class
    OlapInterfaces.IOlapCube,
    OlapInterfaces.IOlapDataBase,
    OlapInterfaces.IOlapDimension,
    OlapInterfaces.IOlapHierarchy
  {
    private const string XML_SCOPE = "Scope";
    private const string XML_DESCRIPTION = "Description";
    private const string XML_EXPRESSION = "Expression";
    private const string XML_DIMENSIONS = "Dimensions";
    private const string XML_DISPLAY_FOLDER = "DisplayFolder";
    /// <summary>
    /// Enabled calculated sets and plain sets share base index 51; disabled calculated sets start
    /// at 54.
    /// </summary>
    private const int IMAGE_INDEX_CALCULATED_SET = 51;
    private const int IMAGE_INDEX_CALCULATED_SET_DISABLED = 54;
    private const int IMAGE_INDEX_SET = 51;

    /// <summary>
    /// -1 marks a scope that was never loaded, matching the fallback XmlLoad uses.
    /// </summary>
    private int _Scope = -1;
    private string _Database;
    private string _Cube;
    private string _Description;
    private string _Expression;
    private string _Dimensions;
    private string _DisplayFolder;
    private List<OlapLevelObjectBase> _Levels;
    private OlapSetType _SetType;
    private Dictionary<string, CalculationMDX> _CalculationMDXs;
    private OlapHierarchyObjectBase _HierarchyObject;

    #region Construction and init

    #region Cosntruct and destruct

    public OlapSetObjectBase(string aID, string aCaption)
      : base(aID, aCaption)
    {
    }
    public OlapSetObjectBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
      : base(aConnectionInfo, aXmlNode)
    {
    }

    #endregion

    #region OlapMetadataObjectBase Members

    protected override OlapMetadataCollectionBase ChildCollectionCreate()
    {
      return null;
    }
    protected override void XmlLoad(XmlNode aXmlNode)
    {
      base.XmlLoad(aXmlNode);

      // A missing attribute yields -1 for the scope and null for each string.
      _Scope = XmlUtils.AttributeIntGet(aXmlNode, XML_SCOPE, -1);
      _Description = XmlUtils.AttributeStringGet(aXmlNode, XML_DESCRIPTION, null);
      _Expression = XmlUtils.AttributeStringGet(aXmlNode, XML_EXPRESSION, null);
      _Dimensions = XmlUtils.AttributeStringGet(aXmlNode, XML_DIMENSIONS, null);
      _DisplayFolder = XmlUtils.AttributeStringGet(aXmlNode, XML_DISPLAY_FOLDER, null);
    }
    protected override void XmlSave(XmlDocument aXmlDocument, XmlNode aXmlNode)
    {
      base.XmlSave(aXmlDocument, aXmlNode);

      XmlUtils.AttributeValueSet(aXmlNode, XML_SCOPE, _Scope);
      XmlUtils.AttributeValueSet(aXmlNode, XML_DESCRIPTION, _Description);
      XmlUtils.AttributeValueSet(aXmlNode, XML_EXPRESSION, _Expression);
      XmlUtils.AttributeValueSet(aXmlNode, XML_DIMENSIONS, _Dimensions);
      XmlUtils.AttributeValueSet(aXmlNode, XML_DISPLAY_FOLDER, _DisplayFolder);
    }
    protected override string XmlNodeName
    {
      get
      {
        return "Set";
      }
    }

    #endregion

    #region OlapMetadataObjectBase Scoping Members

    /// <summary>
    /// After the base init, the set copies the owner's calculation dictionary reference and scans
    /// every hierarchy of every dimension. The first hierarchy whose ID equals Hierarchy (the
    /// DIMENSIONS value) becomes HierarchyObject, and the scan stops there. If the owner is not a
    /// set collection, nothing is resolved. The owner's Dimensions must not be null here.
    /// </summary>
    internal override void Init(Dictionary<string, object> aResultData, Dictionary<string, object> aOwnerCollectionData)
    {
      base.Init(aResultData, aOwnerCollectionData);
    
      OlapSetCollectionBase lSetCollection = OwnerCollection as OlapSetCollectionBase;
      if (lSetCollection != null)
      {
        this.CalculationMDXs = lSetCollection.CalculationMDXs;
        foreach (OlapDimensionObjectBase lDimension in lSetCollection.Dimensions.Values)
        {
          foreach (OlapHierarchyObjectBase lHierarchy in lDimension.Children.Values)
          {
            if (lHierarchy.ID == Hierarchy)
            {
              HierarchyObject = lHierarchy;
              return;
            }
          }
        }
      }
    }

    #endregion

    #endregion

    #region Properties

    [MetadataObjectProperty(InitSource.srcOwnerCollection, "Database")]
    public string Database
    {
      get
      {
        return _Database;
      }
      set
      {
        _Database = value;
      }
    }
    [MetadataObjectProperty(InitSource.srcOwnerCollection, "Cube")]
    public string Cube
    {
      get
      {
        return _Cube;
      }
      set
      {
        _Cube = value;
      }
    }
    [MetadataObjectProperty(InitSource.srcDataPortalResult, "SCOPE")]
    public int Scope
    {
      get
      {
        return _Scope;
      }
      set
      {
        _Scope = value;
      }
    }
    [MetadataObjectProperty(InitSource.srcDataPortalResult, "DESCRIPTION")]
    public string Description
    {
      get
      {
        return _Description;
      }
      set
      {
        _Description = value;
      }
    }
    [MetadataObjectProperty(InitSource.srcDataPortalResult, "EXPRESSION")]
    public string Expression
    {
      get
      {
        return _Expression;
      }
      set
      {
        _Expression = value;
      }
    }
    /// <summary>
    /// Hierarchy returns this value unchanged, so it is the key Init matches against hierarchy IDs.
    /// </summary>
    [MetadataObjectProperty(InitSource.srcDataPortalResult, "DIMENSIONS")]
    public string Dimensions
    {
      get
      {
        return _Dimensions;
      }
      set
      {
        _Dimensions = value;
      }
    }
    [MetadataObjectProperty(InitSource.srcDataPortalResult, "SET_DISPLAY_FOLDER")]
    public string DisplayFolder
    {
      get
      {
        return _DisplayFolder;
      }
      set
      {
        _DisplayFolder = value;
      }
    }
    public Dictionary<string, CalculationMDX> CalculationMDXs
    {
      get
      {
        return _CalculationMDXs;
      }
      set
      {
        _CalculationMDXs = value;
      }
    }
    public override int EstimatedChildrenCount
    {
      get
      {
        return 0;
      }
      set
      {
        // not relevant
      }
    }
    public OlapHierarchyObjectBase HierarchyObject
    {
      get
      {
        return _HierarchyObject;
      }
      set
      {
        _HierarchyObject = value;
      }
    }
    /// <summary>
    /// Calculated sets add the integer value of _SetType to their base. For example, a type whose
    /// value is 2 gives 53 when enabled and 56 when disabled. Non-calculated sets always get 51.
    /// </summary>
    public override int ImageIndex
    {
      get
      {
        if (IsCalculated)
        {
          return (Enabled ? IMAGE_INDEX_CALCULATED_SET : IMAGE_INDEX_CALCULATED_SET_DISABLED) + (int)_SetType;
        }
        else
        {
          return IMAGE_INDEX_SET;
        }
      }
    }
    /// <summary>
    /// Only the three calculated-set types count; every other set type is treated as plain.
    /// </summary>
    public bool IsCalculated
    {
      get
      {
        return 
          _SetType == OlapSetType.ostCalculatedSetAdminCube ||
          _SetType == OlapSetType.ostCalculatedSetAdminReport ||
          _SetType == OlapSetType.ostCalculatedSetUserReport;
      }
    }
    /// <summary>
    /// The first read runs an MDX query through MDXExecuter and caches the result. Assigning null
    /// makes the next read query again.
    /// </summary>
    public List<OlapLevelObjectBase> Levels
    {
      get
      {
        if (_Levels == null)
          _Levels = MDXExecuter.Instance.SetLevelsGet(this);

        return _Levels;
      }
      set
      {
        _Levels = value;
      }
    }
    public OlapSetType SetType
    {
      get
      {
        return _SetType;
      }
      set
      {
        _SetType = value;
      }
    }

    /// <summary>
    /// Requires a resolved HierarchyObject; on a set whose lookup failed, this throws
    /// NullReferenceException.
    /// </summary>
    public string Dimension
    {
      get
      {
        return this.HierarchyObject.ParentObject.ID;
      }
    }

    public string Hierarchy
    {
      get
      {
        return this.Dimensions;
      }
    }

    #endregion
  }

  #endregion
}
