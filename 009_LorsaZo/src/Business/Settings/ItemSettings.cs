/*
 * Describes one report item as XML attributes: either a measure known only by its ID, or a
 * dimension and hierarchy member whose ID may be empty and which can be flagged as a set. The
 * constructors fill the fields directly. Load restores the fields from a node's attributes, and
 * Save writes the matching attributes before handing the node to the base class's Save.
 */
using System;
using FrameworkBase.Utils;
using System.Xml;
using LorsaZo.Business;
using FrameworkBase.Exceptions;

namespace LorsaZo.Business.Settings
{
  [Serializable]
  public class ItemSettings : SettingsBase
  {
    private const string XML_ATTRIBUTE_DIMENSION = "Dimension";
    private const string XML_ATTRIBUTE_HIERARCHY = "Hierarchy";
    private const string XML_ATTRIBUTE_ID = "ID";
    private const string XML_ATTRIBUTE_IS_MEASURE = "IsMeasure";
    private const string XML_ATTRIBUTE_IS_SET = "IsSet";

    private bool _IsMeasure;
    private bool _IsSet;
    private string _Dimension = string.Empty;
    private string _Hierarchy = string.Empty;
    private string _ID = string.Empty;

    internal ItemSettings(XmlNode e)
      : base(e, true)
    {
    }

    /// <summary>
    /// Builds a measure item: only the ID matters, so Dimension and Hierarchy stay empty.
    /// </summary>
    public ItemSettings(string aID, XmlNode aXmlConfiguration)
      : base(aXmlConfiguration)
    {
      _ID = aID;
      _IsMeasure = true;
    }

    /// <summary>
    /// Builds a non-measure item. The level name is kept in the ID field, so Save writes it as the
    /// ID attribute when it is not empty.
    /// </summary>
    public ItemSettings(string aDimension, string aHierarchy, string aLevel, XmlNode aXmlConfiguration)
      : base(aXmlConfiguration)
    {
      _Dimension = aDimension;
      _Hierarchy = aHierarchy;
      _ID = aLevel;
    }

    public ItemSettings(string aID, string aDimension, string aHierarchy, XmlNode aXmlConfiguration, bool aIsSet)
      : base(aXmlConfiguration)
    {
      this._ID = aID;
      this._Dimension = aDimension;
      this._Hierarchy = aHierarchy;
      this._IsSet = aIsSet;

    }

    /// <summary>
    /// Missing attributes fall back to false or an empty string. Dimension and Hierarchy are read
    /// only for non-measures, so on a measure node they keep the values they already had.
    /// </summary>
    public override void Load(XmlNode aNode)
    {
      base.Load(aNode);
      _IsMeasure = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_MEASURE, false);
      _IsSet = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_SET, false);
      _ID = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_ID, string.Empty);
      if (!_IsMeasure)
      {
        _Dimension = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_DIMENSION, string.Empty);
        _Hierarchy = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_HIERARCHY, string.Empty);
      }
    }

    public override XmlNode Save(XmlNode aNode)
    {
      // Records the last step reached, so the exception names where Save stopped along with the
      // node's XML, or "null". For example, a non-measure with an empty ID and IsSet false gets
      // only the Dimension and Hierarchy attributes.
      int place = 0;
      try
      {
        if (IsMeasure)
        {
          place = 1;
          XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_IS_MEASURE, true);
          place = 2;
          XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_ID, ID);
        }
        else
        {
          place = 3;
          // IsSet is written only when true, and Load reads a missing attribute as false, so the
          // value survives a round trip.
          if (IsSet)
            XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_IS_SET, true);
          place = 4;
          XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_DIMENSION, Dimension);
          place = 5;
          XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_HIERARCHY, Hierarchy);
          place = 6;
          if (ID != string.Empty)
          {
            place = 7;
            XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_ID, ID);
          }
        }
        // The base attributes are saved after the item's own, and the base result is returned.
        place = 8;
        return base.Save(aNode);
      }
      catch (Exception ex)
      {
        throw new ExceptionFramework("ItemSettings.Save crash, place=" + place + ", aNode: " + ((aNode == null) ? "null" : ("\n\n" + aNode.OuterXml + "\n\n")), ex);
      }
    }

    #region Properties
    public string Dimension
    {
      get
      {
        return _Dimension;
      }
    }

    public string Hierarchy
    {
      get
      {
        return _Hierarchy;
      }
    }

    public string ID
    {
      get
      {
        return _ID;
      }
    }

    public bool IsMeasure
    {
      get
      {
        return _IsMeasure;
      }
    }

    public bool IsSet
    {
      get
      {
        return _IsSet;
      }
    }
    #endregion
  }
}
