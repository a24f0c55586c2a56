/*
 * Shows a modal dialog that asks whether a table or a chart should be printed. The constructor
 * fills the radio group with the two enum values, takes their captions from resources, preselects
 * the first and binds the button panel. Button clicks from that panel reach OnClickCustomButton. A
 * caller shows the form, checks for DialogResult.OK and then reads PrintObject.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Utils;

#endregion

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public class DesignerPagePrintChooseForm : AdvancedForm
    {
        private DesignerPagePrintObject _printObject;
        private IContainer components;

        /// <summary>
        /// Each member serves as both a radio item's stored value and the key for that item's
        /// caption text.
        /// </summary>
        public enum DesignerPagePrintObject
        {
            dppoTable,
            dppoChart
        };

        public DesignerPagePrintChooseForm()
        {
            InitializeComponent();

            _rgPrintObject.Properties.Items.Add(new RadioGroupItem(
                                                    DesignerPagePrintObject.dppoTable,
                                                    ResourceUtils.StringGet(
                                                        DesignerPagePrintObject.dppoTable)));
            _rgPrintObject.Properties.Items.Add(new RadioGroupItem(
                                                    DesignerPagePrintObject.dppoChart,
                                                    ResourceUtils.StringGet(
                                                        DesignerPagePrintObject.dppoChart)));
            // Preselecting index 0 means the Ok path has a selected item even if the user never
            // clicks one.
            _rgPrintObject.SelectedIndex = 0;

            // This replaces the border of 13,10 set in InitializeComponent, so the button panel
            // ends up with this border instead.
            _apButtons.Border = new Rectangle(10, 3, 0, 0);
            _apButtons.ResourceAssembly = ResourceAssembly;
            _apButtons.DataBind();
        }

        private object OnClickCustomButton(EventArgsCustomButtonClick e)
        {
            // Close (the Ok button) stores the choice; Cancel closes without it, so nothing prints.
            if (e.CommandKey.Equals(FixedCommand.Close))
            {
                // The cast holds because the constructor added each item's Value as a
                // DesignerPagePrintObject.
                this._printObject = (DesignerPagePrintObject) _rgPrintObject.Properties.Items[_rgPrintObject.SelectedIndex].Value;
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (e.CommandKey.Equals(FixedCommand.Cancel))
            {
                Close();
            }

            return null;
        }

        /// <summary>
        /// This stays at its default, dppoTable, unless Ok was pressed, so read it only after an OK
        /// dialog result.
        /// </summary>
        public DesignerPagePrintObject PrintObject
        {
            get { return this._printObject; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._advancedPanel1 = new AdvancedPanel();
            this._apButtons = new ActionPanel();
            this._lblPrintObject = new AdvancedLabel();
            this._rgPrintObject = new AdvancedRadioGroup();
            ((ISupportInitialize) (this._advancedPanel1)).BeginInit();
            this._advancedPanel1.SuspendLayout();
            ((ISupportInitialize) (this._apButtons)).BeginInit();
            ((ISupportInitialize) (this._rgPrintObject.Properties)).BeginInit();
            base.SuspendLayout();
            this._advancedPanel1.Controls.Add(this._rgPrintObject);
            this._advancedPanel1.Controls.Add(this._lblPrintObject);
            this._advancedPanel1.Dock = DockStyle.Fill;
            this._advancedPanel1.Location = new Point(0, 0);
            this._advancedPanel1.Name = "advancedPanel1";
            this._advancedPanel1.Size = new Size(0x14c, 0x47);
            this._advancedPanel1.TabIndex = 0;
            
            this._apButtons.Align = HorizontalAlignment.Right;
            this._apButtons.Border = new Rectangle(13, 10, 0, 0);
            this._apButtons.Dock = DockStyle.Bottom;
            this._apButtons.Location = new Point(0, 0x47);
            this._apButtons.Name = "_apButtons";
            this._apButtons.Size = new Size(0x14c, 0x1d);
            this._apButtons.TabIndex = 1;
            this._apButtons.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.DesignerPagePrintChooseForm.xml";
            this._apButtons.EventButtonClick += OnClickCustomButton;

            this._lblPrintObject.AutoSize = true;
            this._lblPrintObject.IsResourceIDCustom = false;
            this._lblPrintObject.IsRotated90CounterClockwise = false;
            this._lblPrintObject.Location = new Point(12, 9);
            this._lblPrintObject.Name = "_lblPrintObject";
            this._lblPrintObject.Reference = null;
            this._lblPrintObject.ResourceID = "DesignerPagePrintChooseForm_lblPrintObject";
            this._lblPrintObject.Size = new Size(0x76, 13);
            this._lblPrintObject.TabIndex = 0;

            this._rgPrintObject.CaptionLinesCount = 1;
            this._rgPrintObject.Location = new Point(15, 0x19);
            this._rgPrintObject.Name = "_rgPrintObject";
            this._rgPrintObject.Properties.Appearance.BackColor = Color.Transparent;
            this._rgPrintObject.Properties.Appearance.Options.UseBackColor = true;
            this._rgPrintObject.Properties.BorderStyle = BorderStyles.NoBorder;
            this._rgPrintObject.Size = new Size(305, 0x30);
            this._rgPrintObject.TabIndex = 1;
            
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0xfa, 0x69);
            base.Controls.Add(this._advancedPanel1);
            base.Controls.Add(this._apButtons);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DesignerPagePrintChooseForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            base.ResourceID = "DesignerPagePrintChooseForm_Text";
            ((ISupportInitialize) (this._advancedPanel1)).EndInit();
            this._advancedPanel1.ResumeLayout(false);
            this._advancedPanel1.PerformLayout();
            ((ISupportInitialize) (this._apButtons)).EndInit();
            ((ISupportInitialize) (this._rgPrintObject.Properties)).EndInit();
            base.ResumeLayout(false);
        }

        private AdvancedPanel _advancedPanel1;
        private AdvancedRadioGroup _rgPrintObject;
        private AdvancedLabel _lblPrintObject;
        private ActionPanel _apButtons;
    }
}
