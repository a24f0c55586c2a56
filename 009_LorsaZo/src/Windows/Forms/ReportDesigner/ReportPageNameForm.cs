/*
 * Dialog that edits a report page's name and, optionally, its page type. The text box is bound to
 * the page's Name, and choosing a type writes PageType straight onto the page object, so changes
 * reach the page before Save or Cancel. When page numbers are supplied, switching type also
 * renames the page to a localized type prefix plus that type's number, until the user types into
 * the name box.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner
{
    using LorsaZo.Business.Interface;
    using LorsaZo.Res;
    using DevExpress.Utils;
    using FormsFramework;
    using FormsFramework.Common.EventArguments;
    using FormsFramework.Windows.Forms;
    using FormsFramework.Windows.Forms.CheckButtonFlowPanel;
    using FormsFramework.Windows.Forms.DMC;
    using FormsFramework.Windows.Forms.Editors;
    using FrameworkBase.Utils;
    using OlapFramework;
    using OlapFramework.Olap;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class ReportPageNameForm : AdvancedForm
    {
        private AdvancedLabel _lblPageName;
        private AdvancedLabel _lblPageType;
        private AdvancedPanel _plMain;
        private ActionPanel _apButtons;
        private AdvancedTextEdit _tePageName;
        private CheckButtonPanel _cbpPageType;
        private static readonly Images _registeredItemsImages;
        private readonly IReportPage pReportPage;
        private readonly IDictionary<PageType, int> pPageNumbers;
        /// <summary>
        /// Set on the first key press in the name box and never cleared; once true, switching page
        /// type no longer overwrites the name.
        /// </summary>
        private bool textChanging;

        static ReportPageNameForm()
        {
            _registeredItemsImages = AdvancedImageCollection.ImageCollectionGet(typeof(ReportPageNameForm), new Size(0x79, 0x5d)).Images;
        }

        public ReportPageNameForm(IReportPage aReportPage) : this(aReportPage, false, null)
        {
        }

        /// <summary>
        /// aPageNumbers may be null, which turns off automatic naming; otherwise it needs an entry
        /// for each type the user can pick. When aShowPageType is false, the type panel and its
        /// label are hidden, the form shrinks by their heights, and the name box moves 40 pixels
        /// left and widens by 40.
        /// </summary>
        public ReportPageNameForm(IReportPage aReportPage, bool aShowPageType, IDictionary<PageType, int> aPageNumbers)
        {
            this.InitializeComponent();
            this.pReportPage = aReportPage;
            this.pPageNumbers = aPageNumbers;
            this._cbpPageType.Items.Add(new CheckButtonPanelItem(ResourceUtils.StringGet(PageType.Table, typeof(PageType).Assembly), PageType.Table, _registeredItemsImages[0]));
            this._cbpPageType.Items.Add(new CheckButtonPanelItem(ResourceUtils.StringGet(PageType.TreeMap, typeof(PageType).Assembly), PageType.TreeMap, _registeredItemsImages[1], CustomSettings.TreeMapEnabled));
            this._cbpPageType.Items.Add(new CheckButtonPanelItem(ResourceUtils.StringGet(PageType.Scatter, typeof(PageType).Assembly), PageType.Scatter, _registeredItemsImages[2], CustomSettings.ScatterEnabled));
            this._cbpPageType.DataBind();
            this._apButtons.ResourceAssembly = base.ResourceAssembly;
            this._apButtons.DataBind();
            this._tePageName.DataBindings.Add("EditValue", aReportPage, "Name");
            if (aShowPageType)
            {
                this._cbpPageType.SelectedValue = aReportPage.PageType;
                // If the page's own type leaves SelectedValue null, Table is chosen instead.
                if (this._cbpPageType.SelectedValue == null)
                {
                    this._cbpPageType.SelectedValue = PageType.Table;
                }
            }
            else
            {
                base.Size = new Size(base.Width, base.Height - this._cbpPageType.Height - this._lblPageType.Height);
                this._cbpPageType.Visible = false;
                this._lblPageType.Visible = false;
                this._tePageName.Location = new Point(this._tePageName.Location.X - 40, this._tePageName.Location.Y);
                this._tePageName.Width += 40;
            }
            base.AcceptButton = this._apButtons.AcceptButton;
            base.CancelButton = this._apButtons.CancelButton;
            base.MandatoryControlsPrepare(new Control[] { this._tePageName });
            base.ResumeLayout();
        }

        /// <summary>
        /// "Save" closes with OK only when the mandatory name check passes, otherwise the form
        /// stays open; "Cancel" closes with Cancel; other commands do nothing. Returns null in
        /// every case.
        /// </summary>
        private object _apButtons_EventButtonClick(EventArgsCustomButtonClick e)
        {
            switch (e.CommandName)
            {
                case "Save":
                    if (base.MandatoryControlsCheck())
                    {
                        base.DialogResult = DialogResult.OK;
                        base.Close();
                    }
                    break;

                case "Cancel":
                    base.DialogResult = DialogResult.Cancel;
                    base.Close();
                    break;
            }
            return null;
        }

        /// <summary>
        /// Besides layout, wires the type panel's change handler. For TreeMap with
        /// pPageNumbers[TreeMap] = 3, the page and the text box both get the
        /// "Common_PageTreeMapName" string followed by 3.
        /// </summary>
        private void InitializeComponent()
        {
            this._apButtons = new ActionPanel();
            this._plMain = new AdvancedPanel();
            this._lblPageName = new AdvancedLabel();
            this._lblPageType = new AdvancedLabel();
            this._tePageName = new AdvancedTextEdit();
            this._cbpPageType = new CheckButtonPanel();
            this._plMain.BeginInit();
            this._apButtons.BeginInit();
            base.SuspendLayout();
            this._lblPageName.Cursor = Cursors.Default;
            this._lblPageName.IsResourceIDCustom = false;
            this._lblPageName.Location = new Point(12, 12);
            this._lblPageName.Name = "_lblPageName";
            this._lblPageName.Reference = null;
            this._lblPageName.ResourceID = "ReportPageName_lblPageName_Text";
            this._lblPageName.Size = new Size(0x26, 20);
            this._lblPageName.TabIndex = 1;
            this._lblPageName.TextAlign = ContentAlignment.MiddleLeft;
            this._tePageName.Cursor = Cursors.Default;
            this._tePageName.Location = new Point(0x69, 12);
            this._tePageName.Name = "_tePageName";
            this._tePageName.Size = new Size(0x145, 20);
            this._tePageName.TabIndex = 1;
            this._tePageName.KeyPress += new KeyPressEventHandler(this.tePageName_KeyPress);
            this._lblPageType.Cursor = Cursors.Default;
            this._lblPageType.IsResourceIDCustom = false;
            this._lblPageType.Location = new Point(12, 0x25);
            this._lblPageType.Name = "_lblPageType";
            this._lblPageType.Reference = null;
            this._lblPageType.ResourceID = "ReportPageName_lblPageType_Text";
            this._lblPageType.Size = new Size(120, 20);
            this._lblPageType.TabIndex = 1;
            this._lblPageType.TextAlign = ContentAlignment.MiddleLeft;
            this._cbpPageType.Cursor = Cursors.Default;
            this._cbpPageType.Location = new Point(12, 0x37);
            this._cbpPageType.Name = "_cbpPageType";
            this._cbpPageType.Size = new Size(420, 130);
            this._cbpPageType.TabIndex = 1;
            this._cbpPageType.EventSelectedItemChenged += new EventHandler((sender, e) => 
            {
                if (this._cbpPageType.SelectedValue != null)
                {
                    PageType selValue = (PageType)this._cbpPageType.SelectedValue;
                    this.pReportPage.PageType = selValue;
                    if ((this.pPageNumbers != null) && !this.textChanging)
                    {
                        string arg = string.Empty;
                        switch (selValue)
                        {
                            case PageType.Table:
                                arg = "Common_PageTableName";
                                break;

                            case PageType.TreeMap:
                                arg = "Common_PageTreeMapName";
                                break;

                            case PageType.Scatter:
                                arg = "Common_PageScatterName";
                                break;
                        }
                        this._tePageName.Text = this.pReportPage.Name = base.StringGet(arg) + this.pPageNumbers[selValue];
                    }
                }
            });
            this._plMain.Controls.Add(this._lblPageName);
            this._plMain.Controls.Add(this._lblPageType);
            this._plMain.Controls.Add(this._tePageName);
            this._plMain.Controls.Add(this._cbpPageType);
            this._plMain.Dock = DockStyle.Fill;
            this._apButtons.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.ReportPageNameFormButtons.xml";
            this._apButtons.Dock = DockStyle.Bottom;
            this._apButtons.Location = new Point(0, 0xd1);
            this._apButtons.Name = "_apButtons";
            this._apButtons.Size = new Size(0x1a2, 0x26);
            this._apButtons.TabIndex = 2;
            this._apButtons.Border = new Rectangle(15, 10, 0, 5);
            this._apButtons.EventButtonClick += new EventHandlerCustomButtonClick(this._apButtons_EventButtonClick);
            base.Controls.Add(this._plMain);
            base.Controls.Add(this._apButtons);
            this.AutoScaleBaseSize = new Size(5, 14);
            base.Size = new Size(450, 270);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ReportPageNameForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            base.ResourceID = "ReportPageNameForm_FormCaption_Text";
            this._plMain.EndInit();
            this._apButtons.EndInit();
            base.ResumeLayout(false);
        }

        private void tePageName_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.textChanging = true;
        }
    }
}
