/*
 * Stores the settings for one chart pane (its ID, whether its title is replaced and with what
 * text, and its back color) and moves them to and from a ChartPane XML node. Load resets to
 * defaults and then reads the node's attributes. Save writes the ID, writes the title pair only
 * when ChangeTitle is set and the color only when it differs from Color.Empty, and appends the
 * node to the parent only if the title or the color was written. OlapChartAppearanceSettings keys
 * its pane dictionary by ID, so the ID must not change while the object is stored there.
 */
using System;
using System.Xml;
using System.Drawing;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting.Settings
{
    [Serializable]
    public class OlapChartPaneSettings
    {
        /* Åvíºì« */

        #region Çåª
           
        private const string XML_ATTRIBUTE_ID = "ID";
        private const string XML_ATTRIBUTE_CHANGE_TITLE = "ChangeTitle";
        private const string XML_ATTRIBUTE_COLOR_BACK = "ColorBack";
        private const string XML_ATTRIBUTE_TITLE_NAME = "TitleName";
        public const string XML_CHART_PANE = "ChartPane";

        public readonly Color DEFAULT_COLOR_BACK = Color.Empty;
        public const string DEFAULT_TITLE_NAME = "";

        #endregion Çåª



        /* ï‚èïÉÅÉìÉoïœêî */

        #region ï‚èïÉÅÉìÉoïœêî

        private bool _ChangeTitle;
        private Color _ColorBack;
        private OlapChartPane _ID;
        private string _TitleName;

        #endregion ï‚èïÉÅÉìÉoïœêî



        /* åˆäûíË */

        #region åˆäû

        public OlapChartPaneSettings() 
        {
            DefaultValuesSet();
        }

        public OlapChartPaneSettings(OlapChartPaneSettings aSettings)
        {
            // Copies all four values including the ID, so the appearance copy constructor can key
            // the clone by the same ID.
            this._ID = aSettings._ID;
            this._ChangeTitle = aSettings._ChangeTitle;
            this._TitleName = aSettings._TitleName;
            this._ColorBack = aSettings._ColorBack;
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
            // The ID is not reset here: a new instance keeps the default enum value, and Load with
            // a null node keeps the previous ID.
            this._ChangeTitle = false;
            this._TitleName = DEFAULT_TITLE_NAME;
            this._ColorBack = DEFAULT_COLOR_BACK;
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
            DefaultValuesSet();
            if (aNode != null)
            {
                // ocpNotShow is passed as the fallback for a missing ID attribute.
                this._ID = (OlapChartPane)XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_ID, typeof(OlapChartPane), OlapChartPane.ocpNotShow);
                this._ChangeTitle = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_CHANGE_TITLE, false);
                this._TitleName = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_TITLE_NAME, DEFAULT_TITLE_NAME);
                // As in the appearance settings, an absent attribute keeps Color.Empty instead of
                // Color.FromArgb(0).
                if (aNode.Attributes != null && aNode.Attributes[XML_ATTRIBUTE_COLOR_BACK] != null)
                    this._ColorBack = Color.FromArgb(XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_COLOR_BACK, DEFAULT_COLOR_BACK.ToArgb()));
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
            const string vAttrName = XML_ATTRIBUTE_ID;
            XmlNode vNode = XmlUtils.ChildNodeCreate(aParentNode, XML_CHART_PANE);
                // The ID is written on every call, yet it alone does not set vSetNode. A pane
                // whose title and color are at their defaults is therefore not appended, so Load
                // never recreates it and ChartPaneGet later builds a default one on demand.
                XmlUtils.AttributeValueSet(vNode, vAttrName, this._ID);
                bool vSetNode = false;
                // TitleName is written only together with ChangeTitle, so a title text set while
                // ChangeTitle is false comes back from Load as an empty string.
                if (this._ChangeTitle)
                {
                    XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_CHANGE_TITLE, this._ChangeTitle);
                    XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_TITLE_NAME, this._TitleName);
                    vSetNode = true;
                }

                if (this._ColorBack != DEFAULT_COLOR_BACK)
                {
                    XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_COLOR_BACK, this._ColorBack.ToArgb());
                    vSetNode = true;
                }

                if (vSetNode)
                {
                    aParentNode.AppendChild(vNode);
                }

            return vNode;
        }

        #endregion çáFormsFrameworkÇ≈égópÇ∑ÇÈÉÅÉ\ÉbÉh


        public bool ChangeTitle
        {
            get { return _ChangeTitle; }
            set { _ChangeTitle = value; }
        }

        public Color ColorBack
        {
            get { return _ColorBack; }
            set { _ColorBack = value; }
        }

        public OlapChartPane ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string TitleName
        {
            get { return _TitleName; }
            set { _TitleName = value; }
        }
    }
}
