using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Business
{
	/// <summary>
	/// Font and colour settings stored as attributes on a "Font" XML child node.
	/// </summary>
	[DBTable("", "")]
	[Serializable]
	public class FontClass : DataPortableBusinessObject
	{
		private const string XML_ATTRIBUTE_COLOR_BACK = "ColorBack";
		private const string XML_ATTRIBUTE_COLOR_TEXT = "ColorText";
		private const string XML_ATTRIBUTE_FONT_NAME = "FontName";
		private const string XML_ATTRIBUTE_FONT_SIZE = "FontSize";
		private const string XML_ATTRIBUTE_IS_BOLD = "IsBold";
		private const string XML_ATTRIBUTE_IS_ITALIC = "IsItalic";
		private const string XML_ATTRIBUTE_IS_STRIKEOUT = "IsStrikeout";
		private const string XML_ATTRIBUTE_IS_UNDERLINE = "IsUnderline";
		public const string XML_FONT = "Font";

		/// <summary>
		/// These are readonly fields rather than constants because a Color value cannot be declared
		/// const.
		/// </summary>
		private readonly Color COLOR_BACK_DEFAULT = Color.White;
		private readonly Color COLOR_TEXT_DEFAULT = Color.Black;
		private const string FONT_NAME_DEFAULT = "Tahoma";
		private const int FONT_SIZE_DEFAULT = 8;
		private const bool IS_BOLD_DEFAULT = false;
		private const bool IS_ITALIC_DEFAULT = false;
		private const bool IS_STRIKEOUT_DEFAULT = false;
		private const bool IS_UNDERLINE_DEFAULT = false;

		#region Declarations

		private Color _ColorBack;
		private Color _ColorText;
		private string _FontName;
		private int _FontSize;
		private bool _IsBold;
		private bool _IsItalic;
		private bool _IsUnderline;
		private bool _IsStrikeout;

		#endregion

		/// <summary>
		/// Copies every field of the source. A new field must be added here as well as in Load and
		/// Save.
		/// </summary>
		public FontClass(FontClass aFont)
			: this()
		{
			_ColorBack = aFont._ColorBack;
			_ColorText = aFont._ColorText;
			_FontName = aFont._FontName;
			_FontSize = aFont._FontSize;
			_IsBold = aFont._IsBold;
			_IsItalic = aFont._IsItalic;
			_IsUnderline = aFont._IsUnderline;
			_IsStrikeout = aFont._IsStrikeout;
		}

		public FontClass(XmlNode aNode)
			: this()
		{
			Load(aNode);
		}

		/// <summary>
		/// Fields are not set to the default constants here. Those apply only through Load with a
		/// non-null node.
		/// </summary>
		public FontClass()
			: base(-1)
		{
		}

		/// <summary>
		/// A null node leaves all fields unchanged. A missing attribute takes its default, so a
		/// node saved in a reduced mode loads with white back and black text.
		/// </summary>
		public void Load(XmlNode aNode)
		{
			if (aNode != null)
			{
				// Colours are stored as ARGB integers, e.g. White is written as -1. A loaded
				// colour is not a named colour, so == against Color.White is false even when the
				// ARGB values match.
				_ColorBack = Color.FromArgb(XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_COLOR_BACK, COLOR_BACK_DEFAULT.ToArgb()));
				_ColorText = Color.FromArgb(XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_COLOR_TEXT, COLOR_TEXT_DEFAULT.ToArgb()));
				_FontName = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_FONT_NAME, FONT_NAME_DEFAULT);
				_FontSize = XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_FONT_SIZE, FONT_SIZE_DEFAULT);
				_IsBold = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_BOLD, IS_BOLD_DEFAULT);
				_IsItalic = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_ITALIC, IS_ITALIC_DEFAULT);
				_IsStrikeout = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_STRIKEOUT, IS_STRIKEOUT_DEFAULT);
				_IsUnderline = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_UNDERLINE, IS_UNDERLINE_DEFAULT);
			}
		}

		/// <summary>
		/// Always appends a new Font child, so calling it twice on one parent gives two nodes.
		/// fmFull writes both colours, fmFontTextColor only the text colour, and any other mode
		/// neither. Font name, size and style flags are always written.
		/// </summary>
		public XmlNode Save(XmlNode aParentNode, FontMode aMode)
		{
			XmlNode res = XmlUtils.ChildNodeAdd(aParentNode, FontClass.XML_FONT);
			if (aMode == FontMode.fmFull)
			{
				XmlUtils.AttributeValueSet(res, XML_ATTRIBUTE_COLOR_BACK, _ColorBack.ToArgb());
			}
			if (aMode == FontMode.fmFull || aMode == FontMode.fmFontTextColor)
			{
				XmlUtils.AttributeValueSet(res, XML_ATTRIBUTE_COLOR_TEXT, _ColorText.ToArgb());
			}
			XmlUtils.AttributeValueSet(res, XML_ATTRIBUTE_FONT_NAME, _FontName);
			XmlUtils.AttributeValueSet(res, XML_ATTRIBUTE_FONT_SIZE, _FontSize);
			XmlUtils.AttributeValueSet(res, XML_ATTRIBUTE_IS_BOLD, _IsBold);
			XmlUtils.AttributeValueSet(res, XML_ATTRIBUTE_IS_ITALIC, _IsItalic);
			XmlUtils.AttributeValueSet(res, XML_ATTRIBUTE_IS_STRIKEOUT, _IsStrikeout);
			XmlUtils.AttributeValueSet(res, XML_ATTRIBUTE_IS_UNDERLINE, _IsUnderline);
			return res;
		}

		/// <summary>
		/// Gets or sets the background colour.
		/// </summary>
		/// <value>The background colour.</value>
		[DefaultValue(typeof(Color), "White")]
		public Color ColorBack
		{
			get { return _ColorBack; }
			set
			{
				_ColorBack = value;
			}
		}

		/// <summary>
		/// Gets or sets the text colour.
		/// </summary>
		/// <value>The text colour.</value>
		[DefaultValue(typeof(Color), "Black")]
		public Color ColorText
		{
			get { return _ColorText; }
			set
			{
				_ColorText = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the font.
		/// </summary>
		/// <value>The name of the font.</value>
		[DefaultValue("Tahoma")]
		public string FontName
		{
			get { return _FontName; }
			set
			{
				_FontName = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the font.
		/// </summary>
		/// <value>The size of the font.</value>
		[NumberRange(1, 16)]
		[DefaultValue(8)]
		public int FontSize
		{
			get { return _FontSize; }
			set
			{
				// The setter does not check the 1 to 16 range, and Load accepts any integer.
				_FontSize = value;
			}
		}

		public FontStyle FontStyle
		{
			get
			{
				// Combines the four flags, e.g. bold and underline give Bold | Underline, value 5.
				FontStyle fs = FontStyle.Regular;
				if (IsBold)
				{
					fs = fs | FontStyle.Bold;
				}
				if (IsItalic)
				{
					fs = fs | FontStyle.Italic;
				}
				if (IsStrikeout)
				{
					fs = fs | FontStyle.Strikeout;
				}
				if (IsUnderline)
				{
					fs = fs | FontStyle.Underline;
				}
				return fs;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance has bold text.
		/// </summary>
		/// <value><c>true</c> if this instance has bold text; otherwise, <c>false</c>.</value>
		[DefaultValue(IS_BOLD_DEFAULT)]
		public bool IsBold
		{
			get { return _IsBold; }
			set
			{
				_IsBold = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance uses italics.
		/// </summary>
		/// <value><c>true</c> if this instance uses italics; otherwise, <c>false</c>.</value>
		[DefaultValue(IS_ITALIC_DEFAULT)]
		public bool IsItalic
		{
			get { return _IsItalic; }
			set
			{
				_IsItalic = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance has strikethrough text.
		/// </summary>
		/// <value><c>true</c> if this instance has strikethrough text; otherwise, <c>false</c>.</value>
		[DefaultValue(IS_STRIKEOUT_DEFAULT)]
		public bool IsStrikeout
		{
			get { return _IsStrikeout; }
			set
			{
				_IsStrikeout = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text is underlined.
		/// </summary>
		/// <value><c>true</c> if the text is underlined; otherwise, <c>false</c>.</value>
		[DefaultValue(IS_UNDERLINE_DEFAULT)]
		public bool IsUnderline
		{
			get { return _IsUnderline; }
			set
			{
				_IsUnderline = value;
			}
		}
	}
}
