/*
 * Draggable editor for one OLAP measure. The constructor writes its configuration into a new
 * "Element" child of the parent XML node, with LevelID and MemberID attributes. The constructor
 * also builds a non-sizeable popup that hosts a MeasurePropertiesUC and forwards that control's
 * property-changed event to the base raiser. ButtonsInitialize puts a hidden combo button first
 * and makes it the action button; clicking a button tagged "Combo" opens the popup. A right click
 * shows a context menu that is built on first use. Chart type and pane live in the properties
 * control, and this class only passes them through.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;

namespace LorsaZo.Windows.Forms
{
    public class MeasuresDragableControl : OlapDragableXmlControl
    {
        private EditorButton comboButton;
        private PopupMenu popupMenu;
        /// <summary>
        /// Shared by every instance and loaded once by the static constructor as 16x16 images;
        /// index 0 is the glyph of the format menu item.
        /// </summary>
        private static readonly Images images;
        private MeasurePropertiesUC propertiesControl;

        static MeasuresDragableControl()
        {
            images = AdvancedImageCollection.ImageCollectionGet(typeof(MeasuresDragableControl), new Size(0x10, 0x10)).Images;
        }

        /// <summary>
        /// The item is cast to both IOlapMember and IOlapLevel, so an item lacking either interface
        /// throws InvalidCastException here.
        /// </summary>
        public MeasuresDragableControl(OlapMetadataObjectBase aItem, XmlNode aParentNode) : base(aItem.Caption, aItem, aParentNode)
        {
            base.XmlConfiguration = XmlUtils.ChildNodeCreate(aParentNode, "Element");
            IOlapMember item = (IOlapMember)base.Item;
            XmlUtils.AttributeValueSet(base.XmlConfiguration, "LevelID", ((IOlapLevel)item).Level);
            XmlUtils.AttributeValueSet(base.XmlConfiguration, "MemberID", item.Memeber);
            PopupInitialize();
        }

        private void PopupInitialize()
        {
            // The popup takes its client size from the properties control; its minimum size is
            // 195x154. CloseOnOuterMouseClick is false, so clicks outside the popup leave it open.
            this.propertiesControl = new MeasurePropertiesUC();
            base.Properties.PopupControl = new PopupContainerControl();
            this.propertiesControl.Dock = DockStyle.Fill;
            this.propertiesControl.EventPropertiesChanged += new EventHandlerMeasurePropertiesChanged(base.EventPropertiesChangedRaise);
            base.Properties.CloseOnOuterMouseClick = false;
            base.Properties.PopupControl.ClientSize = new Size(this.propertiesControl.Width, this.propertiesControl.Height);
            base.Properties.PopupControl.Visible = true;
            base.Properties.PopupSizeable = false;
            base.Properties.ShowPopupCloseButton = false;
            base.Properties.PopupFormMinSize = new Size(0xc3, 0x9a);
            base.Properties.PopupControl.Controls.Add(this.propertiesControl);
        }

        private void FormatItemClick(object aSender, ItemClickEventArgs aEventArgs)
        {
            base.EventMeasuresFormattingChangeRaise(base.Item.ID);
        }

        protected override void ButtonsInitialize()
        {
            base.ButtonsInitialize();
            // The button stays hidden until MeasureProperties is set to something other than
            // mpNone.
            this.comboButton = new EditorButton("Combo", ButtonPredefines.Combo);
            this.comboButton.Visible = false;
            base.Properties.Buttons.Insert(0, this.comboButton);
            // The button was inserted at position 0, so IndexOf gives 0 and the combo becomes the
            // action button.
            base.Properties.ActionButtonIndex = base.Properties.Buttons.IndexOf(this.comboButton);
        }

        protected override void Dispose(bool aDisposing)
        {
            // The menu is created only on first access of PopupMenu, so it may still be null here.
            if (aDisposing && (this.popupMenu != null))
            {
                this.popupMenu.Dispose();
            }
            base.Dispose(aDisposing);
        }

        protected override void LanguageUpdate()
        {
            // The cached tooltip is reset before the base update runs, so it can be rebuilt in the
            // new language.
            base.ToolTipReset();
            FormUtils.LanguageUpdate(this.propertiesControl);
            base.LanguageUpdate();
        }

        protected override void OnButtonClick(ButtonPressedEventArgs aEventArgs)
        {
            base.OnButtonClick(aEventArgs);
            if (object.Equals(aEventArgs.Button.Tag, "Combo"))
            {
                // The ribbon is handed over again on every click, just before the popup opens, so
                // the properties control uses the current one.
                this.propertiesControl.RibbonControl = base.RibbonControl;
                this.ShowPopup();
            }
        }

        protected override void OnMouseUp(MouseEventArgs aMouseEventArgs)
        {
            // A right click shows the context menu at the cursor's screen position and skips base
            // mouse-up handling; other buttons go to the base class.
            if (aMouseEventArgs.Button == MouseButtons.Right)
            {
                PopupMenu popUpMenu = this.PopupMenu;
                popUpMenu.ShowPopup(base.BarManager, base.PointToScreen(aMouseEventArgs.Location));
            }
            else
            {
                base.OnMouseUp(aMouseEventArgs);
            }
        }

        protected override string ToolTipConstruct()
        {
            // Returning null means no tooltip when the clipped description is null or empty.
            string description = base.ToolTipClip(((OlapMeasureObjectBase)base.Item).Description);
            return (string.IsNullOrEmpty(description) ? null : ResourceUtils.StringFormat(base.ResourceAssembly, "MeasuresDragableControl_Measure_Description", new object[] { description }));
        }

        public void ChartPropertiesEnable(bool aEnable)
        {
            this.propertiesControl.ChartPropertiesEnable(aEnable);
        }

        public void ChartSettingsUpdate(OlapChartSettings aChartSettings)
        {
            // A stored chart type of -1 means none and becomes a null ChartType. Any other value
            // is read a second time and wrapped.
            this.ChartType = ((int)aChartSettings.MeasureChartTypeGet(base.Item.ID) == -1) ? new OlapChartType?() : new OlapChartType?(aChartSettings.MeasureChartTypeGet(base.Item.ID));
            this.ChartPane = aChartSettings.MeasureChartPaneGet(base.Item.ID);
        }

        public void DefaultChartTypeChange(OlapChartType aDefaultChartType, out bool aChartTypeChanged, out bool aChartPaneChanged)
        {
            this.propertiesControl.DefaultChartTypeChange(aDefaultChartType, out aChartTypeChanged, out aChartPaneChanged);
        }

        /// <summary>
        /// Same as the overload above, except that the changed flags are thrown away.
        /// </summary>
        public void DefaultChartTypeChange(OlapChartType aDefaultChartType)
        {
            bool flag;
            bool flag2;
            this.propertiesControl.DefaultChartTypeChange(aDefaultChartType, out flag, out flag2);
        }

        public OlapChartPane ChartPane
        {
            get
            {
                return this.propertiesControl.ChartPane;
            }
            set
            {
                this.propertiesControl.ChartPane = value;
            }
        }

        public OlapChartType? ChartType
        {
            get
            {
                return this.propertiesControl.ChartType;
            }
            set
            {
                this.propertiesControl.ChartType = value;
            }
        }

        public string ID
        {
            get
            {
                return base.Item.ID;
            }
        }

        public MeasureProperties MeasureProperties
        {
            set
            {
                this.propertiesControl.MeasureProperties = value;
                // Setting mpNone hides the combo button. BestSizeSet then resizes the control to
                // fit.
                this.comboButton.Visible = value != MeasureProperties.mpNone;
                base.BestSizeSet();
            }
        }

        public PopupMenu PopupMenu
        {
            get
            {
                // MeasuresFormattingCanChange is checked only when the menu is first built, so
                // later changes to it do not add or remove the Format item.
                if (this.popupMenu == null)
                {
                    this.popupMenu = new PopupMenu(base.BarManager);
                    if (base.MeasuresFormattingCanChange)
                    {
                        AdvancedBarButtonItem item = base.BarManagerHolder.AdvancedBarButtonItemCreate();
                        item.ResourceID = "MeasuresDragableControl_PopUpMenu_Format";
                        item.ItemClick += new ItemClickEventHandler(this.FormatItemClick);
                        item.Glyph = images[0];
                        this.popupMenu.AddItem(item);
                    }
                }
                return this.popupMenu;
            }
        }
    }
}
