/*
 * Holds one filter condition for an OLAP query and moves it between member fields and an XML
 * Condition element. Load reads attributes according to the condition type (measure value,
 * property or MDX) and copies the Hierarchies child into a private document. Save writes the same
 * attributes back, leaving out any value equal to the default Load assumes, so a later Load reads
 * the omitted ones back as those defaults. Parameters are stored in invariant-culture form, and
 * the InCurrentCulture properties convert them to and from the user's culture. ToString combines
 * localized resource formats, captions and converted parameters into a readable description.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business;
using FrameworkBase.Utils;

namespace OlapFramework.Business.Filter
{
    /// <summary>
    /// Class to manipulate business object FilterConditionClass.
    /// </summary>
    [Serializable, DBTable("", "")]
    public class FilterConditionClass : DataPortableBusinessObject
    {
        /// <summary>
        /// Used only for property conditions; Load falls back to fcText when the attribute is
        /// missing, and Save omits it when it equals fcText.
        /// </summary>
        private FilterComparison _Comparison;
        /// <summary>
        /// Picks the resource format ToString uses and decides whether Parameter2 is read and
        /// written; Load falls back to fcTopCount, which Save then leaves out.
        /// </summary>
        private FilterCondition _Condition;
        /// <summary>
        /// A new object starts as fctMDX, but Load treats a missing ConditionType attribute as
        /// fctMeasureValue, so this initializer only matters for objects that are never loaded.
        /// </summary>
        private FilterConditionType _ConditionType = FilterConditionType.fctMDX;
        /// <summary>
        /// Private document whose root is a copy of the Hierarchies element; ContextIsOverridden
        /// tests whether that root has children, and Save imports it back.
        /// </summary>
        private XmlDocument _HierarchiesData = null;
        /// <summary>
        /// Read only for measure-value conditions; Load forces it to false for property conditions,
        /// and Save writes it only when true.
        /// </summary>
        private bool _IsGenerate = false;
        /// <summary>
        /// Follows the same rules as _IsGenerate: written only when true and reset to false when a
        /// property condition is loaded.
        /// </summary>
        private bool _IsNonEmpty = false;
        /// <summary>
        /// Optional; when null or empty, Save writes neither Level nor LevelCaption and ToString
        /// adds no level text.
        /// </summary>
        private string _Level = null;
        /// <summary>
        /// Load falls back to the level name when the caption attribute is missing.
        /// </summary>
        private string _LevelCaption = null;
        private string _Measure = null;
        private string _MeasureCaption = null;
        private string _Name = null;
        /// <summary>
        /// Numbers and dates are kept here in invariant-culture form; Parameter1InCurrentCulture
        /// gives the form the user sees and accepts input in that form.
        /// </summary>
        private string _Parameter1 = null;
        /// <summary>
        /// Read, written and shown only when ConditionHasTwoParameters is true for the condition,
        /// that is, for fcBetween.
        /// </summary>
        private string _Parameter2 = null;
        private string _Property = null;
        private string _PropertyCaption = null;
        /// <summary>
        /// Filled from CompatibleLevel child elements when a property condition is loaded; Save
        /// enumerates it for property conditions, so it must be non-null there.
        /// </summary>
        private List<string> _PropertyCompatibleLevels = null;

        /// <summary>
        /// Resource string names come first, then XML attribute and element names; Load and Save
        /// must use the same names for a saved condition to load back.
        /// </summary>
        private const string
            Common_Description_IsGenerate = "Common_Description_IsGenerate",
            FilterConditionClass_ContextIsOverriddenText = "FilterConditionClass_ContextIsOverriddenText",
            FilterConditionClass_FilterLevelText = "FilterConditionClass_FilterLevelText",
            FilterConditionClass_PropertyPrefix = "FilterConditionClass_PropertyPrefix",
            XML_ATTRIBUTE_COMPARISON = "Comparison",
            XML_ATTRIBUTE_CONDITION = "Condition",
            XML_ATTRIBUTE_CONDITION_TYPE = "ConditionType",
            XML_ATTRIBUTE_IS_GENERATE = "IsGenerate",
            XML_ATTRIBUTE_IS_NON_EMPTY = "IsNonEmpty",
            XML_ATTRIBUTE_LEVEL = "Level",
            XML_ATTRIBUTE_LEVEL_CAPTION = "LevelCaption",
            XML_ATTRIBUTE_MEASURE = "Measure",
            XML_ATTRIBUTE_MEASURE_CAPTION = "MeasureCaption",
            XML_ATTRIBUTE_NAME = "Name",
            XML_ATTRIBUTE_PARAMETER1 = "Parameter1",
            XML_ATTRIBUTE_PARAMETER2 = "Parameter2",
            XML_ATTRIBUTE_PROPERTY = "Property",
            XML_ATTRIBUTE_PROPERTY_CAPTION = "PropertyCaption",
            XML_CONDITION = "Condition",
            XML_HIERARCHIES = "Hierarchies",
            XML_COMPATIBLE_LEVEL = "CompatibleLevel";

        #region FilterConditionClass Constructors

        /// <summary>
        /// Constructor for business object FilterConditionClass by default.
        /// </summary>
        public FilterConditionClass()
            : base(-1) { }

        /// <summary>
        /// Constructor for business object FilterConditionClass.
        /// </summary>
        public FilterConditionClass(int aID)
            : this() { }
        #endregion

        /// <summary>
        /// Only fcBetween takes a second parameter; Load, Save and ToString all check here before
        /// touching Parameter2, so adding another two-parameter condition means changing this test.
        /// </summary>
        public static bool ConditionHasTwoParameters(FilterCondition aCondition)
        {
            return aCondition == FilterCondition.fcBetween;
        }

        /// <summary>
        /// True only when the hierarchies root exists and has child nodes; an empty Hierarchies
        /// element, which Save writes when no data is held, counts as not overridden.
        /// </summary>
        public bool ContextIsOverridden()
        {
            return _HierarchiesData != null && _HierarchiesData.FirstChild != null &&
                _HierarchiesData.FirstChild.HasChildNodes;
        }

        /// <summary>
        /// Overwrites this object's fields from aNode; fields not read for the loaded condition
        /// type keep whatever values they had before.
        /// </summary>
        public void Load(XmlNode aNode)
        {
            // Load condition
            _Name = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_NAME, string.Empty);

            // A missing Level stays null rather than empty; Save and ToString treat null and empty
            // alike.
            _Level = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_LEVEL, (string)null);
            // The fallback is the level name read on the line above, so these two reads must stay
            // in this order.
            _LevelCaption = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_LEVEL_CAPTION, _Level);

            // Load properties according to the condition type
            _ConditionType = (FilterConditionType)XmlUtils.AttributeEnumGet(aNode,
                XML_ATTRIBUTE_CONDITION_TYPE, typeof(FilterConditionType), FilterConditionType.fctMeasureValue);

            // The attributes present depend on the condition type; each branch here must match the
            // branch of the same type in Save.
            switch (_ConditionType)
            {
                case FilterConditionType.fctMeasureValue:
                    _Measure = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_MEASURE, string.Empty);
                    _MeasureCaption = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_MEASURE_CAPTION, _Measure);
                    // The fcTopCount default mirrors Save, which omits the Condition attribute for
                    // that value.
                    _Condition = (FilterCondition)XmlUtils.AttributeEnumGet(aNode,
                        XML_ATTRIBUTE_CONDITION, typeof(FilterCondition), FilterCondition.fcTopCount);
                    _Parameter1 = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_PARAMETER1, string.Empty);
                    // When the condition is not fcBetween, _Parameter2 is not read and keeps its
                    // earlier value.
                    if (ConditionHasTwoParameters(_Condition))
                        _Parameter2 = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_PARAMETER2, string.Empty);
                    _IsGenerate = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_GENERATE, false);
                    _IsNonEmpty = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_NON_EMPTY, false);
                    break;
                // Property conditions add a comparison kind and a list of compatible levels to the
                // measure-style condition and parameters.
                case FilterConditionType.fctProperty:
                    _Property = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_PROPERTY, string.Empty);
                    _PropertyCaption = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_PROPERTY_CAPTION, _Property);
                    _Comparison = (FilterComparison)XmlUtils.AttributeEnumGet(aNode,
                        XML_ATTRIBUTE_COMPARISON, typeof(FilterComparison), FilterComparison.fcText);
                    _Condition = (FilterCondition)XmlUtils.AttributeEnumGet(aNode,
                        XML_ATTRIBUTE_CONDITION, typeof(FilterCondition), FilterCondition.fcTopCount);
                    _Parameter1 = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_PARAMETER1, string.Empty);
                    if (ConditionHasTwoParameters(_Condition))
                        _Parameter2 = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_PARAMETER2, string.Empty);
                    // A fresh list replaces any earlier one, so loading twice does not pile up
                    // levels.
                    _PropertyCompatibleLevels = new List<string>();
                    foreach (XmlNode lChildNode in aNode.ChildNodes)
                    {
                        // Every child element named CompatibleLevel adds its inner text; other
                        // children, including Hierarchies, are skipped.
                        if (lChildNode.Name == XML_COMPATIBLE_LEVEL)
                            _PropertyCompatibleLevels.Add(lChildNode.InnerText);
                    }
                    // The generate and non-empty flags belong only to measure conditions, so they
                    // are cleared here and Save never writes them for property conditions.
                    _IsGenerate = false;
                    _IsNonEmpty = false;
                    break;
                // MDX conditions carry only the name, level and hierarchies read outside this
                // switch.
                case FilterConditionType.fctMDX:
                    break;
            }
            //
            // Load hierarchies data
            //

            _HierarchiesData = new XmlDocument();
            // ImportNode gives the new document its own copy of the Hierarchies element, so later
            // edits to aNode's document do not reach _HierarchiesData, and edits here do not reach
            // aNode.
            _HierarchiesData.AppendChild(_HierarchiesData.ImportNode(XmlUtils.ChildElementFind(aNode,
                XML_HIERARCHIES).CloneNode(true), true));
        }

        /// <summary>
        /// Creates a Condition element under aParentNode and returns it, writing attributes in the
        /// form Load expects.
        /// </summary>
        public XmlNode Save(XmlNode aParentNode)
        {
            //
            // Save condition
            //

            XmlNode lResult = XmlUtils.ChildNodeCreate(aParentNode, XML_CONDITION);
            //
            // Save name
            //

            XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_NAME, _Name);

            //
            // Save level
            //

            if (!string.IsNullOrEmpty(_Level))
            {
                // Caption is written only together with the level, so a condition without a level
                // saves neither.
                XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_LEVEL, _Level);
                XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_LEVEL_CAPTION, _LevelCaption);
            }

            //
            // Save condition values
            //

            if (_ConditionType != FilterConditionType.fctMeasureValue)
                XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_CONDITION_TYPE, _ConditionType);

            // ConditionType was written only when it is not fctMeasureValue, because Load assumes
            // that type when the attribute is missing; the branches below mirror those in Load.
            switch (_ConditionType)
            {
                case FilterConditionType.fctMeasureValue:
                    XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_MEASURE, _Measure);
                    XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_MEASURE_CAPTION, _MeasureCaption);
                    // fcTopCount is Load's default, so it is left out.
                    if (_Condition != FilterCondition.fcTopCount)
                        XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_CONDITION, _Condition);
                    XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_PARAMETER1, _Parameter1);
                    if (ConditionHasTwoParameters(_Condition))
                        XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_PARAMETER2, _Parameter2);
                    // Both flags are written only when true; Load reads a missing flag as false.
                    if (_IsGenerate)
                        XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_IS_GENERATE, true);
                    if (_IsNonEmpty)
                        XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_IS_NON_EMPTY, true);
                    break;
                case FilterConditionType.fctProperty:
                    XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_PROPERTY, _Property);
                    XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_PROPERTY_CAPTION, _PropertyCaption);
                    // fcText comparison and fcTopCount condition match Load's defaults and are not
                    // written.
                    if (_Comparison != FilterComparison.fcText)
                        XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_COMPARISON, _Comparison);
                    if (_Condition != FilterCondition.fcTopCount)
                        XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_CONDITION, _Condition);
                    XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_PARAMETER1, _Parameter1);
                    if (ConditionHasTwoParameters(_Condition))
                        XmlUtils.AttributeValueSet(lResult, XML_ATTRIBUTE_PARAMETER2, _Parameter2);
                    // Each compatible level becomes its own CompatibleLevel child holding the
                    // level as inner text, which is the form Load collects.
                    foreach (string lChild in _PropertyCompatibleLevels)
                    {
                        XmlNode lChildNode = XmlUtils.ChildNodeCreate(lResult, XML_COMPATIBLE_LEVEL);
                        lChildNode.InnerText = lChild;
                        lResult.AppendChild(lChildNode);
                    }
                    break;
                case FilterConditionType.fctMDX:
                    break;
            }

            //
            // Save hierarchies data
            //

            if (_HierarchiesData != null && _HierarchiesData.FirstChild != null)
                lResult.AppendChild(
                    lResult.OwnerDocument.ImportNode(_HierarchiesData.FirstChild, true));
            else
                lResult.AppendChild(XmlUtils.ChildNodeCreate(lResult, XML_HIERARCHIES));
            // Before returning, the stored hierarchies root is imported into lResult's owner
            // document, because a node from another XmlDocument cannot be appended directly; with
            // no stored data an empty Hierarchies node is written, so Load can find one on reload.
            return lResult;
        }

        /// <summary>
        /// Builds a localized description: optional level text, then a sentence whose format string
        /// is the resource for _Condition, filled with captions and parameters.
        /// </summary>
        public override string ToString()
        {
            StringBuilder lSB = new StringBuilder();

            // Level caption
            if (!string.IsNullOrEmpty(_Level))
            {
                // The level resource format takes the level caption as its only argument; the
                // space that follows separates it from the condition text.
                lSB.Append(
                    string.Format(
                        ResourceUtils.StringGet(
                            FilterConditionClass_FilterLevelText,
                            ResourceAssembly),
                        _LevelCaption));
                lSB.Append(" ");
            }

            switch (_ConditionType)
            {
                // Format arguments are the measure caption, Parameter1 and, for fcBetween,
                // Parameter2, all in current-culture form; the getters parse the stored values, so
                // these must hold invariant-culture numbers.
                case FilterConditionType.fctMeasureValue:
                    // Condition string
                    if (ConditionHasTwoParameters(_Condition))
                        lSB.Append(
                            string.Format(
                                ResourceUtils.StringGet(_Condition),
                                _MeasureCaption,
                                Parameter1InCurrentCulture, Parameter2InCurrentCulture));
                    else
                        lSB.Append(
                            string.Format(
                                ResourceUtils.StringGet(_Condition),
                                _MeasureCaption, Parameter1InCurrentCulture));
 
                    // Appends one parenthesised note: both texts joined by a comma when the
                    // context is overridden and generate is on, otherwise whichever one applies,
                    // or nothing when neither does.
                    bool lContextIsOverridden = ContextIsOverridden();
                    if (lContextIsOverridden && _IsGenerate)
                    {
                        lSB.Append(" (");
                        lSB.Append(
                            ResourceUtils.StringGet(
                                FilterConditionClass_ContextIsOverriddenText,
                                ResourceAssembly));
                        lSB.Append(", ");
                        lSB.Append(
                            ResourceUtils.StringGet(
                                Common_Description_IsGenerate,
                                ResourceAssembly));
                        lSB.Append(")");
                    }
                    else if (lContextIsOverridden)
                    {
                        lSB.Append(" (");
                        lSB.Append(
                            ResourceUtils.StringGet(
                                FilterConditionClass_ContextIsOverriddenText,
                                ResourceAssembly));
                        lSB.Append(")");
                    }
                    else if (_IsGenerate)
                    {
                        lSB.Append(" (");
                        lSB.Append(
                            ResourceUtils.StringGet(
                                Common_Description_IsGenerate,
                                ResourceAssembly));
                        lSB.Append(")");
                    }

                    break;
                case FilterConditionType.fctProperty:
                    // Property text is the property prefix resource followed by the caption; with
                    // an fcText comparison the parameters are wrapped in double quotes, while
                    // number and date comparisons show them unquoted in current-culture form.
                    if (ConditionHasTwoParameters(_Condition))
                        lSB.Append(
                            string.Format(
                                ResourceUtils.StringGet(_Condition),
                                ResourceUtils.StringGet(FilterConditionClass_PropertyPrefix, ResourceAssembly) +
                                    _PropertyCaption,
                                _Comparison != FilterComparison.fcText ?
                                    Parameter1InCurrentCulture : "\"" + Parameter1InCurrentCulture + "\"",
                                _Comparison != FilterComparison.fcText ?
                                    Parameter2InCurrentCulture : "\"" + Parameter2InCurrentCulture + "\"" ));
                    else
                        lSB.Append(
                            string.Format(
                                ResourceUtils.StringGet(_Condition),
                                ResourceUtils.StringGet(FilterConditionClass_PropertyPrefix, ResourceAssembly) +
                                    _PropertyCaption,
                                _Comparison != FilterComparison.fcText ?
                                    Parameter1InCurrentCulture : "\"" + Parameter1InCurrentCulture + "\""));
                    break;
                // MDX conditions add nothing here, so the result is only the level text, or an
                // empty string when no level is set.
                case FilterConditionType.fctMDX:
                    break;
            }

            return lSB.ToString();
        }

        #region Public Properties

        [System.ComponentModel.DefaultValue((int)FilterComparison.fcNone)]
        public FilterComparison Comparison
        {
            get { return _Comparison; }
            set { _Comparison = value; }
        }


        [System.ComponentModel.DefaultValue((int)FilterCondition.fcNone)]
        public FilterCondition Condition
        {
            get { return _Condition; }
            set { _Condition = value; }
        }


        [System.ComponentModel.DefaultValue((int)FilterConditionType.fctMeasureValue)]
        public FilterConditionType ConditionType
        {
            get { return _ConditionType; }
            set { _ConditionType = value; }
        }

        /// <summary>
        /// Setting this replaces the document that Save imports from and that ContextIsOverridden
        /// inspects.
        /// </summary>
        public XmlDocument HierarchiesData
        {
            get { return _HierarchiesData; }
            set { _HierarchiesData = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool IsGenerate
        {
            get { return _IsGenerate; }
            set { _IsGenerate = value; }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool IsNonEmpty
        {
            get { return _IsNonEmpty; }
            set { _IsNonEmpty = value; }
        }

        public string Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        public string LevelCaption
        {
            get { return _LevelCaption; }
            set { _LevelCaption = value; }
        }

        public string Measure
        {
            get { return _Measure; }
            set { _Measure = value; }
        }

        public string MeasureCaption
        {
            get { return _MeasureCaption; }
            set { _MeasureCaption = value; }
        }


        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Raw stored value with no culture conversion; Load and Save use this form.
        /// </summary>
        public string Parameter1
        {
            get { return _Parameter1; }
            set { _Parameter1 = value; }
        }

        /// <summary>
        /// Converts the stored invariant value into the current culture's form for display.
        /// </summary>
        public string Parameter1InCurrentCulture
        {
            get
            {
                // Measure values and numeric property comparisons are parsed as invariant doubles
                // and formatted with the current culture; stored "1234.5" shows as "1234,5" under
                // a culture that uses a decimal comma.
                if (_ConditionType == FilterConditionType.fctMeasureValue ||
                    (_ConditionType == FilterConditionType.fctProperty &&
                        _Comparison == FilterComparison.fcNumber))
                {
                    return double.Parse(
                        _Parameter1, CultureInfo.InvariantCulture.NumberFormat).ToString(
                            CultureInfo.CurrentCulture.NumberFormat);
                }
                else if (_ConditionType == FilterConditionType.fctProperty &&
                    _Comparison == FilterComparison.fcDate &&
                    (_Condition & FilterCondition.fcNumber) == FilterCondition.fcNumber)
                {
                    // Reached for date property comparisons whose condition includes all the
                    // fcNumber flag bits; the stored date is shown in the current culture's short
                    // date pattern.
                    return DateTime.Parse(_Parameter1,
                        CultureInfo.InvariantCulture.DateTimeFormat).ToString(
                            "d", CultureInfo.CurrentCulture);
                }
                else
                    return _Parameter1;
            }
            // Inverse of the getter: parses input in the current culture and stores the invariant
            // form, so "1234,5" typed under a comma-decimal culture is stored as "1234.5"; input
            // that does not parse throws from double.Parse or DateTime.Parse.
            set
            {
                // The branch depends on ConditionType, Comparison and Condition, so set those
                // before assigning this property.
                string lStr;
                if (_ConditionType == FilterConditionType.fctMeasureValue ||
                        (_ConditionType == FilterConditionType.fctProperty &&
                        _Comparison == FilterComparison.fcNumber))
                {
                    lStr = double.Parse(
                        value, CultureInfo.CurrentCulture.NumberFormat).ToString(
                            CultureInfo.InvariantCulture.NumberFormat);
                }
                else if (
                    _ConditionType == FilterConditionType.fctProperty &&
                        _Comparison == FilterComparison.fcDate &&
                        (_Condition & FilterCondition.fcNumber) == FilterCondition.fcNumber)
                {
                    // The invariant "d" format stores dates as MM/dd/yyyy, which the getter parses
                    // back with the invariant culture.
                    lStr = DateTime.Parse(
                        value, CultureInfo.CurrentCulture.DateTimeFormat).ToString(
                            "d", CultureInfo.InvariantCulture);
                }
                else
                    lStr = value;

                _Parameter1 = lStr;
            }
        }

        /// <summary>
        /// Raw second parameter, used only for fcBetween conditions.
        /// </summary>
        public string Parameter2
        {
            get { return _Parameter2; }
            set { _Parameter2 = value; }
        }

        /// <summary>
        /// Applies the same conversion rules as Parameter1InCurrentCulture to the second parameter.
        /// </summary>
        public string Parameter2InCurrentCulture
        {
            get
            {
                if (_ConditionType == FilterConditionType.fctMeasureValue ||
                    (_ConditionType == FilterConditionType.fctProperty &&
                        _Comparison == FilterComparison.fcNumber))
                {
                    return double.Parse(
                        _Parameter2, CultureInfo.InvariantCulture.NumberFormat).ToString(
                            CultureInfo.CurrentCulture.NumberFormat);
                }
                else if (_ConditionType == FilterConditionType.fctProperty &&
                    _Comparison == FilterComparison.fcDate &&
                    (_Condition & FilterCondition.fcNumber) == FilterCondition.fcNumber)
                {
                    return DateTime.Parse(_Parameter2,
                        CultureInfo.InvariantCulture.DateTimeFormat).ToString(
                            "d", CultureInfo.CurrentCulture);
                }
                else
                    return _Parameter2;
            }
            // ConditionType, Comparison and Condition choose how value is parsed here, so set them
            // first.
            set
            {
                string lStr;
                if (_ConditionType == FilterConditionType.fctMeasureValue ||
                        (_ConditionType == FilterConditionType.fctProperty &&
                        _Comparison == FilterComparison.fcNumber))
                {
                    lStr = double.Parse(
                        value, CultureInfo.CurrentCulture.NumberFormat).ToString(
                            CultureInfo.InvariantCulture.NumberFormat);
                }
                else if (
                    _ConditionType == FilterConditionType.fctProperty &&
                        _Comparison == FilterComparison.fcDate &&
                        (_Condition & FilterCondition.fcNumber) == FilterCondition.fcNumber)
                {
                    lStr = DateTime.Parse(
                        value, CultureInfo.CurrentCulture.DateTimeFormat).ToString(
                            "d", CultureInfo.InvariantCulture);
                }
                else
                    lStr = value;

                _Parameter2 = lStr;
            }
        }


        public string Property
        {
            get { return _Property; }
            set { _Property = value; }
        }

        public string PropertyCaption
        {
            get { return _PropertyCaption; }
            set { _PropertyCaption = value; }
        }

        /// <summary>
        /// Load replaces this list for property conditions; Save enumerates it for property
        /// conditions, so it must be non-null before saving one.
        /// </summary>
        public List<string> PropertyCompatibleLevels
        {
            get { return _PropertyCompatibleLevels; }
            set { _PropertyCompatibleLevels = value; }
        }
        #endregion
    }
}
