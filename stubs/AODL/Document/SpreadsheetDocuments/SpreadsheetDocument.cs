// Stand-in for AODL.Document.SpreadsheetDocuments.SpreadsheetDocument (AODL, OpenDocument library): writes a real .ods (zip with mimetype, content.xml, styles.xml, meta.xml, settings.xml, manifest).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using AODL.Document.Content.Tables;
using AODL.Document.Styles;
using AODL.Document.TextDocuments;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace AODL.Document.SpreadsheetDocuments
{
	/// <summary>An OpenDocument spreadsheet built in memory and saved with <see cref="SaveTo"/>.</summary>
	public class SpreadsheetDocument : IDisposable
	{
		#region Variables
		private const string MIMETYPE = "application/vnd.oasis.opendocument.spreadsheet";
		private static readonly string[][] NAMESPACES =
		{
			new[] { "office", "urn:oasis:names:tc:opendocument:xmlns:office:1.0" },
			new[] { "style", "urn:oasis:names:tc:opendocument:xmlns:style:1.0" },
			new[] { "text", "urn:oasis:names:tc:opendocument:xmlns:text:1.0" },
			new[] { "table", "urn:oasis:names:tc:opendocument:xmlns:table:1.0" },
			new[] { "fo", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0" },
			new[] { "number", "urn:oasis:names:tc:opendocument:xmlns:datastyle:1.0" },
			new[] { "config", "urn:oasis:names:tc:opendocument:xmlns:config:1.0" },
			new[] { "meta", "urn:oasis:names:tc:opendocument:xmlns:meta:1.0" },
			new[] { "dc", "http://purl.org/dc/elements/1.1/" }
		};
		private XmlDocument _XmlDoc;
		private DocumentSetting _DocumentSetting;
		#endregion

		#region Methods
		/// <summary>The namespace URI of an OpenDocument prefix.</summary>
		internal static string NamespaceGet(string aPrefix)
		{
			foreach (string[] lPair in NAMESPACES)
				if (lPair[0] == aPrefix)
					return lPair[1];
			throw new ArgumentException("Unknown OpenDocument prefix " + aPrefix, "aPrefix");
		}

		/// <summary>An empty document with one view setting per table (split and cursor positions).</summary>
		public void New()
		{
			_XmlDoc = new XmlDocument();
			TableCollection = new List<Table>();
			Styles = new List<IStyle>();
			CommonStyles = new List<IStyle>();
			DocumentMetadata = new DocumentMetadata();
			_DocumentSetting = new DocumentSetting(RootCreate("document-settings"));
			XmlNode lNode = _DocumentSetting.Settings.DocumentElement.AppendChild(_DocumentSetting.Settings.CreateElement("office", "settings", NamespaceGet("office")));
			lNode = ConfigAppend(lNode, "config-item-set", "ooo:view-settings");
			lNode = ConfigAppend(lNode, "config-item-map-indexed", "Views");
			lNode = ConfigAppend(lNode, "config-item-map-entry", null);
			lNode = ConfigAppend(lNode, "config-item-map-named", "Tables");
			lNode = ConfigAppend(lNode, "config-item-map-entry", "Sheet1");
			foreach (string lName in new[] { "HorizontalSplitMode", "VerticalSplitMode", "HorizontalSplitPosition", "VerticalSplitPosition", "ActiveSplitRange", "PositionRight", "PositionBottom", "CursorPositionX", "CursorPositionY" })
			{
				XmlNode lItem = ConfigAppend(lNode, "config-item", lName);
				XmlAttribute lType = lItem.OwnerDocument.CreateAttribute("config", "type", NamespaceGet("config"));
				lType.Value = lName.EndsWith("Mode") || lName == "ActiveSplitRange" ? "short" : "int";
				lItem.Attributes.Append(lType);
				lItem.InnerText = "0";
			}
		}

		public XmlNode CreateNode(string aName, string aPrefix)
		{
			return _XmlDoc.CreateElement(aPrefix, aName, NamespaceGet(aPrefix));
		}

		public XmlAttribute CreateAttribute(string aName, string aPrefix)
		{
			return _XmlDoc.CreateAttribute(aPrefix, aName, NamespaceGet(aPrefix));
		}

		/// <summary>Writes the .ods file; the mimetype entry comes first, uncompressed.</summary>
		public void SaveTo(string aFileName)
		{
			XmlDocument lContent = RootCreate("document-content");
			XmlNode lStyles = lContent.DocumentElement.AppendChild(lContent.CreateElement("office", "automatic-styles", NamespaceGet("office")));
			foreach (IStyle lStyle in CommonStyles)
				lStyles.AppendChild(lContent.ImportNode(lStyle.Node, true));
			foreach (IStyle lStyle in Styles)
				lStyles.AppendChild(lContent.ImportNode(lStyle.Node, true));
			XmlNode lBody = lContent.DocumentElement.AppendChild(lContent.CreateElement("office", "body", NamespaceGet("office")));
			XmlNode lSpreadsheet = lBody.AppendChild(lContent.CreateElement("office", "spreadsheet", NamespaceGet("office")));
			foreach (Table lTable in TableCollection)
				lSpreadsheet.AppendChild(lContent.ImportNode(lTable.NodeBuild(), true));

			XmlDocument lMeta = RootCreate("document-meta");
			XmlNode lMetaNode = lMeta.DocumentElement.AppendChild(lMeta.CreateElement("office", "meta", NamespaceGet("office")));
			lMetaNode.AppendChild(lMeta.CreateElement("dc", "title", NamespaceGet("dc"))).InnerText = DocumentMetadata.Title ?? string.Empty;
			lMetaNode.AppendChild(lMeta.CreateElement("dc", "creator", NamespaceGet("dc"))).InnerText = DocumentMetadata.Creator ?? string.Empty;

			XmlDocument lStylesDoc = RootCreate("document-styles");
			lStylesDoc.DocumentElement.AppendChild(lStylesDoc.CreateElement("office", "styles", NamespaceGet("office")));

			StringBuilder lManifest = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<manifest:manifest xmlns:manifest=\"urn:oasis:names:tc:opendocument:xmlns:manifest:1.0\" manifest:version=\"1.2\">\n");
			lManifest.Append(" <manifest:file-entry manifest:full-path=\"/\" manifest:version=\"1.2\" manifest:media-type=\"" + MIMETYPE + "\"/>\n");
			foreach (string lName in new[] { "content.xml", "styles.xml", "meta.xml", "settings.xml" })
				lManifest.Append(" <manifest:file-entry manifest:full-path=\"" + lName + "\" manifest:media-type=\"text/xml\"/>\n");
			lManifest.Append("</manifest:manifest>");

			using (ZipOutputStream lZip = new ZipOutputStream(File.Create(aFileName)))
			{
				byte[] lMimetype = Encoding.ASCII.GetBytes(MIMETYPE);
				Crc32 lCrc = new Crc32();
				lCrc.Update(lMimetype);
				lZip.PutNextEntry(new ZipEntry("mimetype") { CompressionMethod = CompressionMethod.Stored, Size = lMimetype.Length, Crc = lCrc.Value });
				lZip.Write(lMimetype, 0, lMimetype.Length);
				EntryWrite(lZip, "content.xml", lContent.OuterXml);
				EntryWrite(lZip, "styles.xml", lStylesDoc.OuterXml);
				EntryWrite(lZip, "meta.xml", lMeta.OuterXml);
				EntryWrite(lZip, "settings.xml", _DocumentSetting.Settings.OuterXml);
				EntryWrite(lZip, "META-INF/manifest.xml", lManifest.ToString());
			}
		}

		public void Dispose()
		{
		}

		private static XmlDocument RootCreate(string aName)
		{
			XmlDocument lResult = new XmlDocument();
			lResult.AppendChild(lResult.CreateXmlDeclaration("1.0", "UTF-8", null));
			XmlElement lRoot = lResult.CreateElement("office", aName, NamespaceGet("office"));
			foreach (string[] lPair in NAMESPACES)
				lRoot.SetAttribute("xmlns:" + lPair[0], lPair[1]);
			lRoot.Attributes.Append(lResult.CreateAttribute("office", "version", NamespaceGet("office"))).Value = "1.2";
			lResult.AppendChild(lRoot);
			return lResult;
		}

		private static XmlNode ConfigAppend(XmlNode aParent, string aName, string aConfigName)
		{
			XmlElement lResult = aParent.OwnerDocument.CreateElement("config", aName, NamespaceGet("config"));
			if (aConfigName != null)
				lResult.Attributes.Append(aParent.OwnerDocument.CreateAttribute("config", "name", NamespaceGet("config"))).Value = aConfigName;
			return aParent.AppendChild(lResult);
		}

		private static void EntryWrite(ZipOutputStream aZip, string aName, string aText)
		{
			byte[] lBytes = Encoding.UTF8.GetBytes(aText.StartsWith("<?xml") ? aText : "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + aText);
			aZip.PutNextEntry(new ZipEntry(aName));
			aZip.Write(lBytes, 0, lBytes.Length);
		}
		#endregion

		#region Properties
		/// <summary>The owner document of every node of the content.</summary>
		internal XmlDocument XmlDoc
		{
			get { return _XmlDoc; }
		}

		public List<Table> TableCollection { get; private set; }

		/// <summary>Cell styles (automatic styles of content.xml).</summary>
		public List<IStyle> Styles { get; private set; }

		/// <summary>Data (number, date, currency) styles.</summary>
		public List<IStyle> CommonStyles { get; private set; }

		public DocumentMetadata DocumentMetadata { get; private set; }

		public object DocumentSetting
		{
			get { return _DocumentSetting; }
		}
		#endregion
	}
}
