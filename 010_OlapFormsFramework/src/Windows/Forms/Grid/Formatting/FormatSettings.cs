/*
 * Holds a grid cell's number and date display settings, reads them from XML attributes and writes
 * them back, and turns decimal and DateTime values into text. Format(decimal) and Format(DateTime)
 * pick a standard .NET format string from NumberCategory or DateTimeType. They pass it a
 * NumberFormatInfo or DateTimeFormatInfo that is built lazily from the other settings and cached
 * in a field. Each setter that feeds a cached format clears that cache, and
 * IMultiLanguage.LanguageUpdate clears both, so the next Format call rebuilds from current values
 * and culture. The XML constructor and Save use the same attribute name for each property.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Globalization;
using System.Threading;


using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

using FrameworkBase;
using FrameworkBase.Utils;

using FormsFramework.Common;

namespace OlapFormsFramework.Windows.Forms.Grid.Formatting
{
	[DBTable("", "")]
	[Serializable]
	public class FormatSettings : FormattingBOBase, IMultiLanguage
	{
		#region Constants
		/// <summary>
		/// Computed once at type initialization from the UI culture of that moment: a neutral UI
		/// culture gives the fixed LCID 1058, any other culture its own LCID. Later UI culture
		/// changes do not alter it.
		/// </summary>
		private static readonly int CURRENCY_DEFAULT = CultureInfo.CurrentUICulture.IsNeutralCulture ? 1058 : CultureInfo.CurrentUICulture.LCID;
		/// <summary>
		/// Attribute names shared by the XML constructor and Save; renaming one stops nodes written
		/// under the old name from being read back.
		/// </summary>
		private const string XML_ATTIBUTE_FORMAT_TYPE = "FormatType";
		private const string XML_ATTIBUTE_NUMBER_CATEGORY = "NumberCategory";
		private const string XML_ATTIBUTE_USE_REGIONAL_SETTING = "UseInterfaceSettings";
		private const string XML_ATTIBUTE_DECIMAL_PLACES = "DecimalPlaces";
		private const string XML_ATTIBUTE_DECIMAL_POINT = "DecimalPoint";
		private const string XML_ATTIBUTE_SEPARATOR = "Separator";
		private const string XML_ATTIBUTE_CURRENCY = "Currency";
		private const string XML_ATTIBUTE_DATE_CATEGORY = "DateCategory";
		private const string XML_ATTIBUTE_DATE_TIME_TYPE = "DateTimeType";
		private const string XML_ATTIBUTE_LOCATION = "Location";
		/// <summary>
		/// Defaults referenced by the DefaultValue attributes below; the XML constructor repeats
		/// the same values as literals, so a change here must be mirrored there.
		/// </summary>
		private const FormatType FORMAT_TYPE_DEFAULT = FormatType.ftNumber;
		private const FormatNumberCategory NUMBER_CATEGORY_DEFAULT = FormatNumberCategory.fcDefault;
		private const bool USE_REGIONAL_SETTINGS_DEFAULT = true;
		private const int DECIMAL_PLACES_DEFAULT = 2;
		private const PointSymbol DECIMAL_POINT_DEFAULT = PointSymbol.psDot;
		private const SeparatorSymbol SEPARATOR_DEFAULT = SeparatorSymbol.ssNone;
		private const FormatDateCategory DATE_CATEGORY_DEFAULT = FormatDateCategory.fdcDefault;
		private const DateTimeType DATE_TIME_TYPE_DEFAULT = DateTimeType.dttGeneralDateLongTime;
		private const Location LOCATION_DEFAULT = Location.lGeneral;
		#endregion

		#region Constructors
		/// <summary>
		/// Runs the parameterless constructor first, then assigns every setting through its
		/// property from the node's attributes. Each missing attribute falls back to the same value
		/// as the matching constant, and Currency falls back to CURRENCY_DEFAULT.
		/// </summary>
		public FormatSettings(XmlNode aNode)
			: this()
		{
			FormatType = (FormatType)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_FORMAT_TYPE, typeof(FormatType), FormatType.ftNumber);
			NumberCategory = (FormatNumberCategory)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_NUMBER_CATEGORY, typeof(FormatNumberCategory), FormatNumberCategory.fcDefault);
			UseInterfaceSettings = XmlUtils.AttributeBoolGet(aNode, XML_ATTIBUTE_USE_REGIONAL_SETTING, true);
			DecimalPlaces = XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_DECIMAL_PLACES, 2);
			DecimalPoint = (PointSymbol)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_DECIMAL_POINT, typeof(PointSymbol), PointSymbol.psDot);
			Separator = (SeparatorSymbol)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_SEPARATOR, typeof(SeparatorSymbol), SeparatorSymbol.ssNone);
			Currency = XmlUtils.AttributeIntGet(aNode, XML_ATTIBUTE_CURRENCY, CURRENCY_DEFAULT);
			DateCategory = (FormatDateCategory)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_DATE_CATEGORY, typeof(FormatDateCategory), FormatDateCategory.fdcDefault);
			DateTimeType = (DateTimeType)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_DATE_TIME_TYPE, typeof(DateTimeType), DateTimeType.dttGeneralDateLongTime);
			Location = (Location)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_LOCATION, typeof(Location), Location.lGeneral);
		}

		/// <summary>
		/// Passes -1 as the ID to the base business object and sets only Currency; the other
		/// settings keep their field defaults until assigned.
		/// </summary>
		public FormatSettings()
			: base(-1)
		{
			Currency = CURRENCY_DEFAULT;
		}
		#endregion

		#region Instance Methods (private)
		/// <summary>
		/// Builds the DateTimeFormatInfo on first use from Location alone: lGeneral takes the
		/// culture from FrameworkBaseDefs.CurrentCulture, and the other three take a fixed specific
		/// culture. A Location outside these four leaves the cache null, and DateTime.ToString then
		/// formats with the current culture.
		/// </summary>
		private DateTimeFormatInfo GetDateFormat()
		{
			if (_dateFormat == null)
				switch (Location)
				{
					case Location.lGeneral:
						_dateFormat = FrameworkBaseDefs.CurrentCulture.DateTimeFormat;
						break;
					case Location.lEng:
						_dateFormat = new CultureInfo("en-US").DateTimeFormat;
						break;
					case Location.lUkr:
						_dateFormat = new CultureInfo("uk-UA").DateTimeFormat;
						break;
					case Location.lRus:
						_dateFormat = new CultureInfo("ru-RU").DateTimeFormat;
						break;
				}
			return _dateFormat;
		}

		private NumberFormatInfo GetNumberFormat()
		{
			if (_numberFormat == null)
			{
				// Cloning gives a writable copy, so the changes below never reach the thread
				// culture's own NumberFormatInfo; without interface settings the start is a fresh
				// culture-independent NumberFormatInfo.
				_numberFormat = UseInterfaceSettings ? (NumberFormatInfo)Thread.CurrentThread.CurrentCulture.NumberFormat.Clone() : new NumberFormatInfo();
				// DecimalPlaces applies in both modes, to number, currency and percent output
				// alike.
				_numberFormat.CurrencyDecimalDigits = _numberFormat.NumberDecimalDigits = _numberFormat.PercentDecimalDigits = DecimalPlaces;
				// The decimal point and group separator settings apply only when interface
				// settings are off; otherwise the thread culture's separators stay. Example:
				// psComma with ssSpace and two decimal places formats 1234.5 under fcNumber as "1
				// 234,50".
				if (!UseInterfaceSettings)
				{
					switch (DecimalPoint)
					{
						case PointSymbol.psDot:
							_numberFormat.CurrencyDecimalSeparator = _numberFormat.NumberDecimalSeparator = _numberFormat.PercentDecimalSeparator = ".";
							break;
						case PointSymbol.psComma:
							_numberFormat.CurrencyDecimalSeparator = _numberFormat.NumberDecimalSeparator = _numberFormat.PercentDecimalSeparator = ",";
							break;
					}
					switch (Separator)
					{
						case SeparatorSymbol.ssNone:
							_numberFormat.CurrencyGroupSeparator = _numberFormat.NumberGroupSeparator = _numberFormat.PercentGroupSeparator = string.Empty;
							break;
						case SeparatorSymbol.ssSpace:
							_numberFormat.CurrencyGroupSeparator = _numberFormat.NumberGroupSeparator = _numberFormat.PercentGroupSeparator = " ";
							break;
						case SeparatorSymbol.ssApostrophe:
							_numberFormat.CurrencyGroupSeparator = _numberFormat.NumberGroupSeparator = _numberFormat.PercentGroupSeparator = "'";
							break;
						case SeparatorSymbol.ssComma:
							_numberFormat.CurrencyGroupSeparator = _numberFormat.NumberGroupSeparator = _numberFormat.PercentGroupSeparator = ",";
							break;
						case SeparatorSymbol.ssDot:
							_numberFormat.CurrencyGroupSeparator = _numberFormat.NumberGroupSeparator = _numberFormat.PercentGroupSeparator = ".";
							break;
					}
				}
				// Currency symbol and patterns always come from the culture whose LCID is
				// Currency, whatever UseInterfaceSettings says; an LCID that names no culture
				// makes this call throw.
				NumberFormatInfo numberFormatInfo = CultureInfo.GetCultureInfo(Currency).NumberFormat;
				_numberFormat.CurrencyNegativePattern = numberFormatInfo.CurrencyNegativePattern;
				_numberFormat.CurrencyPositivePattern = numberFormatInfo.CurrencyPositivePattern;
				_numberFormat.CurrencySymbol = numberFormatInfo.CurrencySymbol;
			}
			return _numberFormat;
		}
		#endregion

		#region Formatting
		/// <summary>
		/// Maps NumberCategory to the standard format G, P, N or C; an unlisted category returns
		/// null. G ignores the group separator and decimal-digit count, N and C apply both, and P
		/// multiplies by 100 first, so 0.125 with two places shows 12.50 percent.
		/// </summary>
		public string Format(decimal aValue)
		{
			string result = null;
			switch (NumberCategory)
			{
				case FormatNumberCategory.fcDefault:
					result = aValue.ToString("G", GetNumberFormat());
					break;
				case FormatNumberCategory.fcPercentage:
					result = aValue.ToString("P", GetNumberFormat());
					break;
				case FormatNumberCategory.fcNumber:
					result = aValue.ToString("N", GetNumberFormat());
					break;
				case FormatNumberCategory.fcCurrency:
					result = aValue.ToString("C", GetNumberFormat());
					break;
			}
			return result;
		}

		/// <summary>
		/// Maps DateTimeType to a standard specifier (D, d, y, T, t, F, f, G, g) applied with
		/// GetDateFormat's culture data; an unlisted type returns null. DateCategory plays no part
		/// here.
		/// </summary>
		public string Format(DateTime aValue)
		{
			string result = null;
			switch (DateTimeType)
			{
				case DateTimeType.dttLongDate:
					result = aValue.ToString("D", GetDateFormat());
					break;
				case DateTimeType.dttShortDate:
					result = aValue.ToString("d", GetDateFormat());
					break;
				case DateTimeType.dttYearMonth:
					result = aValue.ToString("y", GetDateFormat());
					break;
				case DateTimeType.dttLongTime:
					result = aValue.ToString("T", GetDateFormat());
					break;
				case DateTimeType.dttShortTime:
					result = aValue.ToString("t", GetDateFormat());
					break;
				case DateTimeType.dttFullDateLongTime:
					result = aValue.ToString("F", GetDateFormat());
					break;
				case DateTimeType.dttFullDateShortTime:
					result = aValue.ToString("f", GetDateFormat());
					break;
				case DateTimeType.dttGeneralDateLongTime:
					result = aValue.ToString("G", GetDateFormat());
					break;
				case DateTimeType.dttGeneralDateShortTime:
					result = aValue.ToString("g", GetDateFormat());
					break;
			}
			return result;
		}
		#endregion

		#region Xml Persistence
		/// <summary>
		/// Writes all ten settings as attributes of aNode and returns the same node. The cached
		/// formats are not written because they are rebuilt from these values.
		/// </summary>
		public XmlNode Save(XmlNode aNode)
		{
			string formatType = XML_ATTIBUTE_FORMAT_TYPE;
			XmlUtils.AttributeValueSet(aNode, formatType, FormatType);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_NUMBER_CATEGORY, NumberCategory);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_USE_REGIONAL_SETTING, UseInterfaceSettings);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_DECIMAL_PLACES, DecimalPlaces);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_DECIMAL_POINT, DecimalPoint);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_SEPARATOR, Separator);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_CURRENCY, Currency);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_DATE_CATEGORY, DateCategory);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_DATE_TIME_TYPE, DateTimeType);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_LOCATION, Location);
			return aNode;
		}
		#endregion

		#region Properties
		/// <summary>
		/// FormatType feeds neither cached format, so its setter leaves both caches alone.
		/// </summary>
		[DefaultValue(FORMAT_TYPE_DEFAULT)]
		[AllowNull(false)]
		public FormatType FormatType
		{
			get { return _FormatType; }
			set { _FormatType = value; }
		}
		/// <summary>
		/// Each setter from here through Currency clears the cached NumberFormatInfo, so the next
		/// Format(decimal) call rebuilds it.
		/// </summary>
		[DefaultValue(NUMBER_CATEGORY_DEFAULT)]
		[AllowNull(false)]
		public FormatNumberCategory NumberCategory
		{
			get { return _NumberCategory; }
			set
			{
				_numberFormat = null;
				_NumberCategory = value;
			}
		}
		[AllowNull(false)]
		[DefaultValue(true)]
		public bool UseInterfaceSettings
		{
			get { return _UseInterfaceSettings; }
			set
			{
				_numberFormat = null;
				_UseInterfaceSettings = value;
			}
		}
		[NumberRange(0, 30)]
		[AllowNull(false)]
		[DefaultValue(2)]
		public int DecimalPlaces
		{
			get { return _DecimalPlaces; }
			set
			{
				_numberFormat = null;
				_DecimalPlaces = value;
			}
		}
		[AllowNull(false)]
		[DefaultValue(DECIMAL_POINT_DEFAULT)]
		public PointSymbol DecimalPoint
		{
			get { return _DecimalPoint; }
			set
			{
				_numberFormat = null;
				_DecimalPoint = value;
			}
		}
		[DefaultValue(SEPARATOR_DEFAULT)]
		[AllowNull(false)]
		public SeparatorSymbol Separator
		{
			get { return _Separator; }
			set
			{
				_numberFormat = null;
				_Separator = value;
			}
		}
		/// <summary>
		/// The LCID that GetNumberFormat passes to CultureInfo.GetCultureInfo; its default,
		/// CURRENCY_DEFAULT, is set in the constructors rather than by a DefaultValue attribute.
		/// </summary>
		[AllowNull(false)]
		public int Currency
		{
			get { return _Currency; }
			set
			{
				_numberFormat = null;
				_Currency = value;
			}
		}
		/// <summary>
		/// These three setters clear the cached DateTimeFormatInfo instead, so a new Location takes
		/// effect on the next Format(DateTime) call.
		/// </summary>
		[DefaultValue(DATE_CATEGORY_DEFAULT)]
		[AllowNull(false)]
		public FormatDateCategory DateCategory
		{
			get { return _DateCategory; }
			set
			{
				_dateFormat = null;
				_DateCategory = value;
			}
		}
		[AllowNull(false)]
		[DefaultValue(DATE_TIME_TYPE_DEFAULT)]
		public DateTimeType DateTimeType
		{
			get { return _DateTimeType; }
			set
			{
				_dateFormat = null;
				_DateTimeType = value;
			}
		}
		[DefaultValue(LOCATION_DEFAULT)]
		[AllowNull(false)]
		public Location Location
		{
			get { return _Location; }
			set
			{
				_dateFormat = null;
				_Location = value;
			}
		}
		#endregion

		#region MultiLanguageSupport
		/// <summary>
		/// Drops both caches so the next Format call rereads the thread culture and
		/// FrameworkBaseDefs.CurrentCulture, which the cached objects captured when they were
		/// built.
		/// </summary>
		void IMultiLanguage.LanguageUpdate()
		{
			_numberFormat = null;
			_dateFormat = null;
		}
		System.Reflection.Assembly IMultiLanguage.ResourceAssembly
		{
			get { return base.ResourceAssembly; }
		}
		#endregion

		#region Data
		private FormatType _FormatType;
		private FormatNumberCategory _NumberCategory;
		private bool _UseInterfaceSettings;
		private int _DecimalPlaces;
		private PointSymbol _DecimalPoint;
		private SeparatorSymbol _Separator;
		private int _Currency;
		private FormatDateCategory _DateCategory;
		private DateTimeType _DateTimeType;
		private Location _Location;
		/// <summary>
		/// Lazily built caches; null means rebuild on the next use.
		/// </summary>
		private DateTimeFormatInfo _dateFormat;
		private NumberFormatInfo _numberFormat;
		#endregion
	}
}
