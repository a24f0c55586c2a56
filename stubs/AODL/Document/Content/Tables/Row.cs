// Stand-in for AODL.Document.Content.Tables.Row (AODL, OpenDocument library): a row of a sheet.
using System.Collections.Generic;
using System.Xml;

namespace AODL.Document.Content.Tables
{
	public class Row
	{
		private readonly Table _Table;

		public Row(Table aTable)
		{
			_Table = aTable;
			CellCollection = new List<Cell>();
		}

		internal XmlNode NodeBuild()
		{
			XmlNode lResult = _Table.Document.CreateNode("table-row", "table");
			foreach (Cell lCell in CellCollection)
				lResult.AppendChild(lCell.NodeBuild());
			return lResult;
		}

		public List<Cell> CellCollection { get; private set; }
	}
}
