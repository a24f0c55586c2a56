// Stand-in for the AMO core (Microsoft.AnalysisServices): Scripter, the writer of XMLA batches (Create with the ASSL definition, Process).
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Writes XMLA commands: a Batch around them, Create with the object's ASSL definition (its public
    /// properties as elements, collections as lists, bindings with their xsi:type), and Process.
    /// </summary>
    public static class Scripter
    {
        #region Constants
        private const string EngineNamespace = "http://schemas.microsoft.com/analysisservices/2003/engine";
        private const string SchemaInstanceNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        #endregion

        #region Commands
        /// <summary>Opens a Batch, transactional or not.</summary>
        public static void WriteStartBatch(XmlWriter writer, bool transaction)
        {
            writer.WriteStartElement("Batch", EngineNamespace);
            writer.WriteAttributeString("Transaction", transaction ? "true" : "false");
        }

        /// <summary>Closes the Batch.</summary>
        public static void WriteEndBatch(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        /// <summary>Writes a Create of the object under the parent; with expandFull the major children are defined too.</summary>
        public static void WriteCreate(XmlWriter writer, IMajorObject parent, IMajorObject obj, bool expandFull, bool allowOverwrite)
        {
            writer.WriteStartElement("Create", EngineNamespace);
            writer.WriteAttributeString("AllowOverwrite", allowOverwrite ? "true" : "false");
            writer.WriteStartElement("ParentObject");
            if (parent != null)
            {
                parent.WriteRef(writer);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("ObjectDefinition");
            DefinitionWrite(writer, obj.BaseType.Name, obj, expandFull, new Hashtable());
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>Writes a Process of the object.</summary>
        public static void WriteProcess(XmlWriter writer, IMajorObject obj, ProcessType processType)
        {
            writer.WriteStartElement("Process", EngineNamespace);
            writer.WriteElementString("Type", processType.ToString());
            writer.WriteStartElement("Object");
            obj.WriteRef(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        #endregion

        #region ASSL
        /// <summary>Writes the object as the element: ID and Name first, then its other public properties.</summary>
        private static void DefinitionWrite(XmlWriter writer, string element, object obj, bool expandFull, Hashtable written)
        {
            if (written.Contains(obj))
            {
                return;
            }
            written.Add(obj, null);
            writer.WriteStartElement(element);
            if (obj is Binding)
            {
                writer.WriteAttributeString("type", SchemaInstanceNamespace, obj.GetType().Name);
            }
            NamedComponent named = obj as NamedComponent;
            if (named != null)
            {
                ValueWrite(writer, "ID", named.ID);
                ValueWrite(writer, "Name", named.Name);
            }
            // The stub builds the ASSL by reflection, so after ID and Name the elements come in
            // whatever order GetProperties returns, which .NET does not guarantee; the real AMO
            // serializer writes each object's elements in a fixed order of its own.
            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0 || property.IsDefined(typeof(XmlIgnoreAttribute), true) || property.Name == "ID" || property.Name == "Name" || property.DeclaringType == typeof(Component))
                {
                    continue;
                }
                object value = property.GetValue(obj, null);
                DefaultValueAttribute defaultValue = (DefaultValueAttribute)Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute));
                if (value == null || (defaultValue != null && Equals(defaultValue.Value, value)))
                {
                    continue;
                }
                if (value is ICollection && !(value is string))
                {
                    ListWrite(writer, property, (ICollection)value, expandFull, written);
                }
                else if (!property.CanWrite || value is IMajorObject)
                {
                    continue;
                }
                else if (value is System.Data.DataSet)
                {
                    writer.WriteStartElement(property.Name);
                    ((System.Data.DataSet)value).WriteXmlSchema(writer);
                    writer.WriteEndElement();
                }
                else if (value is string || value.GetType().IsValueType || value is XmlNode)
                {
                    ValueWrite(writer, property.Name, value);
                }
                else
                {
                    DefinitionWrite(writer, property.Name, value, expandFull, written);
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>Writes the collection as a list element; major objects only with expandFull.</summary>
        private static void ListWrite(XmlWriter writer, PropertyInfo property, ICollection items, bool expandFull, Hashtable written)
        {
            if (items.Count == 0 || items is MajorObjectCollection && !expandFull)
            {
                return;
            }
            XmlArrayItemAttribute itemAttribute = (XmlArrayItemAttribute)Attribute.GetCustomAttribute(property, typeof(XmlArrayItemAttribute));
            writer.WriteStartElement(property.Name);
            foreach (object item in items)
            {
                string element = itemAttribute != null && !string.IsNullOrEmpty(itemAttribute.ElementName) ? itemAttribute.ElementName : (item is IMajorObject ? ((IMajorObject)item).BaseType.Name : item.GetType().Name);
                if (item is string || item.GetType().IsValueType)
                {
                    ValueWrite(writer, element, item);
                }
                else
                {
                    DefinitionWrite(writer, element, item, expandFull, written);
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>Writes a simple value as an element, in XML notation.</summary>
        private static void ValueWrite(XmlWriter writer, string element, object value)
        {
            if (value == null)
            {
                return;
            }
            string text;
            if (value is bool)
            {
                text = XmlConvert.ToString((bool)value);
            }
            else if (value is TimeSpan)
            {
                text = XmlConvert.ToString((TimeSpan)value);
            }
            else if (value is DateTime)
            {
                text = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            }
            else if (value is XmlNode)
            {
                writer.WriteStartElement(element);
                ((XmlNode)value).WriteTo(writer);
                writer.WriteEndElement();
                return;
            }
            else
            {
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            writer.WriteElementString(element, text);
        }
        #endregion
    }
}
