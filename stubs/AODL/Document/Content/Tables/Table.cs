// Stand-in for AODL.Document.Content.Tables.Table (AODL, OpenDocument library): a sheet of the spreadsheet.
using System.Collections.Generic;
using System.Xml;
using AODL.Document.SpreadsheetDocuments;

namespace AODL.Document.Content.Tables
{
	public class Table
	{
		public Table(SpreadsheetDocument aDocument, string aName, string aStyleName)
		{
			Document = aDocument;
			Node = aDocument.CreateNode("table", "table");
			Node.Attributes.Append(aDocument.CreateAttribute("name", "table")).Value = aName;
			if (!string.IsNullOrEmpty(aStyleName))
				Node.Attributes.Append(aDocument.CreateAttribute("style-name", "table")).Value = aStyleName;
			RowCollection = new List<Row>();
		}

		/// <summary>The table node with its rows as they are now.</summary>
		internal XmlNode NodeBuild()
		{
			XmlNode lResult = Node.CloneNode(false);
			int lColumns = 0;
			foreach (Row lRow in RowCollection)
				if (lRow.CellCollection.Count > lColumns)
					lColumns = lRow.CellCollection.Count;
			XmlNode lColumn = Document.CreateNode("table-column", "table");
			lColumn.Attributes.Append(Document.CreateAttribute("number-columns-repeated", "table")).Value = System.Math.Max(lColumns, 1).ToString();
			lResult.AppendChild(lColumn);
			foreach (Row lRow in RowCollection)
				lResult.AppendChild(lRow.NodeBuild());
			return lResult;
		}

		internal SpreadsheetDocument Document { get; private set; }
		public XmlNode Node { get; private set; }
		public List<Row> RowCollection { get; private set; }
	}
}
