using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Carries an exception across a remoting or web-service call as a result value instead of
	/// throwing it, so the caller decides what to do with it. In XML it travels as one element of
	/// the binary-serialized exception, so it keeps its type.
	/// </summary>
	[Serializable]
	public class ExceptionRemote : IXmlSerializable
	{
		private const string ELEMENT_DATA = "Data";
		private Exception _Exception;

		/// <summary>For the XML serializer.</summary>
		public ExceptionRemote() { }

		public ExceptionRemote(Exception aException)
		{
			_Exception = aException;
		}

		public Exception Exception { get { return _Exception; } }

		#region IXmlSerializable
		XmlSchema IXmlSerializable.GetSchema() { return null; }

		void IXmlSerializable.ReadXml(XmlReader aReader)
		{
			bool tEmpty = aReader.IsEmptyElement;
			aReader.ReadStartElement();
			if (tEmpty) return;
			if (aReader.IsStartElement(ELEMENT_DATA))
				using (MemoryStream tStream = new MemoryStream(Convert.FromBase64String(aReader.ReadElementContentAsString())))
					_Exception = (Exception)new BinaryFormatter().Deserialize(tStream);
			aReader.ReadEndElement();
		}

		void IXmlSerializable.WriteXml(XmlWriter aWriter)
		{
			if (_Exception == null) return;
			using (MemoryStream tStream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(tStream, _Exception);
				aWriter.WriteElementString(ELEMENT_DATA, Convert.ToBase64String(tStream.ToArray()));
			}
		}
		#endregion
	}
}
