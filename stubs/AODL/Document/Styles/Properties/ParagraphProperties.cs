// Stand-in for AODL.Document.Styles.Properties.ParagraphProperties (AODL, OpenDocument library): style:paragraph-properties.
namespace AODL.Document.Styles.Properties
{
	public class ParagraphProperties : PropertyBase
	{
		public ParagraphProperties(CellStyle aStyle) : base(aStyle, "paragraph-properties")
		{
		}

		public string Alignment
		{
			get { return AttributeGet("fo:text-align"); }
			set { AttributeSet("text-align", "fo", value); }
		}
	}
}
