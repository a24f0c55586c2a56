// Stand-in for AODL.Document.Content.Text.SimpleText (AODL, OpenDocument library): plain text of a paragraph.
using AODL.Document.SpreadsheetDocuments;

namespace AODL.Document.Content.Text
{
	public class SimpleText
	{
		public SimpleText(SpreadsheetDocument aDocument, string aText)
		{
			Text = aText;
		}

		public string Text { get; private set; }
	}
}
