/*
 * Holds the display settings for one chart axis: where it is shown, its font, orientation, range
 * type, grid-line visibility and visible part. It reads and writes these as attributes on an XML
 * node, plus a font stored through FontClass. Load starts from the defaults and reads each
 * attribute with a fallback. Save writes only values that differ from the defaults. A node written
 * by Save therefore loads back to the same values, because each missing attribute returns its
 * default.
 */
#region Using directives

using System;
using System.Xml;
using OlapFormsFramework.Business;
using FrameworkBase.Utils;

#endregion

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    [Serializable]
    public class OlapChartAxisSettings
    {
        #region Константы

        /// <summary>
        /// Save compares against these values to decide what to omit. SetDefaultValues, Load and
        /// Save repeat some of them as literals, such as ocadLeft and ocartFull, so a changed
        /// default must also be changed in those places.
        /// </summary>
        public const OlapChartAxisDisplay DEFAULT_AXIS_DISPLAY = OlapChartAxisDisplay.ocadLeft;
        
        /// <summary>
        /// A null font means no font is stored; Save then writes no font data.
        /// </summary>
        public const FontClass DEFAULT_FONT = null;
        
        public const Int32 DEFAULT_ORIENTATION = 0;

        public const OlapChartAxisRangeType DEFAULT_RANGE_TYPE = OlapChartAxisRangeType.ocartFull;
        
        public const Boolean DEFAULT_VISIBLE_GRID_LINES = true;

        public const Int32 DEFAULT_VISIBLE_PART = 100;

        private const String XML_ATTRIBUTE_AXIS_DISPLAY = "Display";
        private const String XML_ATTRIBUTE_AXIS_ORIENTATION = "Orientation";
        private const String XML_ATTRIBUTE_AXIS_RANGE_TYPE = "RangeType";
        private const String XML_ATTRIBUTE_AXIS_VISIBLE_PART = "VisiblePart";
        private const String XML_ATTRIBUTE_AXIS_VISIBLE_GRID_LINES = "VisibleGridLines";

        #endregion Константы

        #region Поля

        private OlapChartAxisDisplay _Display;
        private FontClass _Font;
        private int _Orientation;
        private OlapChartAxisRangeType _RangeType;
        private Boolean _VisibleGridLines;
        private Int32 _VisiblePart;


        #endregion Поля

        #region Конструкторы
        
        public OlapChartAxisSettings()
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Copies every field; the font gets a new FontClass built from the source font, so the two
        /// objects do not share it. A null aSettings throws NullReferenceException.
        /// </summary>
        public OlapChartAxisSettings(OlapChartAxisSettings aSettings)
        {
            _Display = aSettings._Display;
            _Font = aSettings._Font == null ? null : new FontClass(aSettings._Font);
            _Orientation = aSettings._Orientation;
            _RangeType = aSettings._RangeType;
            _VisibleGridLines = aSettings._VisibleGridLines;
            _VisiblePart = aSettings._VisiblePart;
        }

        #endregion Конструкторы
        
        #region SetDefaultValues    
        
        /// <summary>
        /// Shared by the parameterless constructor and Load, so both start from the same state.
        /// </summary>
        private void SetDefaultValues()
        {
            _Display = OlapChartAxisDisplay.ocadLeft;
            _Font = null;
            _Orientation = 0;
            _RangeType = OlapChartAxisRangeType.ocartFull;
            _VisibleGridLines = true;
            _VisiblePart = DEFAULT_VISIBLE_PART;
        }
        #endregion SetDefaultValues

        #region Методы

        public void Load(XmlNode aNode)
        {
            // Resetting first means a null node, or a missing attribute, yields the default rather
            // than a leftover value. For example, a node carrying only Orientation set to 90 loads
            // Display ocadLeft, RangeType ocartFull, VisiblePart 100, grid lines true and a null
            // font.
            SetDefaultValues();

            if (aNode != null)
            {
                _RangeType = (OlapChartAxisRangeType)XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_AXIS_RANGE_TYPE, typeof(OlapChartAxisRangeType), OlapChartAxisRangeType.ocartFull);
                _Display = (OlapChartAxisDisplay)XmlUtils.AttributeEnumGet(
                    aNode, 
                    XML_ATTRIBUTE_AXIS_DISPLAY, 
                    typeof(OlapChartAxisDisplay), 
                    OlapChartAxisDisplay.ocadLeft
                );
                _Orientation = XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_AXIS_ORIENTATION, DEFAULT_ORIENTATION);
                _VisibleGridLines = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_AXIS_VISIBLE_GRID_LINES, DEFAULT_VISIBLE_GRID_LINES);
                _VisiblePart = XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_AXIS_VISIBLE_PART, DEFAULT_VISIBLE_PART);

                // The font is read only from a child element named "Font"; without one, _Font
                // stays null from the reset.
                XmlNode tFontNode = XmlUtils.ChildNodeFind(aNode, "Font");
                if (tFontNode != null)
                {
                    _Font = new FontClass(tFontNode);
                }
            }
        }

        /// <summary>
        /// A null node is a no-op. Default values add no attribute, so a VisiblePart of 100 writes
        /// nothing, while 50 writes a VisiblePart attribute.
        /// </summary>
        public void Save(XmlNode aNode)
        {
            if (aNode != null)
            {
                if (_RangeType != OlapChartAxisRangeType.ocartFull)
                {
                    XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_AXIS_RANGE_TYPE, _RangeType);
                }

                if (_Display != OlapChartAxisDisplay.ocadLeft)
                {
                    XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_AXIS_DISPLAY, _Display);
                }
                if (_Orientation != DEFAULT_ORIENTATION)
                {
                    XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_AXIS_ORIENTATION, _Orientation);
                }
                if (_VisibleGridLines != DEFAULT_VISIBLE_GRID_LINES)
                {
                    XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_AXIS_VISIBLE_GRID_LINES, _VisibleGridLines);
                }
                if (_VisiblePart != DEFAULT_VISIBLE_PART)
                {
                    XmlUtils.AttributeValueSet(aNode, XML_ATTRIBUTE_AXIS_VISIBLE_PART, _VisiblePart);
                }

                if (_Font != null)
                {
                    // Delegates font output to FontClass.Save on the same node, using the
                    // fmFontTextColor mode.
                    _Font.Save(aNode, FontMode.fmFontTextColor);
                }

            }
        }

        #endregion Методы

        #region Свойства

        public OlapChartAxisDisplay Display
        {
            get { return _Display; }
            set { _Display = value; }
        }

        /// <summary>
        /// The setter stores the given instance as is, unlike the copy constructor, which
        /// duplicates the font.
        /// </summary>
        public FontClass Font
        {
            get { return _Font; }
            set { _Font = value; }
        }

        public Int32 Orientation
        {
            get { return _Orientation; }
            set { _Orientation = value; }
        }

        public OlapChartAxisRangeType RangeType
        {
            get { return _RangeType; }
            set { _RangeType = value; }
        }

        public Boolean VisibleGridLines
        {
            get { return _VisibleGridLines; }
            set { _VisibleGridLines = value; }
        }

        /// <summary>
        /// No range check is applied here; Load and Save pass any integer through unchanged.
        /// </summary>
        public Int32 VisiblePart
        {
            get { return _VisiblePart; }
            set { _VisiblePart = value; }
        }
        #endregion Свойства

    }
}
