// Stand-in for AODL.Document.Styles.Properties.TextProperties (AODL, OpenDocument library): style:text-properties.
namespace AODL.Document.Styles.Properties
{
	public class TextProperties : PropertyBase
	{
		public TextProperties(CellStyle aStyle) : base(aStyle, "text-properties")
		{
		}

		public string Bold
		{
			get { return AttributeGet("fo:font-weight"); }
			set { AttributeSet("font-weight", "fo", value); }
		}

		public string FontFamily
		{
			get { return AttributeGet("fo:font-family"); }
			set { AttributeSet("font-family", "fo", value); }
		}

		public string FontName
		{
			get { return AttributeGet("style:font-name"); }
			set { AttributeSet("font-name", "style", value); }
		}

		/// <summary>A bare number is taken as points.</summary>
		public string FontSize
		{
			get { return AttributeGet("fo:font-size"); }
			set { double lSize; AttributeSet("font-size", "fo", double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lSize) ? value + "pt" : value); }
		}

		public string Italic
		{
			get { return AttributeGet("fo:font-style"); }
			set { AttributeSet("font-style", "fo", value); }
		}

		public string TextLineThrough
		{
			get { return AttributeGet("style:text-line-through-style"); }
			set { AttributeSet("text-line-through-style", "style", value); }
		}

		public string Underline
		{
			get { return AttributeGet("style:text-underline-style"); }
			set { AttributeSet("text-underline-style", "style", value); }
		}
	}
}
