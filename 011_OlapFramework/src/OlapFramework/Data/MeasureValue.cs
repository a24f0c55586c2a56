/*
 * Turns an XML Cell element into one cell value kept in four forms: formatted text, a double, a
 * native object and a set of type flags. The XML constructor reads the Value and FmtValue
 * children, hands an empty child followed by an Error element to ParseError, then classifies the
 * raw text as number, date, string, NaN or infinity.
 */
#region using

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

using FrameworkBase.Exceptions;

using OlapFramework.Common;
using OlapFramework.Exceptions;

#endregion

namespace OlapFramework.Data
{
	/// <summary>Содержит значение меры.</summary>
	public class MeasureValue : System.ICloneable
	{
		#region Private Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _FormattedValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double _Value;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private object _NativeValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private MeasureValueType _ValueType;

		#endregion

		#region Constructors

		/// <summary>default ctor</summary>
		public MeasureValue()
		{
			this._FormattedValue = null;
			this._Value = 0;
			this._NativeValue = null;
			this._ValueType = MeasureValueType.mvtNull;
		}

		/// <summary>Создает и инициализирует объект из XmlReader'а</summary>
		public MeasureValue(XmlReader aReader, out int aCellIndex)
		{
			// Parsing starts from mvtNotSet and adds flags with bitwise OR, so an unchanged
			// mvtNotSet after conversion means no error or special case was seen.
			this._ValueType = MeasureValueType.mvtNotSet;
			if (!aReader.IsStartElement("Cell"))
				throw new ExceptionFramework(string.Format("Can not parse MeasureValue. Xml element <{0}> non exists", "Cell"));

			string lFormattedValue = string.Empty;
			string lRawValue = string.Empty;
			string lCellIndex = aReader.GetAttribute("CellOrdinal");
			if (!Int32.TryParse(lCellIndex, NumberStyles.Integer, CultureInfo.InvariantCulture, out aCellIndex))
			{
				throw new ExceptionInvalidDataset(string.Format("Invalid {0} value: \"{1}\". Must be an integer number.",
				                                                "CellOrdinal", lCellIndex));
			}

			// The formatted result starts as null, so a cell without a FmtValue child ends with a
			// null FormattedValue, while the raw result starts empty.
			string lResultFormattedValue = null;
			string lResultRawValue = string.Empty;
			int lDepth = aReader.Depth;
			aReader.ReadStartElement("Cell");
			// After ReadStartElement the reader sits one level below Cell; the loop runs until
			// MoveToContent returns it to Cell's end tag at the starting depth, which the
			// ReadEndElement after the loop consumes.
			do
			{
				switch (aReader.Name)
				{
					case "Value":
						// Either Value or Error are going to exist
						lRawValue = aReader.ReadString();
						// Empty text followed by an Error element marks a failed cell; ParseError
						// then writes the error code into the raw value and the description into
						// the formatted value.
						if (lRawValue.Length == 0 && aReader.IsStartElement("Error"))
						{
							MeasureValue.ParseError(aReader, ref lFormattedValue, ref lRawValue);
							// Only the first error is kept: once mvtError is set, an error in the
							// other child no longer overwrites the results.
							if ((this._ValueType & MeasureValueType.mvtError) == 0)
							{
								lResultFormattedValue = lFormattedValue;
								lResultRawValue = lRawValue;
								this._ValueType |= MeasureValueType.mvtError;
							}
						}
						else
						{
							lResultRawValue = lRawValue;
						}
						aReader.ReadEndElement();
						break;
					case "FmtValue":
						// Either Value or Error are going to exist
						lFormattedValue = aReader.ReadString();
						if (lFormattedValue.Length == 0 && aReader.IsStartElement("Error"))
						{
							MeasureValue.ParseError(aReader, ref lFormattedValue, ref lRawValue);
							if ((this._ValueType & MeasureValueType.mvtError) == 0)
							{
								lResultFormattedValue = lFormattedValue;
								lResultRawValue = lRawValue;
								this._ValueType |= MeasureValueType.mvtError;
							}
						}
						else
						{
							lResultFormattedValue = lFormattedValue;
						}
						aReader.ReadEndElement();
						break;
					default:
						aReader.Skip();
						break;
				}
				aReader.MoveToContent();
			} while (lDepth < aReader.Depth);
			aReader.ReadEndElement();
			#region Конвертирование значения
			bool lFailed = false;
			this._Value = 0;
			DateTime lDateTime = DateTime.Now;
			try
			{
				// XmlConvert accepts the XML Schema forms, so "INF", "-INF" and "NaN" parse here
				// and reach the branches below, while text such as "1,5" throws and goes on to the
				// date attempt.
				this._Value = XmlConvert.ToDouble(lResultRawValue);
			}
			catch (FormatException)
			{
				lFailed = true;
			}
			if (lFailed)
			{
				// Text that is neither a number nor a date, including an empty value, ends with
				// mvtString.
				bool lToUtc = false;
				try
				{
					lDateTime = XmlConvert.ToDateTime(lResultRawValue, XmlDateTimeSerializationMode.Utc);
				}
				catch (FormatException)
				{
					lToUtc = true;
				}
				// A raw value that parses as a UTC date gets mvtDateTime; when the date parse also
				// fails, lToUtc is true and the value becomes mvtString.
				this._ValueType |= lToUtc ? MeasureValueType.mvtString : MeasureValueType.mvtDateTime;
			}
			else if (double.IsNaN(this._Value))
			{
				this._Value = 0;
				this._ValueType |= MeasureValueType.mvtNaN;
			}
			else if (double.IsInfinity(this._Value))
			{
				if (double.IsNegativeInfinity(this._Value))
				{
					this._ValueType |= MeasureValueType.mvtNegativeInfinity;
					// For example, "-INF" gives mvtNegativeInfinity, FormattedValue "-∞" replacing
					// any FmtValue text, and NumericValue 0.
					lResultFormattedValue = "-" + '∞';
				}
				else
				{
					this._ValueType |= MeasureValueType.mvtPositiveInfinity;
					lResultFormattedValue = "+" + '∞';
				}
				this._Value = 0;
			}

			if (this._ValueType == MeasureValueType.mvtNotSet)
			{
				this._ValueType = MeasureValueType.mvtNumber;
				this._NativeValue = this._Value;
			}
			else if ((this._ValueType & MeasureValueType.mvtDateTime) == MeasureValueType.mvtDateTime)
			{
				this._NativeValue = lDateTime;
				// Dates also get a numeric form as an OLE Automation date, for example midnight on
				// 1 January 1900 gives 2.
				this._Value = lDateTime.ToOADate();
			}
			else if ((this._ValueType & MeasureValueType.mvtString) == MeasureValueType.mvtString)
			{
				this._NativeValue = lResultRawValue;
				// Strings get their hash code as NumericValue, so equal strings give equal
				// numbers.
				this._Value = lResultRawValue.GetHashCode();
			}
			else
			{
				// Remaining cases, such as NaN, infinity or an error whose code parsed as a
				// number, end with NumericValue 0 and a null native value.
				this._Value = 0;
			}
			#endregion
			this._FormattedValue = lResultFormattedValue;
		}

