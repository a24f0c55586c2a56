/*
 * Holds X-axis options for a chart (a label font, a maximum size and an orientation) and reads and
 * writes them as an XAxis XML node. Load resets to the defaults before reading. Save writes only
 * the values that differ from the defaults, plus the font when one is set, and appends the node to
 * the parent only when something was written.
 */
using System;
using System.Xml;
using System.Drawing;

using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting.Settings
{
    [Serializable]
    public class OlapChartXAxisSettings
    {
        /* Åvíºì« */

        #region Çåª

        private const string XML_ATTRIBUTE_MAXIMUM_SIZE = "MaximumSize";
        private const string XML_ATTRIBUTE_ORIENTATION = "Orientation";
        public const string XML_X_AXIS = "XAxis";

        /// <summary>
        /// A const of a class type can only be null; having no font is the default.
        /// </summary>
        public const OlapFormsFramework.Business.FontClass DEFAULT_FONT = null;
        public const int DEFAULT_MAXIMUM_SIZE = 33;
        public const int DEFAULT_ORIENTATION = 45;

        #endregion Çåª



        /* ï‚èïÉÅÉìÉoïœêî */

        #region ï‚èïÉÅÉìÉoïœêî

        private OlapFormsFramework.Business.FontClass _Font;
        private int _MaximumSize;
        private int _Orientation;

        #endregion ï‚èïÉÅÉìÉoïœêî



        /* åˆäûíË */

        #region åˆäû

        public OlapChartXAxisSettings() 
        {
            DefaultValuesSet();
        }
        public OlapChartXAxisSettings(OlapChartXAxisSettings aSettings)
        {
            // The cast to object makes the null test a plain reference check, whatever ==
            // FontClass defines. A set font is copied through its own copy constructor, so the two
            // settings do not share one font object.
            this._Font = (object)aSettings._Font != null ? new OlapFormsFramework.Business.FontClass(aSettings._Font) : null;
            this._MaximumSize = aSettings._MaximumSize;
            this._Orientation = aSettings._Orientation;
        }
        #endregion åˆäû



        /* çáFormsFrameworkÇ≈égópÇ∑ÇÈÉÅÉ\ÉbÉh */

        #region çáFormsFrameworkÇ≈égópÇ∑ÇÈÉÅÉ\ÉbÉh

        /// <summary>Åwaill;DefaultValuesSet
        /// Åyåûñ Åz
        /// ÉvÉçÉpÉeÉBÇÃïîìñìÆÇÃïœêîÇ…èâä˙íléÃè„èëÇ´
        /// </summary>
        private void DefaultValuesSet() 
        {
            this._Font = OlapChartXAxisSettings.DEFAULT_FONT;
            this._MaximumSize = OlapChartXAxisSettings.DEFAULT_MAXIMUM_SIZE;
            this._Orientation = OlapChartXAxisSettings.DEFAULT_ORIENTATION;
        }

        /// <summary>Åwaill;Load
        /// Åyåûñ Åz
        /// ê›íËÇì«Ç›çûÇﬁ
        /// </summary>
        /// <param name="aNode">ÉjÅ[ÉXaill;System.Xml.XmlNode
        /// Åyåûñ Åz
        /// äiî[êÊÇÃÉmÅ[Éh
        /// </param>
        public void Load(XmlNode aNode)
        {
            // Resets first, so missing attributes or a missing Font child leave 33, 45 and no
            // font.
            DefaultValuesSet();
            if (aNode != null)
            {
                this._MaximumSize = XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_MAXIMUM_SIZE, DEFAULT_MAXIMUM_SIZE);
                this._Orientation = XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_ORIENTATION, DEFAULT_ORIENTATION);

                XmlNode vNodeFont = XmlUtils.ChildNodeFind(aNode, "Font");
                if (vNodeFont != null)
                {
                    this._Font = new OlapFormsFramework.Business.FontClass(vNodeFont);
                }
            }
        }

        /// <summary>Åwaill;Save
        /// Åyåûñ Åz
        /// ê›íËÇï€ë∂Ç∑ÇÈ
        /// </summary>
        /// <param name="aParentNode">ÉjÅ[ÉXaill;System.Xml.XmlNode
        /// Åyåûñ Åz
        /// ê›íËÇï€ë∂ÇÇ∑ÇÈêeÉmÅ[Éh
        /// </param>
        /// <returns>System.Xml.XmlNode</returns>
        public XmlNode Save(XmlNode aParentNode)
        {
            XmlNode vNode = XmlUtils.ChildNodeCreate(aParentNode, XML_X_AXIS);
            bool vSetNode = false;
            // Example: MaximumSize 33, Orientation 60 and no font write only the Orientation
            // attribute with 60 and append the node; 33, 45 and no font append nothing.
            if (this._MaximumSize != DEFAULT_MAXIMUM_SIZE)
            {
                XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_MAXIMUM_SIZE, this._MaximumSize);
                vSetNode = true;
            }
            if (this._Orientation != DEFAULT_ORIENTATION)
            {
                XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_ORIENTATION, this._Orientation);
                vSetNode = true;
            }
            if ((object)this._Font != null)
            {
                // The font is written under the XAxis node in fmFontTextColor mode; Load looks it
                // up as a child named Font.
                this._Font.Save(vNode, OlapFormsFramework.Business.FontMode.fmFontTextColor);
                vSetNode = true;
            }

            if (vSetNode)
            {
                aParentNode.AppendChild(vNode);
            }

            return vNode;
        }

        #endregion çáFormsFrameworkÇ≈égópÇ∑ÇÈÉÅÉ\ÉbÉh


        public OlapFormsFramework.Business.FontClass Font
        {
            get { return _Font; }
            set { _Font = value; }
        }

        public int MaximumSize
        {
            get { return _MaximumSize; }
            set { _MaximumSize = value; }
        }

        public int Orientation
        {
            get { return _Orientation; }
            set { _Orientation = value; }
        }
    }
}
