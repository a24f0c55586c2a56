// Stand-in for AODL.Document.Styles.UnknownStyle (AODL, OpenDocument library): a style given as a ready XML node.
using System.Xml;
using AODL.Document.SpreadsheetDocuments;

namespace AODL.Document.Styles
{
	public class UnknownStyle : IStyle
	{
		public UnknownStyle(SpreadsheetDocument aDocument, XmlNode aNode)
		{
			Node = aNode;
		}

		public XmlNode Node { get; private set; }
	}
}
