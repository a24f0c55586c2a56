// Stand-in for AODL.Document.Content.Tables.Cell (AODL, OpenDocument library): a cell with its style, value and paragraphs.
using System.Collections.Generic;
using System.Xml;
using AODL.Document.Content.Text;

namespace AODL.Document.Content.Tables
{
	public class Cell
	{
		private readonly Table _Table;

		public Cell(Table aTable)
		{
			_Table = aTable;
			Node = aTable.Document.CreateNode("table-cell", "table");
			Content = new List<Paragraph>();
		}

		/// <summary>The cell node: style, value (office:date-value for dates) and paragraphs.</summary>
		internal XmlNode NodeBuild()
		{
			XmlNode lResult = Node.CloneNode(false);
			if (!string.IsNullOrEmpty(StyleName))
				AttributeSet(lResult, "style-name", "table", StyleName);
			if (!string.IsNullOrEmpty(OfficeValueType))
			{
				AttributeSet(lResult, "value-type", "office", OfficeValueType);
				AttributeSet(lResult, OfficeValueType == "date" ? "date-value" : "value", "office", OfficeValue);
			}
			foreach (Paragraph lParagraph in Content)
				lResult.AppendChild(lParagraph.NodeBuild());
			return lResult;
		}

		private void AttributeSet(XmlNode aNode, string aName, string aPrefix, string aValue)
		{
			aNode.Attributes.Append(_Table.Document.CreateAttribute(aName, aPrefix)).Value = aValue ?? string.Empty;
		}

		public List<Paragraph> Content { get; private set; }
		public XmlNode Node { get; private set; }
		public string OfficeValue { get; set; }
		public string OfficeValueType { get; set; }
		public string StyleName { get; set; }
	}
}
