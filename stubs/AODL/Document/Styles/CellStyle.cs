// Stand-in for AODL.Document.Styles.CellStyle (AODL, OpenDocument library): a table-cell style with its cell, text and paragraph properties.
using System.Collections.Generic;
using System.Xml;
using AODL.Document.SpreadsheetDocuments;
using AODL.Document.Styles.Properties;

namespace AODL.Document.Styles
{
	public class CellStyle : IStyle
	{
		private readonly SpreadsheetDocument _Document;

		public CellStyle(SpreadsheetDocument aDocument)
		{
			_Document = aDocument;
			Node = aDocument.CreateNode("style", "style");
			Node.Attributes.Append(aDocument.CreateAttribute("family", "style")).Value = "table-cell";
			PropertyCollection = new PropertyCollection(Node);
			CellProperties = new CellProperties(this);
			PropertyCollection.Add(CellProperties);
		}

		public CellStyle(SpreadsheetDocument aDocument, string aStyleName) : this(aDocument)
		{
			StyleName = aStyleName;
		}

		internal SpreadsheetDocument Document
		{
			get { return _Document; }
		}

		public CellProperties CellProperties { get; private set; }
		public XmlNode Node { get; private set; }
		public PropertyCollection PropertyCollection { get; private set; }

		public string StyleName
		{
			get { return Node.Attributes["style:name"] == null ? null : Node.Attributes["style:name"].Value; }
			set { Node.Attributes.Append(_Document.CreateAttribute("name", "style")).Value = value; }
		}
	}
}
