using System;
using System.Xml;

using FrameworkBase.Utils;

namespace LorsaZo.Business.Settings {
  /// <summary>
  /// Provides configuration for a filter in a report version
  /// </summary>
  [Serializable]
  public class FilterSettings : SettingsBase {

    #region vars
    #region xml attributes
    private const string XML_ATTRIBUTE_ACTIVE = "Active";
    private const string XML_ATTRIBUTE_NAME = "Name";
    #endregion
    /// <summary>
    /// These match the fallbacks in Load, so a missing Active attribute means true and a missing
    /// Name means an empty string.
    /// </summary>
    private bool _Active = true;
    private string _Name = String.Empty;
    #endregion vars

    /// <summary>
    /// Only this constructor passes true to the base.
    /// </summary>
    internal FilterSettings(XmlNode aNode) : base(aNode, true) { }

    /// <summary>
    /// Filter setting with a given name and xml configuration
    /// </summary>
    /// <param name="aActive">False if filter is inactive</param>
    /// <param name="aName">Filter's name</param>
    /// <param name="aXmlConfiguration">Xml filter configuration</param>
    public FilterSettings(bool aActive, string aName, XmlNode aXmlConfiguration) : base(aXmlConfiguration) {
      _Active = aActive;
      _Name = aName;
    }

    #region methods

    /// <summary>
    /// Loads the given xml node as filter settings
    /// </summary>
    /// <param name="aNode">Xml node to load filter settings from</param>
    public override void Load(XmlNode aNode) {
      // The base settings load first, then the Active and Name attributes from the same node.
      base.Load(aNode);
      _Active = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_ACTIVE, true);
      _Name = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_NAME, String.Empty);
    }

    /// <summary>
    /// The Active and Name attributes are written onto the node before the base saves, and the
    /// base's returned node is passed back.
    /// </summary>
    public override XmlNode Save(XmlNode aNode) {
      XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_ACTIVE, Active);
      XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_NAME, Name);
      return base.Save(aNode);
    }
    #endregion

    #region properties

    public bool Active {
      get { return _Active; }
      set { _Active = value; }
    }

    /// <summary>
    /// Read-only. Name is set only by the public constructor or by Load.
    /// </summary>
    public string Name {
      get { return _Name; }
    }
    #endregion properties

  }
}
