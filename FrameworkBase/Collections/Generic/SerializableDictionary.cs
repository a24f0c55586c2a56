/*
 * Lets XmlSerializer write and read the dictionary. WriteXml emits one item element per pair, each
 * holding a key element and a value element whose contents come from XmlSerializers for TKey and
 * TValue. ReadXml walks the same layout and adds each pair. The protected constructor passes
 * binary deserialization through to Dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FrameworkBase.Collections.Generic
{
  /// <summary>
  /// Dictionary that XmlSerializer can write and read: one item element per pair, with key and value elements.
  /// </summary>
  [Serializable]
  [XmlRoot("dictionary")]
  public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
  {
    /// <summary>
    /// ReadXml and WriteXml both use these names, so changing one side alone makes written XML
    /// unreadable.
    /// </summary>
    private const string ELEMENT_ITEM = "item";
    private const string ELEMENT_KEY = "key";
    private const string ELEMENT_VALUE = "value";

    public SerializableDictionary() { }

    protected SerializableDictionary(SerializationInfo aInfo, StreamingContext aContext) : base(aInfo, aContext) { }

    XmlSchema IXmlSerializable.GetSchema() { return null; }

    void IXmlSerializable.ReadXml(XmlReader aReader)
    {
      XmlSerializer lKeySerializer = new XmlSerializer(typeof(TKey)), lValueSerializer = new XmlSerializer(typeof(TValue));
      // IsEmptyElement has to be read before ReadStartElement moves past the element. For an empty
      // dictionary element there is no end tag, so returning here keeps ReadEndElement from
      // failing.
      bool lEmpty = aReader.IsEmptyElement;
      aReader.ReadStartElement();
      if (lEmpty) return;
      // The loop stops at the first node that is not an item start element, normally the
      // dictionary's end tag.
      while (aReader.IsStartElement(ELEMENT_ITEM))
      {
        aReader.ReadStartElement(ELEMENT_ITEM);
        aReader.ReadStartElement(ELEMENT_KEY);
        TKey lKey = (TKey)lKeySerializer.Deserialize(aReader);
        aReader.ReadEndElement();
        aReader.ReadStartElement(ELEMENT_VALUE);
        TValue lValue = (TValue)lValueSerializer.Deserialize(aReader);
        aReader.ReadEndElement();
        aReader.ReadEndElement();
        // Add throws on a duplicate key, so XML that repeats a key stops the read partway, with
        // the earlier pairs already added.
        Add(lKey, lValue);
      }
      aReader.ReadEndElement();
    }

    /// <summary>
    /// No wrapper element is written here, since XmlSerializer writes the dictionary element
    /// itself. Pairs come out in the dictionary's enumeration order.
    /// </summary>
    void IXmlSerializable.WriteXml(XmlWriter aWriter)
    {
      XmlSerializer lKeySerializer = new XmlSerializer(typeof(TKey)), lValueSerializer = new XmlSerializer(typeof(TValue));
      foreach (KeyValuePair<TKey, TValue> lPair in this)
      {
        aWriter.WriteStartElement(ELEMENT_ITEM);
        aWriter.WriteStartElement(ELEMENT_KEY);
        lKeySerializer.Serialize(aWriter, lPair.Key);
        aWriter.WriteEndElement();
        aWriter.WriteStartElement(ELEMENT_VALUE);
        lValueSerializer.Serialize(aWriter, lPair.Value);
        aWriter.WriteEndElement();
        aWriter.WriteEndElement();
      }
    }
  }
}
