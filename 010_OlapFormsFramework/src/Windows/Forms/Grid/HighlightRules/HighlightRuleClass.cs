/*
 * Describes one highlight rule for grid cells: a value condition with its range, the measures it
 * targets, how empty values are treated, an optional display precision, and either a highlight
 * style or a gradient. The XML constructor reads attributes with fallbacks, and Save writes them
 * back, leaving out several values when they equal those fallbacks, so reading the node back gives
 * the same values for them. Both the XML and copy constructors chain to the parameterless one,
 * which creates default highlight and gradient kinds. Whichever kind is not read from XML keeps
 * that default.
 */
using System;
using System.Xml;

using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.HighlightRules
{
	#region HighlightRuleClass Class

	[Serializable()]
	[DBTable( "", "")]
	public class HighlightRuleClass : HighlightRulesBOBase
	{
		#region XML

		/// <summary>
		/// These names are the stored XML format; renaming one makes older saved nodes fall back to
		/// the constructor's default for that value.
		/// </summary>
		private const string XML_ATTIBUTE_CONDITION = "Condition";
		private const string XML_ATTIBUTE_GRADIENT_TARGET = "GradientTarget";
		private const string XML_ATTIBUTE_IS_HIGHLIGHT = "IsHighlight";
		private const string XML_ATTIBUTE_MEASURE_ID = "MeasureID";
		private const string XML_ATTIBUTE_NAME = "Name";
		private const string XML_ATTIBUTE_NULL_TYPE = "NullType";
		private const string XML_ATTIBUTE_NULL_VALUE = "NullValue";
		private const string XML_ATTIBUTE_PRECISION = "Precision";
		private const string XML_ATTIBUTE_USE_PRECISION = "UsePrecision";
		private const string XML_ATTIBUTE_VALUE_FROM = "ValueFrom";
		private const string XML_ATTIBUTE_VALUE_TO = "ValueTo";
		private const string XML_GRADIENT = "Gradient";
		private const string XML_HIGHLIGHT = "Highlight";
		private const string XML_MEASURES = "Measures";
		private const string XML_MEASURE = "Measure";

		#endregion

		// ------

		#region Ресурсные строки

		private const int PRECISION_DEFAULT = 2;
		/// <summary>
		/// The reader's defaults, the writer's skip tests and the DefaultValue attributes all use
		/// these two values, so they must change together.
		/// </summary>
		private const bool USE_PRECISION_DEFAULT = false;

		#endregion

		// ------

		#region Константы

		#endregion

		// ------

		#region Переменные

		private HighlightCondition _Condition;
		private GradientKindClass _GradientKind;
		private HighlightGradientTarget _GradientTarget; 
		private HighlightKindClass _HighlightKind;
		private bool _IsHighlight;
		private string _MeasureID;
        private System.Collections.Generic.List<string> _Measures;
		private string _Name;
		private HighlightNullType _NullType;
		private decimal _NullValue;
		private int _Precision;
		private bool _UsePrecision;
		private decimal _ValueFrom;
		private decimal _ValueTo;

		#endregion

		#region Конструктор

		public HighlightRuleClass( XmlNode aNode) : this() 
		{
			Name = XmlUtils.AttributeStringGet( aNode, XML_ATTIBUTE_NAME, string.Empty);
			Condition = (HighlightCondition) XmlUtils.AttributeEnumGet( aNode, XML_ATTIBUTE_CONDITION, typeof( HighlightCondition), HighlightCondition.hcEqual);
			NullType = (HighlightNullType) XmlUtils.AttributeEnumGet( aNode, XML_ATTIBUTE_NULL_TYPE, typeof( HighlightNullType), HighlightNullType.hntIgnore);
			NullValue = XmlUtils.AttributeDecimalGet( aNode, XML_ATTIBUTE_NULL_VALUE, 0);

			//Для совместимости с существующими сценариями подсветки, точность по умолчанию будет равна 2, а отображение точности выключено. 
			//То есть, старые сценарии будут работать точно так же как прежде
			_Precision = XmlUtils.AttributeIntGet( aNode, XML_ATTIBUTE_PRECISION, PRECISION_DEFAULT);
			_UsePrecision = XmlUtils.AttributeBoolGet( aNode, XML_ATTIBUTE_USE_PRECISION, USE_PRECISION_DEFAULT);

			// IsHighlight falls back to true, so a node without this attribute is read as a
			// highlight rule and its Highlight child is used.
			_IsHighlight = XmlUtils.AttributeBoolGet( aNode, XML_ATTIBUTE_IS_HIGHLIGHT, true);
			_MeasureID = XmlUtils.AttributeStringGet( aNode, XML_ATTIBUTE_MEASURE_ID, string.Empty);
			_ValueFrom = XmlUtils.AttributeDecimalGet( aNode, XML_ATTIBUTE_VALUE_FROM, 0);
			_ValueTo = XmlUtils.AttributeDecimalGet( aNode, XML_ATTIBUTE_VALUE_TO, 0);

			_GradientTarget = (HighlightGradientTarget) XmlUtils.AttributeEnumGet( aNode, XML_ATTIBUTE_GRADIENT_TARGET, typeof( HighlightGradientTarget), HighlightGradientTarget.hgtForeColor);

			XmlNode measures = XmlUtils.ChildNodeFind( aNode, XML_MEASURES);

            // The list is created here in every case, so a rule read from XML never has a null
            // Measures, even when the Measures child is missing or empty.
            _Measures = new System.Collections.Generic.List<string>();

			if( measures != null && measures.HasChildNodes)
			{
				foreach( XmlNode measure in measures)
				{
					// Each child node of Measures adds one entry, and a child without a MeasureID
					// attribute adds an empty string.
					_Measures.Add( XmlUtils.AttributeStringGet( measure, XML_ATTIBUTE_MEASURE_ID, string.Empty));
				}
			}

			// Only the child element that matches IsHighlight is read; if that element is missing,
			// the kind made by the parameterless constructor stays.
			if( IsHighlight)
			{
				XmlNode highlightKind = XmlUtils.ChildNodeFind( aNode, XML_HIGHLIGHT);

				if( highlightKind != null)
				{
					HighlightKind = new HighlightKindClass( highlightKind);
				}
			}
			else
			{
				XmlNode gradientKind = XmlUtils.ChildNodeFind( aNode, XML_GRADIENT);

				if( gradientKind != null)
				{
					GradientKind = new GradientKindClass( gradientKind);
				}
			}
		}

		/// <summary>
		/// Passes -1 as the ID to the base and creates both kinds, so GradientKind and
		/// HighlightKind are not null after any constructor unless they are later set to null.
		/// </summary>
		public HighlightRuleClass() : base( -1)
		{
			_GradientKind = new GradientKindClass();
			_HighlightKind = new HighlightKindClass();
		}

		/// <summary>
		/// The two kinds are copied through their own constructors. Measures is a new list with
		/// aRule's entries, so a change to one rule's list leaves the other as it is.
		/// </summary>
		public HighlightRuleClass( HighlightRuleClass aRule) : this()
		{
			_Condition = aRule.Condition;
			_GradientKind = new GradientKindClass( aRule.GradientKind);
			_GradientTarget = aRule.GradientTarget;
			_HighlightKind = new HighlightKindClass( aRule.HighlightKind);
			_IsHighlight = aRule.IsHighlight;
			// A null list stays null here, which is why Save checks _Measures for null before
			// looping.
			_Measures = aRule.Measures == null ? null : new System.Collections.Generic.List<string>( aRule.Measures);
			_MeasureID = aRule.MeasureID == null ? null : string.Copy( aRule.MeasureID);
			_Name = aRule.Name == null ? null : string.Copy( aRule.Name);
			_NullType = aRule.NullType;
			_NullValue = aRule.NullValue;
			_Precision = aRule.Precision;
			_UsePrecision = aRule.UsePrecision;
			_ValueFrom = aRule.ValueFrom;
			_ValueTo = aRule.ValueTo;
		}

		#endregion

		#region Методы

		#region Сохранить в XML атрибуты объекта

		/// <summary>
		/// Writes onto the given node and returns that same node. Name, Condition, IsHighlight,
		/// MeasureID and the value range are written every time, whatever their values.
		/// </summary>
		public XmlNode Save( XmlNode aNode)
		{
			XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_NAME, Name);

			XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_CONDITION, Condition);
			XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_IS_HIGHLIGHT, IsHighlight);
			XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_MEASURE_ID, MeasureID);
			XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_VALUE_FROM, ValueFrom);
			XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_VALUE_TO, ValueTo);

			//Для совместимости с существующими сценариями подсветки, точность по умолчанию будет равна 2, а отображение точности выключено. 
			//То есть, старые сценарии будут работать точно так же как прежде
			if (UsePrecision)
			{
				XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_USE_PRECISION, UsePrecision);

				// Precision is stored only when UsePrecision is true and Precision differs from 2.
				// Example: Precision 4 with UsePrecision false writes neither attribute, so
				// reading the node back gives Precision 2 and UsePrecision false.
				if (Precision != PRECISION_DEFAULT)
				{
					XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_PRECISION, Precision);
				}
			}

			if( NullType != HighlightNullType.hntIgnore)
			{
				XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_NULL_TYPE, NullType);

				// NullValue is written only for hntValue with a non-zero value. A missing
				// attribute reads back as 0, so hntValue with 0 still reads back the same.
				if( NullType == HighlightNullType.hntValue && NullValue != 0)
				{
					XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_NULL_VALUE, NullValue);
				}
			}

			if( GradientTarget != HighlightGradientTarget.hgtForeColor)
			{
				XmlUtils.AttributeValueSet( aNode, XML_ATTIBUTE_GRADIENT_TARGET, GradientTarget);
			}

			// The Measures element is added even when the list is empty or null, and it reads back
			// as an empty list.
			XmlNode measures = XmlUtils.ChildNodeAdd( aNode, XML_MEASURES);

            if( _Measures != null)
            foreach( string measureID in _Measures)
			{
				XmlNode measure = XmlUtils.ChildNodeAdd( measures, XML_MEASURE);
				XmlUtils.AttributeValueSet( measure, XML_ATTIBUTE_MEASURE_ID, measureID);
			}

			// Only the active kind is saved, matching the branch in the XML constructor, so the
			// other kind's settings are not stored.
			if( IsHighlight)
			{
				HighlightKind.Save( XmlUtils.ChildNodeAdd( aNode, XML_HIGHLIGHT));
			}
			else
			{
				GradientKind.Save( XmlUtils.ChildNodeAdd( aNode, XML_GRADIENT));
			}

			return aNode;
		}

		#endregion

		#endregion

		// ------

		#region Свойства

		public HighlightCondition Condition{ get{ return _Condition;} set{ _Condition = value;}}

		/// <summary>
		/// Matches both the fallback used when the GradientTarget attribute is absent and the value
		/// that Save skips.
		/// </summary>
		[System.ComponentModel.DefaultValue( HighlightGradientTarget.hgtForeColor)]
		public HighlightGradientTarget GradientTarget	{ get{ return _GradientTarget;}	set{ _GradientTarget = value;}}

		public GradientKindClass GradientKind
		{
			get{ return _GradientKind;}
			set{ _GradientKind = value;}
		}

		public HighlightKindClass HighlightKind
		{
			get{ return _HighlightKind;}
			set{ _HighlightKind = value;}
		}

		[System.ComponentModel.DefaultValue( true)]
		public bool IsHighlight{ get{ return _IsHighlight;}set{ _IsHighlight = value;}}

		public System.Collections.Generic.List<string> Measures{ get{ return _Measures;}set{ _Measures = value;}}

		public string MeasureID{ get{ return _MeasureID;}set{ _MeasureID = value;}}

		[FrameworkBase.Business.Attributes.MaxLength( 30)]
		public string Name{ get{ return _Name;}set{ _Name = value;}}

		public HighlightNullType NullType{ get{ return _NullType;} set{ _NullType = value;}}

		public decimal NullValue{ get{ return _NullValue;} set{ _NullValue = value;}}

		[System.ComponentModel.DefaultValue( PRECISION_DEFAULT)]
		public int Precision{ get{ return _Precision;} set{ _Precision = value;}}

		[System.ComponentModel.DefaultValue( USE_PRECISION_DEFAULT)]
		public bool UsePrecision{ get{ return _UsePrecision;} set{ _UsePrecision = value;}}

		public decimal ValueFrom{ get{ return _ValueFrom;} set{ _ValueFrom = value;}}

		public decimal ValueTo{ get{ return _ValueTo;} set{ _ValueTo = value;}}

		#endregion
	}

	#endregion
}
