/*
 * Carries the ordered collection through XML as a single Data element. WriteXml copies the keys
 * and values into two parallel object arrays, binary-serializes that pair of arrays and writes it
 * as base64 text. ReadXml decodes the text and inserts each pair at its index, so the order is
 * kept.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FrameworkBase.Collections
{
  /// <summary>
  /// Ordered dictionary with integer keys (see CollectionBaseEx). In XML (web-service results) it
  /// travels as one element of its binary-serialized keys and values, in collection order.
  /// </summary>
  [Serializable]
  public class KeyValueCollectionEx : CollectionBaseEx, IXmlSerializable
  {
    private const string ELEMENT_DATA = "Data";

    public KeyValueCollectionEx() : base() { }

    public KeyValueCollectionEx(int aCapacity) : base(aCapacity) { }

    #region IXmlSerializable
    XmlSchema IXmlSerializable.GetSchema() { return null; }

    void IXmlSerializable.ReadXml(XmlReader aReader)
    {
      bool lEmpty = aReader.IsEmptyElement;
      aReader.ReadStartElement();
      // An empty element, or one without a Data child, leaves the current contents as they are,
      // because Clear runs only after data was decoded.
      if (lEmpty) return;
      if (aReader.IsStartElement(ELEMENT_DATA))
        using (MemoryStream lStream = new MemoryStream(Convert.FromBase64String(aReader.ReadElementContentAsString())))
        {
          object[][] lEntries = (object[][])new BinaryFormatter().Deserialize(lStream);
          Clear();
          // Index 0 holds the keys and index 1 the values at matching positions. For example, keys
          // {3,7} with values {a,b} give Insert(0,3,a) and then Insert(1,7,b).
          for (int i = 0; i < lEntries[0].Length; i++) Insert(i, lEntries[0][i], lEntries[1][i]);
        }
      aReader.ReadEndElement();
    }

    void IXmlSerializable.WriteXml(XmlWriter aWriter)
    {
      // Both arrays are sized by Count, so Keys and Values must give their items in the same order
      // for each key to line up with its value.
      object[] lKeys = new object[Count], lValues = new object[Count];
      Keys.CopyTo(lKeys, 0);
      Values.CopyTo(lValues, 0);
      using (MemoryStream lStream = new MemoryStream())
      {
        new BinaryFormatter().Serialize(lStream, new object[][] { lKeys, lValues });
        aWriter.WriteElementString(ELEMENT_DATA, Convert.ToBase64String(lStream.ToArray()));
      }
    }
    #endregion IXmlSerializable
  }
}
