using DevExpress.XtraEditors;

using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

using OlapFormsFramework.Business;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    partial class AxisSettingsUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._fucYAxisFont = new FontUC(OlapFormsFramework.Business.FontMode.fmFontTextColor);
            this._ocYAxisOrientation = new FormsFramework.Windows.Forms.OrientationControl();
            this._ceStartFromMinimal = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._lblYAxisDisplay = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._cbYAxisDisplay = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
            this._ceVisibleGridLines = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._ceStartFromMinimal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceVisibleGridLines.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _ceStartFromMinimal
            // 
            this._ceStartFromMinimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this._ceStartFromMinimal.Location = new System.Drawing.Point(7, 6);
            this._ceStartFromMinimal.Checked = false;
            this._ceStartFromMinimal.Name = @"_ceStartFromMinimal";
            this._ceStartFromMinimal.ResourceID = @"AxisSettingsUC_ceStartFromMinimal_Text";
            this._ceStartFromMinimal.Size = new System.Drawing.Size(320, 18);
            this._ceStartFromMinimal.TabIndex = 0;
            this._ceStartFromMinimal.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _lblYAxisDisplay
            // 
            this._lblYAxisDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this._lblYAxisDisplay.Location = new System.Drawing.Point(6, 32);
            this._lblYAxisDisplay.Name = @"_lblYAxisDisplay";
            this._lblYAxisDisplay.Size = new System.Drawing.Size(110, 18);
            this._lblYAxisDisplay.TabIndex = 1;
            this._lblYAxisDisplay.ResourceID = @"AxisSettingsUC_lblYAxisDisplay_Text";
            // 
            // _cbYAxisDisplay
            // 
            this._cbYAxisDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this._cbYAxisDisplay.Location = new System.Drawing.Point(118, 30);
            this._cbYAxisDisplay.Name = @"_cbYAxisDisplay";
            this._cbYAxisDisplay.Size = new System.Drawing.Size(142, 20);
            this._cbYAxisDisplay.TabIndex = 2;
            this._cbYAxisDisplay.SelectedValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _ceVisibleGridLines
            // 
            this._ceVisibleGridLines.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this._ceVisibleGridLines.Location = new System.Drawing.Point(284, 30);
            this._ceVisibleGridLines.Checked = false;
            this._ceVisibleGridLines.Name = @"_ceVisibleGridLines";
            this._ceVisibleGridLines.ResourceID = @"AxisSettingsUC_ceVisibleGridLines_Text";
            this._ceVisibleGridLines.Size = new System.Drawing.Size(200, 18);
            this._ceVisibleGridLines.TabIndex = 3;
            this._ceVisibleGridLines.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _fucYAxisFont
            // 
            this._fucYAxisFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this._fucYAxisFont.Location = new System.Drawing.Point(6, 58);
            this._fucYAxisFont.Name = @"_fucYAxisFont";
            this._fucYAxisFont.Size = new System.Drawing.Size(310, 197);
            this._fucYAxisFont.TabIndex = 4;
            this._fucYAxisFont.EventEditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _ocYAxisOrientation
            // 
            this._ocYAxisOrientation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this._ocYAxisOrientation.Location = new System.Drawing.Point(322, 58);
            this._ocYAxisOrientation.Name = @"_ocYAxisOrientation";
            this._ocYAxisOrientation.OrientationType = global::FormsFramework.Windows.Forms.OrientationControlType.octLeft;
            this._ocYAxisOrientation.TabIndex = 5;
            this._ocYAxisOrientation.EventEditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // AxisSettingsUC
            // 
            this.Appearance.Options.UseBackColor = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._ceStartFromMinimal);
            this.Controls.Add(this._lblYAxisDisplay);
            this.Controls.Add(this._cbYAxisDisplay);
            this.Controls.Add(this._ceVisibleGridLines);
            this.Controls.Add(this._fucYAxisFont);
            this.Controls.Add(this._ocYAxisOrientation);
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MinimumSize = new System.Drawing.Size(463, 261);
            this.Name = @"AxisSettingsUC";
            ((System.ComponentModel.ISupportInitialize)(this._ceStartFromMinimal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceVisibleGridLines.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        private AdvancedCheckEdit _ceStartFromMinimal;
        private AdvancedLabel _lblYAxisDisplay;
        private AdvancedComboBox _cbYAxisDisplay;
        private AdvancedCheckEdit _ceVisibleGridLines;
        private FontUC _fucYAxisFont;
        private OrientationControl _ocYAxisOrientation;
    }
}
