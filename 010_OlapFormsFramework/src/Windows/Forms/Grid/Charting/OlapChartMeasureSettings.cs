/*
 * Holds per-measure chart overrides (chart type, pane, label visibility and Y axis index) and
 * round-trips them through attributes of an XML node. Load resets to defaults before reading, and
 * each attribute's fallback matches what Clear sets. Save writes only values that differ from
 * those defaults, so a default setting leaves no attribute behind.
 */
namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
	using System;
	using System.Xml;

	using OlapFormsFramework;
	using FrameworkBase.Utils;

	[Serializable]
	public class OlapChartMeasureSettings
	{
		/// <summary>
		/// Attribute names shared by Load and Save; renaming one stops Load from reading XML
		/// written under the old name.
		/// </summary>
		private const string XML_ATTRIBUTE_CHART_TYPE = "OverrideType";
		private const string XML_ATTRIBUTE_PANE = "Pane";
		private const string XML_ATTRIBUTE_SHOW_LABELS = "ShowLabels";
		private const string XML_ATTRIBUTE_Y_AXIS = "YAxis";

		public const int DEFAULT_AXIS = 0;

		private OlapChartType _Type;
		private OlapChartPane _Pane;
		private OlapChartShowLabels _ShowLabels;
		private int _Axis;

		public OlapChartMeasureSettings()
		{
			Clear();
		}

		/// <summary>
		/// Copies all four fields; a null aSettings throws a NullReferenceException.
		/// </summary>
		public OlapChartMeasureSettings(OlapChartMeasureSettings aSettings)
		{
			this._Type = aSettings._Type;
			this._Pane = aSettings._Pane;
			this._ShowLabels = aSettings._ShowLabels;
			this._Axis = aSettings._Axis;
		}

		private void Clear()
		{
			this._Type = OlapChartType.octNone;
			this._Pane =OlapChartPane.ocpPane0;
			this._ShowLabels = OlapChartShowLabels.ocslDefault;
			this._Axis = DEFAULT_AXIS;
		}

		public void Load(XmlNode aNode)
		{
			// Clearing first means a null node leaves defaults rather than leftover values from an
			// earlier load.
			this.Clear();
			if(aNode != null)
			{
				this._Type = (OlapChartType)FrameworkBase.Utils.XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_CHART_TYPE, typeof(OlapChartType), OlapChartType.octNone);
				this._Pane = (OlapChartPane)FrameworkBase.Utils.XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_PANE, typeof(OlapChartPane), OlapChartPane.ocpPane0);
				this._ShowLabels = (OlapChartShowLabels)FrameworkBase.Utils.XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_SHOW_LABELS, typeof(OlapChartShowLabels), OlapChartShowLabels.ocslDefault);
				this._Axis = FrameworkBase.Utils.XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_Y_AXIS, DEFAULT_AXIS);
			}
		}

		public void Save(XmlNode aNode)
		{
			if(aNode != null)
			{
				// Skipping defaults is lossless because Load falls back to the same values: an
				// Axis of 0 writes no YAxis attribute, while an Axis of 2 writes one.
				if(this._Type != OlapChartType.octNone)
				{
					FrameworkBase.Utils.XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_CHART_TYPE, this._Type);
				}
				if(this._Pane != OlapChartPane.ocpPane0)
				{
					FrameworkBase.Utils.XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_PANE, this._Pane);
				}
				if(this._ShowLabels != OlapChartShowLabels.ocslDefault)
				{
					FrameworkBase.Utils.XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_SHOW_LABELS, this._ShowLabels);
				}
				if(this._Axis != DEFAULT_AXIS)
				{
					FrameworkBase.Utils.XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_Y_AXIS, this._Axis);
				}
			}
		}

		public OlapChartType Type
		{
			get {return _Type;}
			set {_Type = value;}
		}

		public OlapChartPane Pane
		{
			get {return _Pane;}
			set {_Pane = value;}
		}

		public OlapChartShowLabels ShowLabels
		{
			get {return _ShowLabels;}
			set {_ShowLabels = value;}
		}

		public int Axis
		{
			get {return _Axis;}
			set {_Axis = value;}
		}

	}
}
