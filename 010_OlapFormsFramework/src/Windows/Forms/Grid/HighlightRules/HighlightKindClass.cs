/*
 * Holds a cell highlight style and reads it from or writes it to the attributes of an XmlNode. The
 * style is a background color, a text color, a font name and size, and an integer text style.
 * Colors are stored as ARGB integers, and Save writes all five attributes every time, defaults
 * included. Equality compares all five properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using FrameworkBase.Utils;
using FrameworkBase.Business.Attributes;

namespace OlapFormsFramework.Windows.Forms.Grid.HighlightRules
{
	[Serializable]
	[DBTable("", "")]
	public class HighlightKindClass : HighlightRulesBOBase, IEquatable<HighlightKindClass>
	{
    private const string XML_ATTIBUTE_BACK_COLOR = "BackColor";
    private const string XML_ATTIBUTE_FONT_NAME = "FontName";
    private const string XML_ATTIBUTE_FONT_SIZE = "FontSize";
    private const string XML_ATTIBUTE_TEXT_COLOR = "TextColor";
    private const string XML_ATTIBUTE_TEXT_STYLE = "TextStyle";

		private const string FONT_NAME_DEFAULT = "Verdana";
		private const int FONT_SIZE_DEFAULT = 8;
		private const int TEXT_STYLE_DEFAULT = 0;
		/// <summary>
		/// Missing attributes fall back to a white background, Verdana 8, black text and style 0;
		/// both colors are rebuilt with Color.FromArgb.
		/// </summary>
		public HighlightKindClass(XmlNode aNode)
			: this()
		{
			BackColor = Color.FromArgb(XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_BACK_COLOR, Color.White.ToArgb()));
			FontName = XmlUtils.AttributeStringGet(aNode, XML_ATTIBUTE_FONT_NAME, FONT_NAME_DEFAULT);
			FontSize = XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_FONT_SIZE, FONT_SIZE_DEFAULT);
			TextColor = Color.FromArgb(XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_TEXT_COLOR, Color.Black.ToArgb()));
			TextStyle = XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_TEXT_STYLE, TEXT_STYLE_DEFAULT);
		}
		public HighlightKindClass()
			: base(-1)
		{
		}

		/// <summary>
		/// A null argument throws NullReferenceException, and String.Copy throws
		/// ArgumentNullException if FontName is null.
		/// </summary>
		public HighlightKindClass(HighlightKindClass aHighlightKind)
			: this()
		{
			_BackColor = aHighlightKind.BackColor;
			_FontName = String.Copy(aHighlightKind.FontName);
			_FontSize = aHighlightKind.FontSize;
			_TextColor = aHighlightKind.TextColor;
			_TextStyle = aHighlightKind.TextStyle;
		}
		public XmlNode Save(XmlNode aNode)
		{
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_BACK_COLOR, BackColor.ToArgb());
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_FONT_NAME, FontName);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_FONT_SIZE, FontSize);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_TEXT_COLOR, TextColor.ToArgb());
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_TEXT_STYLE, TextStyle);
			return aNode;
		}
		#region fields & properties
		private Color _BackColor = Color.White;
		private string _FontName = FONT_NAME_DEFAULT;
		private int _FontSize = FONT_SIZE_DEFAULT;
		private Color _TextColor = Color.Black;
		private int _TextStyle = TEXT_STYLE_DEFAULT;

		[DefaultValue(typeof(Color), "White")]
		public Color BackColor
		{
			get
			{
				return this._BackColor;
			}
			set
			{
				this._BackColor = value;
			}
		}
		[DefaultValue(FONT_NAME_DEFAULT)]
		public string FontName
		{
			get
			{
				return this._FontName;
			}
			set
			{
				this._FontName = value;
			}
		}
		/// <summary>
		/// The setter does not enforce the 1–16 range.
		/// </summary>
		[DefaultValue(FONT_SIZE_DEFAULT)]
		[NumberRange(1, 16)]
		public int FontSize
		{
			get
			{
				return this._FontSize;
			}
			set
			{
				this._FontSize = value;
			}
		}
		[DefaultValue(typeof(Color), "Black")]
		public Color TextColor
		{
			get
			{
				return this._TextColor;
			}
			set
			{
				this._TextColor = value;
			}
		}
		[DefaultValue(TEXT_STYLE_DEFAULT)]
		public int TextStyle
		{
			get
			{
				return this._TextStyle;
			}
			set
			{
				this._TextStyle = value;
			}
		}
		#endregion

		#region IEquatable<HightlightKind> Members
		/// <summary>
		/// Color's == also compares the color name and known-color state, so the field default
		/// Color.White differs from Color.FromArgb(Color.White.ToArgb()) as produced by the XML
		/// constructor.
		/// </summary>
		bool IEquatable<HighlightKindClass>.Equals(HighlightKindClass x)
		{
			if (Object.Equals(this, x)) 
				return true;
			if (x == null)
				return false;
			return BackColor == x.BackColor && FontName == x.FontName && FontSize == x.FontSize && TextColor == x.TextColor && TextStyle == x.TextStyle;
		}
		#endregion
	}
}
