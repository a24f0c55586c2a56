/*
 * Holds the font, text colour and background colour of a grid cell, and reads and writes them as
 * attributes of an XML node. The XML constructor first runs the bool constructor with true, then
 * sets every property from an attribute, using the fallback passed to each getter when the
 * attribute is absent. Save writes the same eight attribute names, so a node it produces can be
 * read back by the XML constructor. Each colour is kept twice, as a Color and as its ARGB int, and
 * only the Color setters keep the two in step.
 */
using System.ComponentModel;
using System.Xml;

using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Formatting
{
	[DBTable("", "")]
	[System.Serializable]
	public class FontSettings : FormattingBOBase
	{
		#region Константы

		/// <summary>
		/// These attribute names are the stored format shared by Save and the XML constructor. If
		/// one is renamed, nodes saved earlier will be read with the fallback values instead of
		/// their stored ones.
		/// </summary>
		private const string XML_ATTIBUTE_COLOR_BACK = "ColorBack";
		private const string XML_ATTIBUTE_COLOR_TEXT = "ColorText";
		private const string XML_ATTIBUTE_FONT_NAME = "FontName";
		private const string XML_ATTIBUTE_FONT_SIZE = "FontSize";
		private const string XML_ATTIBUTE_IS_BOLD = "IsBold";
		private const string XML_ATTIBUTE_IS_ITALIC = "IsItalic";
		private const string XML_ATTIBUTE_IS_STRIKEOUT = "IsStrikeout";
		private const string XML_ATTIBUTE_IS_UNDERLINE = "IsUnderline";

		/// <summary>
		/// These values are used as getter fallbacks in the XML constructor and as DefaultValue
		/// metadata. The bool constructor does not assign them.
		/// </summary>
		private const string FONT_NAME_DEFAULT = "Verdana";
		private const int FONT_SIZE_DEFAULT = 8;
		private const bool IS_BOLD_DEFAULT = false;
		private const bool IS_ITALIC_DEFAULT = false;
		private const bool IS_STRIKEOUT_DEFAULT = false;
		private const bool IS_UNDERLINE_DEFAULT = false;

		#endregion

		#region Fields

		private System.Drawing.Color _ColorBack;
		private System.Drawing.Color _ColorText;
		private string _FontName;
		private int _FontSize;
		private bool _IsBold;
		private bool _IsItalic;
		private bool _IsUnderline;
		private bool _IsStrikeout;

		/// <summary>
		/// These hold the ARGB form of _ColorBack and _ColorText. They are written by the Color
		/// setters and by the Argb properties directly.
		/// </summary>
		private int _ColorBackArgb;
		private int _ColorTextArgb;

		#endregion

		#region Конструкторы и деструкторы

		/// <summary>
		/// Конструктор по умолчанию ( только для внутреннего использования!!! )
		/// </summary>
		/// <param name="aIsData">Настройки для ячеек данных?</param>
		public FontSettings(bool aIsData)
			: base(-1)
		{
			// Data cells get the Window system colour and other cells get Control. Every other
			// field keeps its type default here, such as a null FontName and a FontSize of 0,
			// until a caller or the XML constructor sets it.
			this.ColorBack = aIsData ? System.Drawing.SystemColors.Window : System.Drawing.SystemColors.Control;
		}

		/// <summary>
		/// Создает объект основанный на данных из переданного XML Node
		/// </summary>
		public FontSettings(XmlNode aNode) : this(true)
		{
			// The background was already set to Window by this(true). This line replaces it with
			// the stored ARGB value, or with Window's ARGB when the attribute is missing.
			this.ColorBack = System.Drawing.Color.FromArgb(XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_COLOR_BACK, System.Drawing.SystemColors.Window.ToArgb()));
			this.ColorText = System.Drawing.Color.FromArgb(XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_COLOR_TEXT, System.Drawing.SystemColors.WindowText.ToArgb()));
			this.FontName = XmlUtils.AttributeStringGet(aNode, XML_ATTIBUTE_FONT_NAME, FONT_NAME_DEFAULT);
			this.FontSize = XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_FONT_SIZE, FONT_SIZE_DEFAULT);
			this.IsBold = XmlUtils.AttributeBoolGet(aNode, XML_ATTIBUTE_IS_BOLD, IS_BOLD_DEFAULT);
			this.IsItalic = XmlUtils.AttributeBoolGet(aNode, XML_ATTIBUTE_IS_ITALIC, IS_ITALIC_DEFAULT);
			this.IsStrikeout = XmlUtils.AttributeBoolGet(aNode, XML_ATTIBUTE_IS_STRIKEOUT, IS_STRIKEOUT_DEFAULT);
			this.IsUnderline = XmlUtils.AttributeBoolGet(aNode, XML_ATTIBUTE_IS_UNDERLINE, IS_UNDERLINE_DEFAULT);
		}

		#endregion

		#region Методы

		/// <summary>
		/// Метод для внутреннего использования!!! Сохраняет данные объекта в XML ноду.
		/// </summary>
		public XmlNode Save(XmlNode aNode)
		{
			// Colours are saved as ARGB ints. Color.FromArgb on load gives back a plain colour
			// with the same channels, so a system colour such as Window comes back fixed at the
			// value it had when saved.
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_COLOR_BACK, ColorBack.ToArgb());
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_COLOR_TEXT, ColorText.ToArgb());
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_FONT_NAME, FontName);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_FONT_SIZE, FontSize);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_IS_BOLD, IsBold);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_IS_ITALIC, IsItalic);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_IS_STRIKEOUT, IsStrikeout);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_IS_UNDERLINE, IsUnderline);

			return aNode;
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Цвет задника ячейки
		/// </summary>
		[AllowNull(false)]
		[DefaultValue(typeof(System.Drawing.Color), "White")]
		public System.Drawing.Color ColorBack
		{
			get { return _ColorBack; }
			set 
			{
				// Assigning through ColorBack keeps _ColorBackArgb equal to value.ToArgb().
				System.Drawing.Color lColor;
				lColor = value;
				this._ColorBack = value;
				this._ColorBackArgb = lColor.ToArgb();
			}
		}

		/// <summary>
		/// Цвет задника ячейки
		/// </summary>
		public int ColorBackArgb
		{
			get { return this._ColorBackArgb; }
			// Setting the int alone leaves _ColorBack unchanged. Save reads ColorBack, so a value
			// set only here is not written to XML.
			set { this._ColorBackArgb = value; }
		}

		/// <summary>
		/// Цвет текста ячейки
		/// </summary>
		[AllowNull(false)]
		[DefaultValue(typeof(System.Drawing.Color), "Black")]
		public System.Drawing.Color ColorText
		{
			get { return _ColorText; }
			set
			{
				System.Drawing.Color lColor;
				lColor = value;
				this._ColorText = value;
				this._ColorTextArgb = lColor.ToArgb();
			}
		}

		/// <summary>
		/// Цвет текста ячейки
		/// </summary>
		public int ColorTextArgb
		{
			get { return this._ColorTextArgb; }
			set { this._ColorTextArgb = value; }
		}

		/// <summary>
		/// Имя шрифта
		/// </summary>
		[AllowNull(false)]
		[DefaultValue(FONT_NAME_DEFAULT)]
		public string FontName
		{
			get { return _FontName; }
			set { _FontName = value; }
		}

		/// <summary>
		/// Размер шрифта
		/// </summary>
		[AllowNull(false)]
		[DefaultValue(FONT_SIZE_DEFAULT)]
		[NumberRange(1,16)]
		public int FontSize
		{
			// NumberRange(1,16) is metadata only. The setter stores any int, including a size read
			// from XML that falls outside 1 to 16.
			get { return _FontSize; }
			set { _FontSize = value; }
		}

		/// <summary>
		/// Является ли шрифт полужирным?
		/// </summary>
		[AllowNull(false)]
		[DefaultValue(IS_BOLD_DEFAULT)]
		public bool IsBold
		{
			get { return _IsBold; }
			set { _IsBold = value; }
		}

		/// <summary>
		/// Является ли шрифт наклонным?
		/// </summary>
		[AllowNull(false)]
		[DefaultValue(IS_ITALIC_DEFAULT)]
		public bool IsItalic
		{
			get { return _IsItalic; }
			set { _IsItalic = value; }
		}

		/// <summary>
		/// Является ли шрифт перечеркнутым?
		/// </summary>
		[AllowNull(false)]
		[DefaultValue(IS_STRIKEOUT_DEFAULT)]
		public bool IsStrikeout
		{
			get { return _IsStrikeout; }
			set { _IsStrikeout = value; }
		}

		/// <summary>
		/// Является ли шрифт подчеркнутым?
		/// </summary>
		[AllowNull(false)]
		[DefaultValue(IS_UNDERLINE_DEFAULT)]
		public bool IsUnderline
		{
			get { return _IsUnderline; }
			set { _IsUnderline = value; }
		}

		#endregion
	}
}
