/*
 * Holds the settings of a gradient highlight and moves them to and from the attributes of an
 * XmlNode. The XML constructor reads each attribute with a fallback default and converts older
 * formats. Save writes back only the attributes that differ from a default and that the current
 * gradient type uses. The equality check compares the same kind of type-dependent subset. The copy
 * constructor carries every field, including the internal old-format flag, so a copy saves and
 * compares like its source.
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
	public class GradientKindClass : HighlightRulesBOBase, IEquatable<GradientKindClass>
	{
		/// <summary>
		/// The XML constructor and Save share these attribute names, so renaming one stops XML
		/// already saved under the old name from being read.
		/// </summary>
		private const string XML_ATTRIBUTE_BEGIN_VALUE = "BeginValue";
		private const string XML_ATTRIBUTE_CENTER_VALUE = "CenterValue";
		private const string XML_ATTRIBUTE_END_VALUE = "EndValue";
		private const string XML_ATTRIBUTE_COLOR_BEGIN = "ColorBegin";
		private const string XML_ATTRIBUTE_COLOR_END = "ColorEnd";
		private const string XML_ATTRIBUTE_GRADIENT_TYPE = "GradientType";
		private const string XML_ATTRIBUTE_GRADIENT_MEASURE_DATA_TYPE = "GradientMeasureDataType";
		private const string XML_ATTRIBUTE_RAINBOW_COLORS_COUNT = "RainbowColorsCount";
		private const string XML_ATTRIBUTE_RAINBOW_USE_STEPS = "RainbowUseSteps";
		private const string XML_ATTRIBUTE_REVERSED = "Reversed";
		private const string XML_ATTRIBUTE_SLIDER = "Slider";
		private const string XML_ATTRIBUTE_STEPS = "Steps";
		private const string XML_ATTRIBUTE_USE_BEGIN_VALUE = "UseBeginValue";
		private const string XML_ATTRIBUTE_USE_CENTER_VALUE = "UseCenterValue";
		private const string XML_ATTRIBUTE_USE_END_VALUE = "UseEndValue";

		// for compatibility
		private const string XML_ATTRIBUTE_USE_SLIDER = "UseSlider";
		private const string XML_ATTRIBUTE_USE_STEPS = "UseSteps";

		/// <summary>
		/// The constructor uses these defaults when an attribute is missing, and Save uses them to
		/// decide which attributes it can omit, so changing one alters how earlier XML without that
		/// attribute reads back.
		/// </summary>
		private const decimal BEGIN_VALUE_DEFAULT = 0;
		private const decimal CENTER_VALUE_DEFAULT = 0;
		private const decimal END_VALUE_DEFAULT = 0;
		private const byte	COLOR_BEGIN_DEFAULT = 0;
		/// <summary>
		/// Colors are single bytes; the XML constructor's conversion of older ARGB values maps a
		/// hue of 120 degrees to 120 * 255 / 360 = 85, the value used here.
		/// </summary>
		private const byte COLOR_END_DEFAULT = 85;
		private const GradientType GRADIENT_DEFAULT = GradientType.gtOneColor;
		private const MeasureDataType GRADIENT_MEASURE_DATA_TYPE_DEFAULT = MeasureDataType.mdtNumberDefault;
		private const int SLIDER_DEFAULT = 50;
		private const int STEPS_DEFAULT = 10;
		private const int RAINBOW_COLORS_COUNT_DEFAULT = 6;
		private const bool RAINBOW_USE_STEPS_DEFAULT = false;
		private const bool REVERSED_DEFAULT = false;

		#region compatibility
		/// <summary>
		/// Save writes UseSteps and the Use*Value flags only when they are true.
		/// </summary>
		private const bool USE_STEPS_DEFAULT = false;
		private const bool USE_BEGIN_VALUE_DEFAULT = false;
		private const bool USE_CENTER_VALUE_DEFAULT = false;
		private const bool USE_END_VALUE_DEFAULT = false;
		#endregion
		/// <summary>
		/// Resolves GradientType before the attributes that depend on it, because rainbow reading
		/// and the old-format handling both branch on it; every missing attribute falls back to its
		/// default.
		/// </summary>
		public GradientKindClass(XmlNode aNode)
			: this()
		{
			// Missing colors default to the hex strings "0x00" and "0x55", so they take the hex
			// branch below and parse back to the default bytes.
			string colorBeginText = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_COLOR_BEGIN, String.Format("0x{0:X2}", COLOR_BEGIN_DEFAULT));
			string colorEndText = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_COLOR_END, String.Format("0x{0:X2}", COLOR_END_DEFAULT));

			#region compatibility
			// A "0x" prefix marks the hex byte format, so "0x55" gives 85; otherwise the text is a
			// signed decimal ARGB integer whose hue, from 0 to just under 360 degrees, is scaled
			// to 0–255, so a color with hue 120 becomes 85.
			if (colorBeginText.StartsWith("0x"))
				ColorBegin = Byte.Parse(colorBeginText.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier);
			else
				ColorBegin = (byte)Math.Round(Color.FromArgb(int.Parse(colorBeginText, System.Globalization.NumberStyles.AllowLeadingSign)).GetHue() * 255f / 360f);
			if (colorEndText.StartsWith("0x"))
				ColorEnd = Byte.Parse(colorEndText.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier);
			else
				ColorEnd = (byte)Math.Round(Color.FromArgb(int.Parse(colorEndText, System.Globalization.NumberStyles.AllowLeadingSign)).GetHue() * 255f / 360f);

			// The attribute's presence alone marks old-format XML, whatever its value; the flag
			// lets Save write UseSlider again and leave out GradientType.
			_isOldType = aNode.Attributes[XML_ATTRIBUTE_USE_SLIDER] != null;

			// Old-format XML is always treated as two-color, and any GradientType attribute is
			// ignored.
			GradientType = _isOldType
				? GradientType.gtTwoColors
				: (GradientType)XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_GRADIENT_TYPE, typeof(GradientType), GRADIENT_DEFAULT);

			// Only rainbow gradients read these attributes; other types keep the field defaults of
			// 6 and false.
			if (GradientType == GradientType.gtRainbow)
			{
				RainbowColorsCount = XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_RAINBOW_COLORS_COUNT, RAINBOW_COLORS_COUNT_DEFAULT);
				RainbowUseSteps = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_RAINBOW_USE_STEPS, RAINBOW_USE_STEPS_DEFAULT);
			}
			#endregion
			GradientMeasureDataType = (MeasureDataType)XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_GRADIENT_MEASURE_DATA_TYPE, typeof(MeasureDataType), GRADIENT_MEASURE_DATA_TYPE_DEFAULT);
			Slider = XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_SLIDER, SLIDER_DEFAULT);
			// Steps is read even when UseSteps is false, although Save writes it only when
			// UseSteps is true.
			UseSteps = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_USE_STEPS, USE_STEPS_DEFAULT);
			Steps = XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_STEPS, STEPS_DEFAULT);
			Reversed = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_REVERSED, REVERSED_DEFAULT);
			BeginValue = XmlUtils.AttributeDecimalGet(aNode, XML_ATTRIBUTE_BEGIN_VALUE, BEGIN_VALUE_DEFAULT);
			CenterValue = XmlUtils.AttributeDecimalGet(aNode, XML_ATTRIBUTE_CENTER_VALUE, CENTER_VALUE_DEFAULT);
			EndValue = XmlUtils.AttributeDecimalGet(aNode, XML_ATTRIBUTE_END_VALUE, END_VALUE_DEFAULT);
			// The three Use flags are read independently of their values; a missing value stays 0.
			UseBeginValue = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_USE_BEGIN_VALUE, USE_BEGIN_VALUE_DEFAULT);
			UseCenterValue = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_USE_CENTER_VALUE, USE_CENTER_VALUE_DEFAULT);
			UseEndValue = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_USE_END_VALUE, USE_END_VALUE_DEFAULT);
		}
		/// <summary>
		/// The other two constructors chain to this one; every field starts at the default given in
		/// its declaration, and the instance is not old-format.
		/// </summary>
		public GradientKindClass()
			: base(-1)
		{
			_isOldType = false;
		}
		/// <summary>
		/// Copies every setting of aGradientKind, including the old-format flag, so the copy saves
		/// the same attributes and compares equal to the source; a null argument throws
		/// NullReferenceException.
		/// </summary>
		public GradientKindClass(GradientKindClass aGradientKind)
			: this()
		{
			_ColorBegin = aGradientKind.ColorBegin;
			_ColorEnd = aGradientKind.ColorEnd;
			_Reversed = aGradientKind.Reversed;
			_Slider = aGradientKind.Slider;
			_Steps = aGradientKind.Steps;
			_GradientType = aGradientKind.GradientType;
			_GradientMeasureDataType = aGradientKind.GradientMeasureDataType;

			// compatibility
			_isOldType = aGradientKind._isOldType;
			_UseSteps = aGradientKind.UseSteps;
			_RainbowColorsCount = aGradientKind.RainbowColorsCount;
			_RainbowUseSteps = aGradientKind.RainbowUseSteps;
			_UseBeginValue = aGradientKind.UseBeginValue;
			_UseCenterValue = aGradientKind.UseCenterValue;
			_UseEndValue = aGradientKind.UseEndValue;

			BeginValue = aGradientKind.BeginValue;
			CenterValue = aGradientKind.CenterValue;
			EndValue = aGradientKind.EndValue;
		}
		/// <summary>
		/// Writes the settings as attributes of aNode and returns the same node. It skips
		/// attributes that are at their default or unused by the gradient type, and the XML
		/// constructor restores those from defaults on reload. Skipped attributes are not removed
		/// from aNode.
		/// </summary>
		public XmlNode Save(XmlNode aNode)
		{
			#region compatibility
			// Old-format two-color settings never write GradientType. Only the UseSlider attribute
			// written below tells a reload that they are two-color.
			if (GradientType != GRADIENT_DEFAULT)
				if (!_isOldType || GradientType != GradientType.gtTwoColors)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_GRADIENT_TYPE, GradientType);
			#endregion
			if (GradientType != GradientType.gtRainbow)
			{
				// A one-color gradient stores one color: ColorBegin when Reversed, ColorEnd
				// otherwise. A two-color gradient stores both, each only when it differs from its
				// default.
				if ((GradientType == GradientType.gtTwoColors || Reversed) && ColorBegin != COLOR_BEGIN_DEFAULT)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_COLOR_BEGIN, String.Format("0x{0:X2}", ColorBegin));
				if ((GradientType == GradientType.gtTwoColors || !Reversed) && ColorEnd != COLOR_END_DEFAULT)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_COLOR_END, String.Format("0x{0:X2}", ColorEnd));
				#region compatibility
				// Keeps the UseSlider marker so a reload again treats the settings as old-format
				// two-color.
				if (GradientType == GradientType.gtTwoColors && _isOldType)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_USE_SLIDER, true);
				#endregion
				// Slider applies only to two-color gradients; a value of 50 is omitted and comes
				// back as the default.
				if (GradientType == GradientType.gtTwoColors && Slider != SLIDER_DEFAULT)
				{
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_SLIDER, Slider);
				}
				#region compatibility
				// Steps is written only together with UseSteps, so with UseSteps false a reload
				// gives Steps 10 whatever the current value is.
				if (UseSteps)
				{
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_USE_STEPS, true);
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_STEPS, Steps);
				}
				#endregion
			}
			else
			{
				// Rainbow gradients store only their color count and step flag; their color bytes
				// are not written.
				if (RainbowColorsCount != RAINBOW_COLORS_COUNT_DEFAULT)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_RAINBOW_COLORS_COUNT, RainbowColorsCount);
				if (RainbowUseSteps != RAINBOW_USE_STEPS_DEFAULT)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_RAINBOW_USE_STEPS, RainbowUseSteps);
			}

			// Reversed is saved only for one-color and rainbow gradients, so a two-color gradient
			// reloads with Reversed false.
			if (GradientType == GradientType.gtOneColor || GradientType == GradientType.gtRainbow)
				if (Reversed != REVERSED_DEFAULT)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_REVERSED, true);
			if (GradientMeasureDataType != GRADIENT_MEASURE_DATA_TYPE_DEFAULT)
				XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_GRADIENT_MEASURE_DATA_TYPE, GradientMeasureDataType);
			// Each value is written only when its Use flag is true and the value is nonzero; with
			// the flag false the value is not saved and reloads as 0.
			if (_UseBeginValue != USE_BEGIN_VALUE_DEFAULT)
			{
				XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_USE_BEGIN_VALUE, _UseBeginValue);
				if (BeginValue != BEGIN_VALUE_DEFAULT)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_BEGIN_VALUE, BeginValue);
			}
			if (_UseCenterValue != USE_CENTER_VALUE_DEFAULT)
			{
				XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_USE_CENTER_VALUE, _UseCenterValue);
				if (CenterValue != CENTER_VALUE_DEFAULT)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_CENTER_VALUE, CenterValue);
			}
			if (_UseEndValue != USE_END_VALUE_DEFAULT)
			{
				XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_USE_END_VALUE, _UseEndValue);
				if (EndValue != END_VALUE_DEFAULT)
					XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_END_VALUE, EndValue);
			}

			return aNode;
		}
		#region fields & properties

		/// <summary>
		/// The parameterless constructor relies on these initial values being the declared
		/// defaults.
		/// </summary>
		private decimal _BeginValue = BEGIN_VALUE_DEFAULT;
		private decimal _CenterValue = CENTER_VALUE_DEFAULT;
		private decimal _EndValue = END_VALUE_DEFAULT;
		private byte _ColorBegin = COLOR_BEGIN_DEFAULT;
		private byte _ColorEnd = COLOR_END_DEFAULT;
		private GradientType _GradientType = GRADIENT_DEFAULT;
		/// <summary>
		/// Only constructors set this flag; it is true when the source XML carried UseSlider.
		/// </summary>
		private readonly bool _isOldType; // for compatibility
		private MeasureDataType _GradientMeasureDataType = GRADIENT_MEASURE_DATA_TYPE_DEFAULT;
		private int _RainbowColorsCount = RAINBOW_COLORS_COUNT_DEFAULT;
		private bool _RainbowUseSteps = RAINBOW_USE_STEPS_DEFAULT;
		private bool _Reversed = REVERSED_DEFAULT;
		private int _Slider = SLIDER_DEFAULT;
		private int _Steps = STEPS_DEFAULT;
		private bool _UseSteps = USE_STEPS_DEFAULT; // for compatibility
		private bool _UseBeginValue = USE_BEGIN_VALUE_DEFAULT; // for compatibility
		private bool _UseCenterValue = USE_CENTER_VALUE_DEFAULT; // for compatibility
		private bool _UseEndValue = USE_END_VALUE_DEFAULT; // for compatibility

		/// <summary>
		/// DefaultValue only describes the default for designers and serializers; the field
		/// initializer sets the actual starting value.
		/// </summary>
		[DefaultValue(0d)]
		public decimal BeginValue
		{
			get
			{
				return this._BeginValue;
			}
			set
			{
				this._BeginValue = value;
			}
		}
		[DefaultValue(0d)]
		public decimal CenterValue
		{
			get
			{
				return this._CenterValue;
			}
			set
			{
				this._CenterValue = value;
			}
		}
		[DefaultValue(0d)]
		public decimal EndValue
		{
			get
			{
				return this._EndValue;
			}
			set
			{
				this._EndValue = value;
			}
		}
		[DefaultValue(COLOR_BEGIN_DEFAULT)]
		public byte ColorBegin
		{
			get
			{
				return this._ColorBegin;
			}
			set
			{
				this._ColorBegin = value;
			}
		}
		/// <summary>
		/// Exposes the constant so callers can compare ColorBegin against the value Save omits.
		/// </summary>
		public byte ColorBeginDafault
		{
			get { return COLOR_BEGIN_DEFAULT; }
		}
		[DefaultValue(COLOR_END_DEFAULT)]
		public byte ColorEnd
		{
			get
			{
				return this._ColorEnd;
			}
			set
			{
				this._ColorEnd = value;
			}
		}
		public byte ColorEndDefault
		{
			get { return COLOR_END_DEFAULT; }
		}

		[DefaultValue(GRADIENT_DEFAULT)]
		public GradientType GradientType
		{
			get
			{
				return this._GradientType;
			}
			set
			{
				this._GradientType = value;
			}
		}
		[DefaultValue(GRADIENT_MEASURE_DATA_TYPE_DEFAULT)]
		public MeasureDataType GradientMeasureDataType
		{
			get
			{
				return this._GradientMeasureDataType;
			}
			set
			{
				this._GradientMeasureDataType = value;
			}
		}
		/// <summary>
		/// NumberRange declares the allowed range, but this setter stores any value unchanged.
		/// </summary>
		[DefaultValue(RAINBOW_COLORS_COUNT_DEFAULT)]
		[NumberRange(2, 6)]
		public int RainbowColorsCount
		{
			get
			{
				return this._RainbowColorsCount;
			}
			set
			{
				this._RainbowColorsCount = value;
			}
		}
		[DefaultValue(RAINBOW_USE_STEPS_DEFAULT)]
		public bool RainbowUseSteps
		{
			get
			{
				return this._RainbowUseSteps;
			}
			set
			{
				this._RainbowUseSteps = value;
			}
		}
		[DefaultValue(REVERSED_DEFAULT)]
		public bool Reversed
		{
			get
			{
				return this._Reversed;
			}
			set
			{
				this._Reversed = value;
			}
		}
		[DefaultValue(SLIDER_DEFAULT)]
		[NumberRange(0, 100)]
		public int Slider
		{
			get
			{
				return this._Slider;
			}
			set
			{
				this._Slider = value;
			}
		}
		[DefaultValue(STEPS_DEFAULT)]
		[NumberRange(1, 100)]
		public int Steps
		{
			get
			{
				return this._Steps;
			}
			set
			{
				this._Steps = value;
			}
		}

		[DefaultValue(USE_BEGIN_VALUE_DEFAULT)]
		public bool UseBeginValue
		{
			get
			{
				return this._UseBeginValue;
			}
			set
			{
				this._UseBeginValue = value;
			}
		}
		[DefaultValue(USE_CENTER_VALUE_DEFAULT)]
		public bool UseCenterValue
		{
			get
			{
				return this._UseCenterValue;
			}
			set
			{
				this._UseCenterValue = value;
			}
		}
		[DefaultValue(USE_END_VALUE_DEFAULT)]
		public bool UseEndValue
		{
			get
			{
				return this._UseEndValue;
			}
			set
			{
				this._UseEndValue = value;
			}
		}
		[DefaultValue(USE_STEPS_DEFAULT)]
		public bool UseSteps
		{
			get
			{
				return this._UseSteps;
			}
			set
			{
				this._UseSteps = value;
			}
		}
		#endregion

		#region IEquatable<GradientKind> Members
		/// <summary>
		/// Explicit implementation, so it runs only through an IEquatable&lt;GradientKindClass&gt;
		/// reference. It compares only the settings the gradient type uses; for example, two
		/// one-color gradients that are not reversed and share ColorEnd are equal even if
		/// ColorBegin differs.
		/// </summary>
		bool IEquatable<GradientKindClass>.Equals(GradientKindClass x)
		{
			if (this == x)
				return true;
			if (x == null)
				return false;
			if (this.GradientType != x.GradientType || GradientMeasureDataType != x.GradientMeasureDataType)
				return false;

			// Values are compared only when their Use flag is set, matching Save, which does not
			// store a value whose flag is false.
			if (UseBeginValue != x.UseBeginValue || UseCenterValue != x.UseCenterValue || UseEndValue != x.UseEndValue)
				return false;
			if ((UseBeginValue && BeginValue != x.BeginValue) ||
				(UseCenterValue && CenterValue != x.CenterValue) ||
				(UseEndValue && EndValue != x.EndValue))
				return false;

			// Rainbow gradients ignore colors, Slider and the step settings.
			if (GradientType == GradientType.gtRainbow)
				return RainbowColorsCount == x.RainbowColorsCount &&
					RainbowUseSteps == x.RainbowUseSteps &&
					Reversed == x.Reversed;

			// Steps matters only when UseSteps is true.
			if (UseSteps != x.UseSteps || UseSteps && Steps != x.Steps)
				return false;

			// One-color gradients compare the single color Save would store; every other type
			// compares both colors and Slider, but not Reversed.
			if (GradientType == GradientType.gtOneColor)
				return Reversed == x.Reversed && (Reversed ? ColorBegin == x.ColorBegin : ColorEnd == x.ColorEnd);
			else
				return ColorBegin == x.ColorBegin && ColorEnd == x.ColorEnd && Slider == x.Slider;
		}
		#endregion
	}
}
