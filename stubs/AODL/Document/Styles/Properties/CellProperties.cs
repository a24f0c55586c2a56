// Stand-in for AODL.Document.Styles.Properties.CellProperties (AODL, OpenDocument library): style:table-cell-properties.
namespace AODL.Document.Styles.Properties
{
	public class CellProperties : PropertyBase
	{
		public CellProperties(CellStyle aStyle) : base(aStyle, "table-cell-properties")
		{
		}

		public string BackgroundColor
		{
			get { return AttributeGet("fo:background-color"); }
			set { AttributeSet("background-color", "fo", value); }
		}

		public string Border
		{
			get { return AttributeGet("fo:border"); }
			set { AttributeSet("border", "fo", value); }
		}
	}
}
