using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace FrameworkBase.Data
{
	/// <summary>
	/// Base of objects sent through XML web services whole: the object is binary-serialized, deflated at CompressionLevel
	/// (-1 = not compressed) and written as base64 text; reading fills the fields of this instance back.
	/// </summary>
	[Serializable]
	public abstract class XmlSerializableBase : IXmlSerializable
	{
		#region Variables
		private const string ATTRIBUTE_COMPRESSED = "compressed";
		#endregion

		#region Properties
		/// <summary>
		/// Deflate level 0-9 of the serialized data; -1 sends it uncompressed.
		/// </summary>
		protected virtual int CompressionLevel { get { return 6; } }
		#endregion

		#region IXmlSerializable
		XmlSchema IXmlSerializable.GetSchema() { return null; }

		void IXmlSerializable.WriteXml(XmlWriter aWriter)
		{
			int tLevel = CompressionLevel;
			using (MemoryStream tStream = new MemoryStream())
			{
				Stream tTarget = tLevel < 0 ? (Stream)tStream : new DeflaterOutputStream(tStream, new Deflater(tLevel)) { IsStreamOwner = false };
				new BinaryFormatter().Serialize(tTarget, this);
				if (tTarget != tStream) tTarget.Dispose();
				aWriter.WriteAttributeString(ATTRIBUTE_COMPRESSED, XmlConvert.ToString(tLevel >= 0));
				aWriter.WriteString(Convert.ToBase64String(tStream.ToArray()));
			}
		}

		void IXmlSerializable.ReadXml(XmlReader aReader)
		{
			bool tIsCompressed = XmlConvert.ToBoolean(aReader.GetAttribute(ATTRIBUTE_COMPRESSED) ?? "false");
			byte[] tData = Convert.FromBase64String(aReader.ReadElementContentAsString());
			object tSource;
			using (Stream tStream = tIsCompressed ? (Stream)new InflaterInputStream(new MemoryStream(tData)) : new MemoryStream(tData))
				tSource = new BinaryFormatter().Deserialize(tStream);
			for (Type tType = GetType(); tType != null; tType = tType.BaseType)
				foreach (FieldInfo tField in tType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (!tField.IsNotSerialized) tField.SetValue(this, tField.GetValue(tSource));
		}
		#endregion
	}
}
