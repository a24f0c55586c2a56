// Stand-in for AODL.Document.Content.Text.ParagraphBuilder (AODL, OpenDocument library): creates paragraphs.
using AODL.Document.SpreadsheetDocuments;

namespace AODL.Document.Content.Text
{
	public static class ParagraphBuilder
	{
		public static Paragraph CreateSpreadsheetParagraph(SpreadsheetDocument aDocument)
		{
			return new Paragraph(aDocument);
		}
	}
}
