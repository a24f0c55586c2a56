using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FrameworkBase.Business.Settings
{
  /// <summary>
  /// Settings object whose properties keep their values by key (see PropertyNameAttribute). Only set
  /// values are saved, as one element per key; unset keys give the property's DefaultValue.
  /// </summary>
  [Serializable]
  public abstract class SettingsObjectBase : IXmlSerializable
  {
    private const string ELEMENT_ROOT = "Settings";
    private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();
    private bool _IsDirty;

    protected SettingsObjectBase() { }

    #region Values
    /// <summary>Value of the key, converted from its saved text when needed; the default when unset.</summary>
    protected T PropertyValueGet<T>(string aName)
    {
      object lValue;
      if (!_Values.TryGetValue(aName, out lValue)) lValue = DefaultValueGet(aName);
      if (lValue == null || lValue is T) return (T)lValue;
      if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), lValue.ToString());
      return (T)Convert.ChangeType(lValue, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
    }

    protected void PropertyValueSet<T>(string aName, T aValue)
    {
      if (!Equals(PropertyValueGet<T>(aName), aValue)) _IsDirty = true;
      _Values[aName] = aValue;
    }

    /// <summary>True when a value has changed since the last Load or Save.</summary>
    public bool IsDirty
    {
      get { return _IsDirty; }
    }

    /// <summary>Takes over all values of aSource.</summary>
    public void Assign(SettingsObjectBase aSource)
    {
      _Values.Clear();
      foreach (KeyValuePair<string, object> lValue in aSource._Values) _Values.Add(lValue.Key, lValue.Value);
      _IsDirty = true;
    }

    private object DefaultValueGet(string aName)
    {
      foreach (PropertyInfo lProperty in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
      {
        PropertyNameAttribute lName = (PropertyNameAttribute)Attribute.GetCustomAttribute(lProperty, typeof(PropertyNameAttribute));
        if (lName == null || lName.Name != aName) continue;
        DefaultValueAttribute lDefault = (DefaultValueAttribute)Attribute.GetCustomAttribute(lProperty, typeof(DefaultValueAttribute));
        return lDefault == null ? null : lDefault.Value;
      }
      return null;
    }
    #endregion Values

    #region Load / Save
    /// <summary>Replaces the values by those of an XML text written by Save.</summary>
    public void Load(string aXml)
    {
      _Values.Clear();
      _IsDirty = false;
      if (string.IsNullOrEmpty(aXml)) return;
      using (XmlReader lReader = XmlReader.Create(new StringReader(aXml)))
      {
        lReader.MoveToContent();
        ((IXmlSerializable)this).ReadXml(lReader);
      }
    }

    /// <summary>Returns the set values as an XML text.</summary>
    public string Save()
    {
      _IsDirty = false;
      StringWriter lText = new StringWriter(CultureInfo.InvariantCulture);
      using (XmlWriter lWriter = XmlWriter.Create(lText, new XmlWriterSettings { OmitXmlDeclaration = true }))
      {
        lWriter.WriteStartElement(ELEMENT_ROOT);
        ((IXmlSerializable)this).WriteXml(lWriter);
        lWriter.WriteEndElement();
      }
      return lText.ToString();
    }
    #endregion Load / Save

    #region IXmlSerializable
    XmlSchema IXmlSerializable.GetSchema() { return null; }

    void IXmlSerializable.ReadXml(XmlReader aReader)
    {
      bool lEmpty = aReader.IsEmptyElement;
      aReader.ReadStartElement();
      if (lEmpty) return;
      while (aReader.MoveToContent() == XmlNodeType.Element)
        _Values[aReader.LocalName] = aReader.ReadElementContentAsString();
      aReader.ReadEndElement();
    }

    void IXmlSerializable.WriteXml(XmlWriter aWriter)
    {
      foreach (KeyValuePair<string, object> lValue in _Values)
        if (lValue.Value != null)
          aWriter.WriteElementString(lValue.Key, Convert.ToString(lValue.Value, CultureInfo.InvariantCulture));
    }
    #endregion IXmlSerializable
  }
}
