using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// XML DOM helpers, also usable as extension methods of XmlNode: typed attribute reading with
	/// defaults, attribute writing in invariant culture, child element lookup and creation.
	/// </summary>
	public static class XmlUtils
	{
		#region Attributes
		/// <summary>
		/// Writes the value as text (booleans as true/false, numbers and dates invariant, enums by
		/// name); a null value removes the attribute.
		/// </summary>
		public static void AttributeValueSet(this XmlNode aNode, string aName, object aValue)
		{
			XmlElement vElement = (XmlElement)aNode;
			if (aValue == null)
			{
				vElement.RemoveAttribute(aName);
				return;
			}
			string vText;
			if (aValue is bool)
				vText = XmlConvert.ToString((bool)aValue);
			else if (aValue is DateTime)
				vText = XmlConvert.ToString((DateTime)aValue, XmlDateTimeSerializationMode.RoundtripKind);
			else if (aValue is IFormattable && !(aValue is Enum))
				vText = ((IFormattable)aValue).ToString(null, CultureInfo.InvariantCulture);
			else
				vText = aValue.ToString();
			vElement.SetAttribute(aName, vText);
		}

		/// <summary>The attribute's text, or <paramref name="aDefault"/> when the node or attribute is missing.</summary>
		public static string AttributeStringGet(this XmlNode aNode, string aName, string aDefault = null)
		{
			XmlAttribute vAttribute = aNode == null || aNode.Attributes == null ? null : aNode.Attributes[aName];
			return vAttribute == null ? aDefault : vAttribute.Value;
		}

		/// <summary>true/false or 1/0 (any case); else <paramref name="aDefault"/>.</summary>
		public static bool AttributeBoolGet(this XmlNode aNode, string aName, bool aDefault)
		{
			string vText = AttributeStringGet(aNode, aName);
			if (string.IsNullOrEmpty(vText))
				return aDefault;
			vText = vText.Trim().ToLowerInvariant();
			return vText == "true" || vText == "1" ? true : vText == "false" || vText == "0" ? false : aDefault;
		}

		public static int AttributeIntGet(this XmlNode aNode, string aName, int aDefault)
		{
			int vResult;
			return int.TryParse(AttributeStringGet(aNode, aName), NumberStyles.Integer, CultureInfo.InvariantCulture, out vResult) ? vResult : aDefault;
		}

		public static decimal AttributeDecimalGet(this XmlNode aNode, string aName, decimal aDefault)
		{
			decimal vResult;
			return decimal.TryParse(AttributeStringGet(aNode, aName), NumberStyles.Number, CultureInfo.InvariantCulture, out vResult) ? vResult : aDefault;
		}

		public static double AttributeDoubleGet(this XmlNode aNode, string aName, double aDefault)
		{
			double vResult;
			return double.TryParse(AttributeStringGet(aNode, aName), NumberStyles.Float, CultureInfo.InvariantCulture, out vResult) ? vResult : aDefault;
		}

		/// <summary>The member of <paramref name="aEnumType"/> named (or numbered) by the attribute; else <paramref name="aDefault"/>.</summary>
		public static object AttributeEnumGet(this XmlNode aNode, string aName, Type aEnumType, object aDefault)
		{
			string vText = AttributeStringGet(aNode, aName);
			if (string.IsNullOrEmpty(vText))
				return aDefault;
			try { return Enum.Parse(aEnumType, vText, true); }
			catch (ArgumentException) { return aDefault; }
		}

		/// <summary>The attributes of the reader's current element as name="value" pairs, each followed by <paramref name="aSeparator"/> (a space when null).</summary>
		public static string AllAttributesOfElementToString(XmlReader aReader, string aSeparator)
		{
			StringBuilder vText = new StringBuilder();
			if (aReader.MoveToFirstAttribute())
			{
				do
					vText.AppendFormat("{0}=\"{1}\"{2}", aReader.Name, aReader.Value, aSeparator ?? " ");
				while (aReader.MoveToNextAttribute());
				aReader.MoveToElement();
			}
			return vText.ToString();
		}
		#endregion

		#region Nodes
		/// <summary>The first child element named <paramref name="aName"/>, or null.</summary>
		public static XmlNode ChildNodeFind(this XmlNode aNode, string aName)
		{
			return ChildElementFind(aNode, aName);
		}

		public static XmlElement ChildElementFind(this XmlNode aNode, string aName)
		{
			if (aNode != null)
				foreach (XmlNode vChild in aNode.ChildNodes)
					if (vChild.NodeType == XmlNodeType.Element && vChild.Name == aName)
						return (XmlElement)vChild;
			return null;
		}

		/// <summary>Creates an element named <paramref name="aName"/> in the node's document, not appended anywhere.</summary>
		public static XmlNode ChildNodeCreate(this XmlNode aNode, string aName)
		{
			return ((aNode as XmlDocument) ?? aNode.OwnerDocument).CreateElement(aName);
		}

		/// <summary>Creates an element named <paramref name="aName"/> and appends it to the node.</summary>
		public static XmlNode ChildNodeAdd(this XmlNode aNode, string aName)
		{
			return aNode.AppendChild(ChildNodeCreate(aNode, aName));
		}

		/// <summary>True when both nodes are null or have the same XML.</summary>
		public static bool NodeCompare(XmlNode aNode1, XmlNode aNode2)
		{
			if (aNode1 == null || aNode2 == null)
				return aNode1 == aNode2;
			return aNode1.OuterXml == aNode2.OuterXml;
		}
		#endregion

		#region Documents
		/// <summary>Copies everything the reader has left to the writer.</summary>
		public static void ReaderToWriter(XmlReader aReader, XmlWriter aWriter)
		{
			aReader.MoveToContent();
			while (!aReader.EOF)
				aWriter.WriteNode(aReader, true);
		}

		/// <summary>The XML indented for reading; text that is not XML comes back unchanged.</summary>
		public static string Format(string aXml)
		{
			if (string.IsNullOrEmpty(aXml))
				return aXml;
			XmlDocument vDocument = new XmlDocument();
			try { vDocument.LoadXml(aXml); }
			catch (XmlException) { return aXml; }
			StringBuilder vText = new StringBuilder();
			using (XmlWriter vWriter = XmlWriter.Create(vText, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = vDocument.FirstChild.NodeType != XmlNodeType.XmlDeclaration }))
				vDocument.Save(vWriter);
			return vText.ToString();
		}
		#endregion
	}
}
