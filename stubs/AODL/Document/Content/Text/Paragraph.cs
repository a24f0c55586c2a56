// Stand-in for AODL.Document.Content.Text.Paragraph (AODL, OpenDocument library): a text:p of a cell.
using System.Collections.Generic;
using System.Xml;
using AODL.Document.SpreadsheetDocuments;

namespace AODL.Document.Content.Text
{
	public class Paragraph
	{
		private readonly SpreadsheetDocument _Document;

		internal Paragraph(SpreadsheetDocument aDocument)
		{
			_Document = aDocument;
			TextContent = new List<SimpleText>();
		}

		internal XmlNode NodeBuild()
		{
			XmlNode lResult = _Document.CreateNode("p", "text");
			foreach (SimpleText lText in TextContent)
				lResult.AppendChild(_Document.XmlDoc.CreateTextNode(lText.Text));
			return lResult;
		}

		public List<SimpleText> TextContent { get; private set; }
	}
}