		/// <summary>
		/// Reads the children of an Error element, copying ErrorCode text into aErrorCode and
		/// Description text into aErrorDescription and ignoring others; it stops when Read fails or
		/// the reader climbs back to the Error element's depth.
		/// </summary>
		private static void ParseError(XmlReader aReader, ref string aErrorDescription, ref string aErrorCode)
		{
			int lDepth = aReader.Depth;
			aReader.ReadStartElement("Error");
			while (true)
			{
				switch (aReader.Name)
				{
					case "ErrorCode":
						aErrorCode = aReader.ReadString();
						break;
					case "Description":
						aErrorDescription = aReader.ReadString();
						break;
				}

				if (!aReader.Read() || lDepth >= aReader.Depth)
					break;
			}
			aReader.ReadEndElement();
		}

		#endregion

		#region Clone (ICloneable Members)

		public object Clone()
		{
			MeasureValue lCloned = new MeasureValue();

			lCloned._FormattedValue = this._FormattedValue;
			lCloned._Value = this._Value;
			lCloned._NativeValue = this._NativeValue;
			lCloned._ValueType = this._ValueType;
			return lCloned;
		}

		#endregion

		#region Public Properties

		/// <summary>Форматированное значение</summary>
		public string FormattedValue
		{
			get { return this._FormattedValue; }
			set { this._FormattedValue = value; }
		}

		/// <summary>Числовое значение</summary>
		public double NumericValue
		{
			get { return this._Value; }
			set { this._Value = value; }
		}

		/// <summary>Возвращает необработанное значение</summary>
		public object Value
		{
			get { return this._NativeValue; }
			set { this._NativeValue = value; }
		}

		/// <summary>Возвращает тип значения</summary>
		public MeasureValueType ValueType
		{
			get { return this._ValueType; }
			set { this._ValueType = value; }
		}

		#endregion
	}
}
