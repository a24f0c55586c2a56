/*
 * Computes the begin, center and end values of a highlight gradient for one measure, and decides
 * which measure data type applies. MeasureDataTypeGet picks the type from the grid format settings
 * first, then from the OLAP measure format, then from its value type. The constructor uses that
 * type to turn the minimum and maximum into a scale, keeping dates as OLE Automation day numbers
 * so every bound is a decimal.
 */
using System;

namespace LorsaZo.Windows.Forms.Highlight
{
	/// <summary>
	/// Data for gradients
	/// </summary>
	public class GradientData
	{
		private decimal mDataBeginValue;
		public decimal DataBeginValue { get { return mDataBeginValue; } }
		private void SetDataBeginValue(decimal aDataBeginValue) { mDataBeginValue = aDataBeginValue; }
		private decimal mDataCenterValue;
		public decimal DataCenterValue { get { return mDataCenterValue; } }
		private void SetDataCenterValue(decimal aDataCenterValue) { mDataCenterValue = aDataCenterValue; }
		private decimal mDataEndValue;
		public decimal DataEndValue { get { return mDataEndValue; } }
		private void SetDataEndValue(decimal aDataEndValue) { mDataEndValue = aDataEndValue; }
		/// <summary>
		/// Set once in the constructor and decides how the three bounds below are filled.
		/// </summary>
		private OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType mMeasureType;
		public OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType MeasureType { get { return mMeasureType; } }
		private void SetMeasureType(OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType aMeasureType) { mMeasureType = aMeasureType; }
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aMeasureType">type of data</param>
		/// <param name="aMinValue">minimum value</param>
		/// <param name="aMaxValue">maximum value</param>
		public GradientData(OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType aMeasureType, decimal aMinValue, decimal aMaxValue)
		{
			SetMeasureType(aMeasureType);
			// Percentages ignore the given minimum and maximum and always span 0 to 1, centered at
			// 0.5.
			if (MeasureType == OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtNumberPercentage)
			{
				SetDataBeginValue(0);
				SetDataCenterValue(0.5m);
				SetDataEndValue(1);
			}
			else
			{
				// decimal.MinValue means no minimum is known, so the begin falls back to today's
				// OLE Automation date for date measures, or to 0 otherwise.
				if (aMinValue == decimal.MinValue)
				{
					if (MeasureType == OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtDateTime)
					{
						SetDataBeginValue((decimal)DateTime.Today.ToOADate());
					}
					else
					{
						SetDataBeginValue(0);
					}
				}
				else
				{
					SetDataBeginValue(aMinValue);
				}
				// decimal.MaxValue plays the same role for the end. If both sentinels arrive for a
				// date measure, begin and end are both today, so the scale has no width.
				if (aMaxValue == decimal.MaxValue)
				{
					if (MeasureType == OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtDateTime)
					{
						SetDataEndValue((decimal)DateTime.Today.ToOADate());
					}
					else
					{
						SetDataEndValue(0);
					}
				}
				else
				{
					SetDataEndValue(aMaxValue);
				}
				// The center is the plain midpoint of the already resolved bounds: minimum 10 and
				// maximum 30 give 20. With minimum 10 and no maximum for a number measure, the end
				// is 0 and the center is 5.
				SetDataCenterValue((DataBeginValue + DataEndValue) / 2);
			}
		}

		/// <summary>
		/// Determines the measure datatype by using several parameters
		/// </summary>
		/// <param name="aFormatSettings"></param>
		/// <param name="aOlapMeasureFormat"></param>
		/// <param name="aOlapMeasureValueType"></param>
		/// <returns></returns>
		public static OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType MeasureDataTypeGet(OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatSettings aFormatSettings, OlapFramework.Olap.Metadata.OlapMeasureFormat aOlapMeasureFormat, OlapFramework.Olap.Metadata.OlapMeasureValueType aOlapMeasureValueType)
		{
			// Explicit format settings win over OLAP metadata. A format type other than number,
			// date or text leaves this block without returning and falls through to the metadata
			// checks.
			if (aFormatSettings != null)
			{
				OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType formatType = aFormatSettings.FormatType;
				switch (formatType)
				{
					case OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType.ftNumber:
						if (aFormatSettings.NumberCategory == OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatNumberCategory.fcPercentage)
						{
							return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtNumberPercentage;
						}
						else
						{
							return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtNumberDefault;
						}
					case OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType.ftDate:
						return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtDateTime;
					// A text display format makes the data text.
					case OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType.ftText:
						return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtText;
				}
			}
			// A percent format maps to percentage, and short date or short time maps to date/time,
			// whatever the value type says.
			switch (aOlapMeasureFormat)
			{
				case OlapFramework.Olap.Metadata.OlapMeasureFormat.mfPercent:
					return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtNumberPercentage;
				case OlapFramework.Olap.Metadata.OlapMeasureFormat.mfShortDate:
				case OlapFramework.Olap.Metadata.OlapMeasureFormat.mfShortTime:
					return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtDateTime;
				default:
					// Only reached when the OLAP format settles nothing; any value type other than
					// date/time or text counts as a plain number.
					switch (aOlapMeasureValueType)
					{
						case OlapFramework.Olap.Metadata.OlapMeasureValueType.mvtDateTime:
							return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtDateTime;
						case OlapFramework.Olap.Metadata.OlapMeasureValueType.mvtText:
							return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtText;
						default:
							return OlapFormsFramework.Windows.Forms.Grid.HighlightRules.MeasureDataType.mdtNumberDefault;
					}
			}
		}
	}
}
