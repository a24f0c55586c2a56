using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FrameworkBase.Utils.Security
{
  /// <summary>
  /// Property bag passed to or from a web method. It travels as one element of binary-serialized,
  /// optionally encrypted data, so derived classes only declare typed properties over PropertyGet/PropertySet.
  /// </summary>
  [Serializable]
  public abstract class SecurityParameterBase : IXmlSerializable
  {
    private const string ELEMENT_DATA = "Data";
    private Dictionary<string, object> _Properties = new Dictionary<string, object>();

    protected SecurityParameterBase() { }

    /// <summary>Encryption of the data on the wire.</summary>
    protected virtual CryptAlg CryptAlg { get { return CryptAlg.Rijndael; } }

    /// <summary>Returns a property, or the default value when it was never set.</summary>
    protected T PropertyGet<T>(string aName, T aDefault)
    {
      object lValue;
      return _Properties.TryGetValue(aName, out lValue) ? (T)lValue : aDefault;
    }

    /// <summary>Sets a property.</summary>
    protected void PropertySet<T>(string aName, T aValue)
    {
      _Properties[aName] = aValue;
    }

    #region IXmlSerializable

    XmlSchema IXmlSerializable.GetSchema() { return null; }

    void IXmlSerializable.ReadXml(XmlReader aReader)
    {
      bool lEmpty = aReader.IsEmptyElement;
      aReader.ReadStartElement();
      if (lEmpty) return;
      if (aReader.IsStartElement(ELEMENT_DATA))
      {
        byte[] lData = Convert.FromBase64String(aReader.ReadElementContentAsString());
        if (CryptAlg != CryptAlg.None) lData = CryptUtils.DecryptData(lData);
        using (MemoryStream lStream = new MemoryStream(lData))
          _Properties = (Dictionary<string, object>)new BinaryFormatter().Deserialize(lStream);
      }
      aReader.ReadEndElement();
    }

    void IXmlSerializable.WriteXml(XmlWriter aWriter)
    {
      using (MemoryStream lStream = new MemoryStream())
      {
        new BinaryFormatter().Serialize(lStream, _Properties);
        byte[] lData = lStream.ToArray();
        if (CryptAlg != CryptAlg.None) lData = CryptUtils.EncryptData(lData);
        aWriter.WriteElementString(ELEMENT_DATA, Convert.ToBase64String(lData));
      }
    }

    #endregion IXmlSerializable
  }
}
