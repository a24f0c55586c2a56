/*
 * A keyed collection of OLAP metadata objects that fills itself either through a data-portal
 * discovery call or from XML. Fetch hands the data portal a parameter object carrying
 * FetchProcessEnd, which receives the result table, clears the collection, has
 * ResultCollectionPrepare build one item per result row through a reflected (string, string)
 * constructor, and adds each item keyed by its ID. Every item created or loaded is bound to this
 * collection, its parent object and the shared connection info through BusinessObjectInitialize.
 * XmlSave and the XML constructor round-trip the fetched flag, the item type's assembly-qualified
 * name and each item's own XML, while ITypedList exposes the item type's properties for data
 * binding.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.ComponentModel.Design;
using System.Xml;
using System.Runtime.Remoting;

using FrameworkBase;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;

namespace OlapFramework.Olap.Metadata
{
  [Serializable]
  [OlapDataPortal ("Default")]
  public abstract class OlapMetadataCollectionBase : NameValueCollectionEx, ITypedList
  {
    #region Attributes
    private OlapConnectionInfo _ConnectionInfo;
    private OlapDataPortalBase _DataPortal;
    private bool _IsFetched;
    /// <summary>
    /// Concrete item type: it needs a public (string, string) constructor for fetching, an
    /// (OlapConnectionInfo, XmlNode) constructor for XML loading, and a MetadataObjectAttribute.
    /// </summary>
    private Type _ItemType;
    /// <summary>
    /// Cached by ItemTypeConstructorGreate; it stays null when the item type has no (string,
    /// string) constructor, so fetching depends on that constructor existing.
    /// </summary>
    private ConstructorInfo _itemTypeConstructor;
    /// <summary>
    /// Copied into every fetch parameter object built by FetchProcessBegin.
    /// </summary>
    private bool _KillExecutor;
    private OlapMetadataObjectBase _ParentObject;
    #endregion
    protected abstract string XmlNodeName { get; }

    #region Constructors 
    public OlapMetadataCollectionBase (OlapConnectionInfo aConnectionInfo, Type aItemType)
    {
      Sorted = false;
      _ConnectionInfo = aConnectionInfo;
      _ItemType = aItemType;
      ItemTypeConstructorGreate ();
    }

    public OlapMetadataCollectionBase (OlapMetadataObjectBase aParentObject, Type aItemType)
    {
      Sorted = false;
      _ParentObject = aParentObject;
      // The parent must be non-null here, since its connection info is inherited.
      _ConnectionInfo = ParentObject.ConnectionInfo;
      _ItemType = aItemType;
      ItemTypeConstructorGreate ();
    }

    public OlapMetadataCollectionBase (OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
    {
      _ConnectionInfo = aConnectionInfo;
      // Runs after _ConnectionInfo is set because XmlLoad passes ConnectionInfo to every item
      // constructor.
      XmlLoad (aXmlNode);
      // Must follow XmlLoad, which is what assigns _ItemType from the XML.
      ItemTypeConstructorGreate ();
    }
    #endregion
    #region Private methods
    private OlapMetadataObjectBase BusinessObjectCreate (string aID, string aCaption)
    {
      object[] lValues = new object[] {aID, aCaption};

      // Invokes the cached constructor with the row's ID and caption, in that order.
      OlapMetadataObjectBase lMetadata =
        (OlapMetadataObjectBase)_itemTypeConstructor.Invoke (lValues);

      BusinessObjectInitialize (lMetadata);

      return lMetadata;
    }
    #endregion
    #region Internal methods
    internal void ParentObjectSet (OlapMetadataObjectBase aParentObject)
    {
      _ParentObject = aParentObject;

      // Items exist only after a fetch; items added later get the current parent through
      // BusinessObjectInitialize.
      if (IsFetched)
          foreach (OlapMetadataObjectBase lItem in Values)
            lItem.ParentObjectSet (aParentObject);
    }
    #endregion
    #region Protected methods
    protected void BusinessObjectInitialize (OlapMetadataObjectBase aMetadataObject)
    {
      // Binds owner, parent and connection, so every item shares this collection's connection info
      // rather than its own.
      aMetadataObject.OwnerCollectionSet (this);
      aMetadataObject.ParentObjectSet (ParentObject);
      aMetadataObject.ConnectionInfo = ConnectionInfo;
    }

    protected virtual OlapDataPortalParameterMetadata FetchProcessBegin ()
    {
      // Subclasses may override to add parameters; FetchProcessEnd is supplied as the handler for
      // the result table.
      return new OlapDataPortalParameterMetadata (_ConnectionInfo,
                                                  FetchProcessEnd, _KillExecutor);
    }

    protected virtual void FetchProcessEnd (OlapDataPortalResultTable aDataPortalResult)
    {
      // Clearing first means a repeated fetch replaces the items instead of appending to them.
      Clear ();

      List<OlapMetadataObjectBase> lTemporaryMetadataCollection =
        ResultCollectionPrepare (aDataPortalResult);

      // Presizes storage to the row count, e.g. 12 rows gives capacity 12.
      Capacity = lTemporaryMetadataCollection.Count;

      foreach (OlapMetadataObjectBase lMetadataItem in lTemporaryMetadataCollection)
        Add (lMetadataItem.ID, lMetadataItem);
    }

    protected virtual void ItemTypeConstructorGreate ()
    {
      _itemTypeConstructor = _ItemType.GetConstructor (new Type[]
        {FrameworkBaseDefs.TYPE_STRING, FrameworkBaseDefs.TYPE_STRING});
    }

    /// <summary>
    /// Function returns the list of metadata-objects received from business 
    /// layer based on DSO metadata result.
    /// Function could have been overloaded if it is necessary to do more 
    /// complex parsing of the input (see Dimension or LevelCollection)
    /// </summary>
    protected virtual List<OlapMetadataObjectBase> ResultCollectionPrepare (
      OlapDataPortalResultTable aDataPortalResult)
    {
      List<OlapMetadataObjectBase> rObjects =
          new List<OlapMetadataObjectBase> (aDataPortalResult.Rows.Length);

      Dictionary<string, object> lParams = new Dictionary<string, object> ();

      #region Find parameter attributes with are from owner collection
      // For each item property marked with a MetadataObjectPropertyAttribute whose InitSource is
      // srcOwnerCollection, reads the collection property named by PropertyName and passes the
      // value to every item's Init. For example, a PropertyName of X stores this.X under key X.
      foreach (PropertyInfo lItemProperty in ItemType.GetProperties ())
      {
        object[] lObjects = lItemProperty.GetCustomAttributes (
          OlapFrameworkDefs.TYPE_MetadataObjectPropertyAttribute, false);

        if (lObjects.Length > 0)
        {
          MetadataObjectPropertyAttribute lItemPropertyAttibute =
            (MetadataObjectPropertyAttribute)lObjects[0];

          if (lItemPropertyAttibute.InitSource == InitSource.srcOwnerCollection)
          {
            string lOwnerCollectionPropertyName =
              lItemPropertyAttibute.PropertyName;

            // The named property must exist on this collection's runtime type, and no two item
            // properties may name the same one, since Dictionary.Add rejects duplicate keys.
            lParams.Add (lOwnerCollectionPropertyName,
                         GetType ().GetProperty (lOwnerCollectionPropertyName).
                             GetValue (this, null));
          }
        }
      }
      #endregion

      // Inherited attributes count; at least one must be present, because element 0 is read
      // unconditionally.
      MetadataObjectAttribute[] lMetadataObjectAttribute =
        (MetadataObjectAttribute[])ItemType.GetCustomAttributes (
          OlapFrameworkDefs.TYPE_MetadataObjectAttribute, true);

      MetadataObjectAttribute lAttribute = lMetadataObjectAttribute[0];
      String lIDField = lAttribute.IDField;
      String lCaptionField = lAttribute.CaptionField;
      String lEstimatedChildCountField =
        lAttribute.EstimatedChildCountField;

      for (int i = 0; i < aDataPortalResult.Rows.Length; i++)
      {
        Dictionary<string, object> lResultRow = aDataPortalResult.RowGet (i);

        // The ID and caption fields must hold strings, because the casts fail on other types.
        string lID = (string)lResultRow[lIDField];

        string lCaption = (string)lResultRow[lCaptionField];

        OlapMetadataObjectBase lMetadata = BusinessObjectCreate (lID, lCaption);

        lMetadata.Init (lResultRow, lParams);

        // Applies only when the attribute names a field, and that field must hold a boxed int.
        if (!String.IsNullOrEmpty (lEstimatedChildCountField))
          lMetadata.EstimatedChildrenCountSet ((int)lResultRow[lEstimatedChildCountField]);
        
        // Each item is marked fetched so it doesn't trigger its own discovery.
        lMetadata.FetchedSet ();

        rObjects.Add (lMetadata);
      }

      // The flag is raised before FetchProcessEnd adds the items.
      _IsFetched = true;

      return rObjects;
    }

    protected virtual void XmlLoad (XmlNode aXmlNode)
    {
      // Defaults to false when the attribute is absent.
      _IsFetched = aXmlNode.AttributeBoolGet ("IsFetched", false);

      // The saved name must resolve to a loadable type; XmlSave writes the assembly-qualified name
      // for this.
      _ItemType = Type.GetType (aXmlNode.AttributeStringGet ("ItemType", null));

      ConstructorInfo lConstructor = ItemType.GetConstructor
        (new Type[] {typeof (OlapConnectionInfo), typeof (XmlNode)});

      // Each child node becomes one item through its (OlapConnectionInfo, XmlNode) constructor and
      // is keyed by the item's ID.
      foreach (XmlNode lOlapMetadataNode in aXmlNode)
      {
        OlapMetadataObjectBase lDimension = (OlapMetadataObjectBase)
          lConstructor.Invoke (new object[] {ConnectionInfo, lOlapMetadataNode});

        BusinessObjectInitialize (lDimension);

        Add (lDimension.ID, lDimension);
      }
    }

    protected virtual void XmlSave (XmlDocument aXmlDocument, XmlNode aXmlNode)
    {
      aXmlNode.AttributeValueSet ("IsFetched", IsFetched);

      // Mirrors XmlLoad, which reads these same two attributes back.
      aXmlNode.AttributeValueSet ("ItemType", ItemType.AssemblyQualifiedName);

      foreach (OlapMetadataObjectBase lDimension in Values)
      {
        // Items serialize themselves in enumeration order, and XmlLoad re-adds them in that order.
        aXmlNode.AppendChild (lDimension.XmlSave (aXmlDocument));
      }
    }
    #endregion
    #region Public methods
    public virtual void Fetch ()
    {
      try
      {
        // Portal exceptions are rewrapped with their Kind preserved; any other exception
        // propagates unchanged.
        DataPortal.MetadataDiscover (FetchProcessBegin ());
      }
      catch (ExceptionOlapDataPortal lEx)
      {
        throw new ExceptionOlapMetadataBase ("Failed to load metadata.", lEx, lEx.Kind);
      }
    }

    public virtual void Fetch (XmlNode aNode)
    {
      // Does not read the node; it marks the collection fetched and re-points every current item's
      // owner at this collection.
      _IsFetched = true;

      foreach (OlapMetadataObjectBase lItem in Values)
        lItem.OwnerCollectionSet (this);
    }

    /// <summary>
    /// Method is used in a special case where metadata-objects is already created
    /// and should be just marked as created (there is no need to make the
    /// Fetch from database call)
    /// </summary>
    public void FetchedSet ()
    {
      _IsFetched = true;
    }

    /// <summary>
    /// This recursive method marks all collections and metadata objects 
    /// which don't have values to prevent automatic fetch.
    /// The method is used in combination with MetadataObjectBase.Init() 
    /// and need to be called when we manually add children to collection.
    /// </summary>
    public void ManualFetchModeSet (bool aRecursively)
    {
      //Prevent of automatic fetch for empty collection
      FetchedSet ();

      // Passes aRecursively through, so each item decides whether to descend into its children.
      foreach (OlapMetadataObjectBase lItem in Values)
        lItem.ManualFetchModeSet (aRecursively);
    }

    /// <summary>
    /// Does nothing here; subclasses with levels override it.
    /// </summary>
    public virtual void LevelNumbersSetRecursive (int aLevelNumber, int? aCheckedLevelNumber)
    {
    }

    public XmlNode XmlSave (XmlDocument aXmlDocument)
    {
      // The element name comes from the subclass's XmlNodeName.
      XmlNode lXmlNode = aXmlDocument.CreateElement (XmlNodeName);

      XmlSave (aXmlDocument, lXmlNode);

      return lXmlNode;
    }
    #endregion
    #region Properties
    public OlapMetadataObjectBase this[string aName]
    {
      get { return (OlapMetadataObjectBase)base[aName]; }
    }

    /// <summary>Item at the position in collection order.</summary>
    public OlapMetadataObjectBase this[int aIndex]
    {
      // Positional access goes through the IList view of the base collection.
      get { return (OlapMetadataObjectBase)((System.Collections.IList)this)[aIndex]; }
    }

    public OlapConnectionInfo ConnectionInfo
    {
      get { return _ConnectionInfo; }
      set { _ConnectionInfo = value; }
    }

    public bool IsFetched
    {
      get { return _IsFetched; }
      protected set { _IsFetched = value; }
    }

    public bool KillExecutor
    {
      get { return _KillExecutor; }
      set { _KillExecutor = value; }
    }

    public OlapMetadataObjectBase ParentObject
    {
      get { return _ParentObject; }
    }

    private OlapDataPortalBase DataPortal
    {
      get
      {
        // Created on first use and then reused; the factory receives this collection's runtime
        // type.
        if (_DataPortal == null)
          _DataPortal = OlapDataPortalFactory.OlapDataPortalCreate (GetType ());

        return _DataPortal;
      }
    }

    private Type ItemType
    {
      get { return _ItemType; }
    }
    #endregion

    #region ITypedList Members

    string ITypedList.GetListName (PropertyDescriptor[] aListAccessors)
    {
      StringBuilder rResult = new StringBuilder ();
      // Joins accessor names with commas, e.g. accessors A and B give "A,B", and an empty array
      // gives an empty string.
      for (int i = 0; i < aListAccessors.Length; i++)
      {
        if (i > 0)
          rResult.Append (',');
        rResult.Append (aListAccessors[i].Name);
      }
      return rResult.ToString ();
    }

    PropertyDescriptorCollection ITypedList.GetItemProperties (
      PropertyDescriptor[] aListAccessors)
    {
      // Ignores the accessors and always describes the item type's properties.
      return TypeDescriptor.GetProperties (ItemType);
    }

    #endregion
  }
}
