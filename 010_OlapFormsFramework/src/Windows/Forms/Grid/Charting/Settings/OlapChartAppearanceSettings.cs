/*
 * Keeps a chart's appearance options (title text and position, back color, the X pane flag) plus
 * one settings object per chart pane, and reads and writes them as XML attributes and child nodes.
 * Load first resets to defaults, then reads the node's attributes and turns each child node into
 * an OlapChartPaneSettings keyed by its ID. Save writes only values that differ from the defaults
 * and asks each pane to save itself. It attaches the Appearance node to the parent only when the
 * node got content. ChartPaneGet creates a pane entry on first request, so callers receive a
 * stored instance they can change.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting.Settings
{
    [Serializable]
    public class OlapChartAppearanceSettings
    {
        /* Åvíºì« */

        #region Çåª

        private const string XML_ATTRIBUTE_CHART_TITLE = "ChartTitle";
        private const string XML_ATTRIBUTE_COLOR_BACK = "ColorBack";
        private const string XML_ATTRIBUTE_SHOW_PANE_X = "ShowPaneX";
        private const string XML_ATTRIBUTE_TITLE_POSITION = "TitlePosition";
        public const string XML_CHART_APPEARANCE = "Appearance";

        public const string DEFAULT_CHART_TITLE = "";
        /// <summary>
        /// This is an instance field, not a const, since Color is a struct. Color.Empty has ARGB
        /// value 0, yet Color.FromArgb(0) does not compare equal to it, because Color equality also
        /// checks whether the value is empty or named.
        /// </summary>
        public readonly Color DEFAULT_COLOR_BACK = Color.Empty;
        public const bool DEFAULT_SHOW_PANE_X = true;
        public const OlapChartTitlePosition DEFAULT_TITLE_POSITION = OlapChartTitlePosition.octpTop;

        #endregion Çåª


        #region ï‚èïÉÅÉìÉoïœêî

        /// <summary>
        /// Pane settings keyed by pane ID; every insertion in this class uses the value's own ID as
        /// its key.
        /// </summary>
        private Dictionary<OlapChartPane, OlapChartPaneSettings> _chartPanes;    
        private string _ChartTitle;
        private Color _ColorBack;
        private bool _ShowPaneX;
        private OlapChartTitlePosition _TitlePosition;
    
        #endregion ï‚èïÉÅÉìÉoïœêî



        /* åˆäûíË */

        #region åˆäû

        public OlapChartAppearanceSettings() 
        {
            DefaultValuesSet();
        }

        public OlapChartAppearanceSettings(OlapChartAppearanceSettings aSettings)
        {
            // Copy constructor: scalar values are copied and every pane is cloned into a new
            // dictionary, so editing a pane of the copy leaves the source untouched.
            this._ChartTitle = aSettings._ChartTitle;
            this._TitlePosition = aSettings._TitlePosition;
            this._ColorBack = aSettings._ColorBack;
            this._ShowPaneX = aSettings._ShowPaneX;

            this._chartPanes = new Dictionary<OlapChartPane, OlapChartPaneSettings>(4);

            OlapChartPaneSettings vPaneSettings;
            foreach (KeyValuePair<OlapChartPane, OlapChartPaneSettings> vChartsPaneSettings in aSettings._chartPanes)
            {
                vPaneSettings = new OlapChartPaneSettings(vChartsPaneSettings.Value);
                this._chartPanes.Add(vPaneSettings.ID, vPaneSettings);
            }
        }
        #endregion åˆäû



        /* çáFormsFrameworkÇ≈égópÇ∑ÇÈÉÅÉ\ÉbÉh */

        #region çáFormsFrameworkÇ≈égópÇ∑ÇÈÉÅÉ\ÉbÉh

        /// <summary>Åwaill;pDefaultValuesSet
        /// Åyåûñ Åz
        /// ÉvÉçÉpÉeÉBÇÃïîìñìÆÇÃïœêîÇ…èâä˙íléÃè„èëÇ´
        /// </summary>
        private void DefaultValuesSet()
        {
            // Replaces the pane dictionary instead of clearing it, so pane objects handed out
            // earlier by ChartPaneGet stop belonging to these settings once Load runs.
            this.ChartTitle = DEFAULT_CHART_TITLE;
            this.TitlePosition = DEFAULT_TITLE_POSITION;
            this._ColorBack = DEFAULT_COLOR_BACK;
            this._ShowPaneX = true;
            this._chartPanes = new Dictionary<OlapChartPane, OlapChartPaneSettings>(4);
        }

        /// <summary>Åwaill;ChartPaneGet
        /// Åyåûñ Åz
        /// ïKóvÇ»ê›íËÇégópÇ∑ÇÈ
        /// </summary>
        /// <param name="aID">ÉjÅ[ÉXaill;FormsFramework.Windows.Forms.Grid.Charting.Settings.OlapChartPane
        /// Åyåûñ Åz
        /// ÉVÉäÅ[ÉYÉyÉCÉìÉhID
        /// </param>
        /// <returns>OlapChartPaneSettings</returns>
        public OlapChartPaneSettings ChartPaneGet(OlapChartPane aID)
        {
            // A first call for an ID adds a default pane with that ID. Later calls return that
            // same stored object, so changes made to it are kept and reach Save.
            if (_chartPanes.ContainsKey(aID) == false)
            {
                OlapChartPaneSettings vPaneSettings = new OlapChartPaneSettings();
                vPaneSettings.ID = aID;
                this._chartPanes.Add(vPaneSettings.ID, vPaneSettings);
            }

            return _chartPanes[aID];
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
            // Resets first, so attributes missing from the node keep their defaults and panes from
            // an earlier Load are dropped; a null node leaves everything at defaults.
            DefaultValuesSet();

            if (aNode != null)
            {
                this._ChartTitle = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_CHART_TITLE, DEFAULT_CHART_TITLE);
                this._TitlePosition = (OlapChartTitlePosition)XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_TITLE_POSITION, typeof(OlapChartTitlePosition), DEFAULT_TITLE_POSITION);
                // The color is set only when the attribute exists, so an absent attribute keeps
                // Color.Empty rather than Color.FromArgb(0).
                if (aNode.Attributes != null && aNode.Attributes[XML_ATTRIBUTE_COLOR_BACK] != null)
                {
                    this._ColorBack = Color.FromArgb(XmlUtils.AttributeIntGet(aNode, XML_ATTRIBUTE_COLOR_BACK, DEFAULT_COLOR_BACK.ToArgb()));
                }
                this._ShowPaneX = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_SHOW_PANE_X, DEFAULT_SHOW_PANE_X); 

                OlapChartPaneSettings vPaneSettings;
                // Every child node is read as a pane without checking its name; two children with
                // the same ID make Dictionary.Add throw ArgumentException.
                foreach(XmlNode vChildNode in aNode.ChildNodes)
                {
                    vPaneSettings = new OlapChartPaneSettings();
                    vPaneSettings.Load(vChildNode);
                    this._chartPanes.Add(vPaneSettings.ID, vPaneSettings);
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
            // The new node is attached to the parent further down only when it gets content, but
            // it is returned in both cases.
            XmlNode vNode = XmlUtils.ChildNodeCreate(aParentNode, XML_CHART_APPEARANCE);

            // Only values that differ from the defaults are written, and Load supplies the
            // defaults for the rest.
            if (this._ChartTitle != DEFAULT_CHART_TITLE)
            {
                XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_CHART_TITLE, this._ChartTitle);
            }

            if (this._TitlePosition != DEFAULT_TITLE_POSITION)
            {
                XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_TITLE_POSITION, this._TitlePosition);
            }

            if (this._ColorBack != DEFAULT_COLOR_BACK)
	        {
                // Stored as the integer ARGB value. Load turns it back with Color.FromArgb, so a
                // named color such as Color.Red comes back with the same ARGB but does not compare
                // equal under ==.
                XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_COLOR_BACK, this._ColorBack.ToArgb());
            }

            if (this._ShowPaneX != DEFAULT_SHOW_PANE_X)
            {
                XmlUtils.AttributeValueSet(vNode, XML_ATTRIBUTE_SHOW_PANE_X, this._ShowPaneX);
            }

            // Each pane appends its own node only when it holds a changed title or color, so
            // untouched panes add no children.
            foreach (OlapChartPaneSettings vPane in this._chartPanes.Values)
            {
                vPane.Save(vNode);
            }

            // For example, default title, position, color and pane flag, with only untouched
            // panes, leave no attributes and no children, so nothing is appended.
            if (vNode.Attributes.Count > 0 || vNode.HasChildNodes)
            {
                aParentNode.AppendChild(vNode);
            }

            return vNode;
        }

        #endregion çáFormsFrameworkÇ≈égópÇ∑ÇÈÉÅÉ\ÉbÉh

        public string ChartTitle
        {
            get { return _ChartTitle; }
            set { _ChartTitle = value; }
        }

        public System.Drawing.Color ColorBack
        {
            get { return _ColorBack; }
            set { _ColorBack = value; }
        }

        public bool ShowPaneX
        {
            get { return _ShowPaneX; }
            set { _ShowPaneX = value; }
        }

        public OlapChartTitlePosition TitlePosition
        {
            get { return _TitlePosition; }
            set { _TitlePosition = value; }
        }
    }
}
