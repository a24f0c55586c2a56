namespace LorsaZo.Windows.Forms.Highlight
{
    partial class GradientAdvSettingsUC
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this._ceBegin = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._ceCenter = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._ceEnd = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._seBegin = new DevExpress.XtraEditors.SpinEdit();
            this._seCenter = new DevExpress.XtraEditors.SpinEdit();
            this._seEnd = new DevExpress.XtraEditors.SpinEdit();
            this._deBegin = new DevExpress.XtraEditors.DateEdit();
            this._deCenter = new DevExpress.XtraEditors.DateEdit();
            this._deEnd = new DevExpress.XtraEditors.DateEdit();
            this._lblBeginPercent = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblCenterPercent = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblEndPercent = new FormsFramework.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this._ceBegin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceCenter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seBegin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seCenter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._deBegin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._deCenter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._deEnd.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _ceBegin
            // 
            this._ceBegin.Location = new System.Drawing.Point(8, 8);
            this._ceBegin.Name = "_ceBegin";
            this._ceBegin.ResourceID = "GradientAdvSettingsUC_CheckEdit_Begin";
            this._ceBegin.Size = new System.Drawing.Size(70, 19);
            this._ceBegin.TabIndex = 1;
            this._ceBegin.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _ceCenter
            // 
            this._ceCenter.Location = new System.Drawing.Point(8, 36);
            this._ceCenter.Name = "_ceCenter";
            this._ceCenter.ResourceID = "GradientAdvSettingsUC_CheckEdit_Center";
            this._ceCenter.Size = new System.Drawing.Size(70, 19);
            this._ceCenter.TabIndex = 3;
            this._ceCenter.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _ceEnd
            // 
            this._ceEnd.Location = new System.Drawing.Point(220, 8);
            this._ceEnd.Name = "_ceEnd";
            this._ceEnd.ResourceID = "GradientAdvSettingsUC_CheckEdit_End";
            this._ceEnd.Size = new System.Drawing.Size(60, 19);
            this._ceEnd.TabIndex = 5;
            this._ceEnd.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _seBegin
            // 
            this._seBegin.Enabled = false;
            this._seBegin.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._seBegin.Location = new System.Drawing.Point(80, 8);
            this._seBegin.Name = "_seBegin";
            this._seBegin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._seBegin.Size = new System.Drawing.Size(115, 8);
            this._seBegin.TabIndex = 2;
            this._seBegin.Properties.MinValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this._seBegin.Properties.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this._seBegin.Properties.Mask.UseMaskAsDisplayFormat = true;
            this._seBegin.Visible = false;
            this._seBegin.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _seCenter
            // 
            this._seCenter.Enabled = false;
            this._seCenter.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._seCenter.Location = new System.Drawing.Point(80, 36);
            this._seCenter.Name = "_seCenter";
            this._seCenter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._seCenter.Size = new System.Drawing.Size(115, 20);
            this._seCenter.TabIndex = 4;
            this._seCenter.Properties.MinValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this._seCenter.Properties.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this._seCenter.Properties.Mask.UseMaskAsDisplayFormat = true;
            this._seCenter.Visible = false;
            this._seCenter.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _seEnd
            // 
            this._seEnd.Enabled = false;
            this._seEnd.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._seEnd.Location = new System.Drawing.Point(280, 8);
            this._seEnd.Name = "_seEnd";
            this._seEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._seEnd.Size = new System.Drawing.Size(115, 20);
            this._seEnd.TabIndex = 6;
            this._seEnd.Properties.MinValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this._seEnd.Properties.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this._seEnd.Properties.Mask.UseMaskAsDisplayFormat = true;
            this._seEnd.Visible = false;
            this._seEnd.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _deBegin
            // 
            this._deBegin.Location = new System.Drawing.Point(80, 8);
            this._deBegin.Name = "_deBegin";
            this._deBegin.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._deBegin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._deBegin.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._deBegin.Size = new System.Drawing.Size(115, 20);
            this._deBegin.TabIndex = 2;
            this._deBegin.Properties.MinValue = new System.DateTime(((long)(0)));
            this._deBegin.Properties.MaxValue = System.DateTime.MaxValue;
            this._deBegin.Visible = false;
            this._deBegin.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _deCenter
            // 
            this._deCenter.Location = new System.Drawing.Point(80, 36);
            this._deCenter.Name = "_deCenter";
            this._deCenter.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._deCenter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._deCenter.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._deCenter.Size = new System.Drawing.Size(115, 20);
            this._deCenter.TabIndex = 4;
            this._deCenter.Properties.MinValue = new System.DateTime(((long)(0)));
            this._deCenter.Properties.MaxValue = System.DateTime.MaxValue;
            this._deCenter.Visible = false;
            this._deCenter.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _deEnd
            // 
            this._deEnd.Location = new System.Drawing.Point(280, 8);
            this._deEnd.Name = "_deEnd";
            this._deEnd.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._deEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._deEnd.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._deEnd.Size = new System.Drawing.Size(115, 20);
            this._deEnd.TabIndex = 6;
            this._deEnd.Properties.MinValue = new System.DateTime(((long)(0)));
            this._deEnd.Properties.MaxValue = System.DateTime.MaxValue;
            this._deEnd.Visible = false;
            this._deEnd.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            // 
            // _lblBeginPercent
            // 
            this._lblBeginPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblBeginPercent.Font = new System.Drawing.Font(this._lblBeginPercent.Font, System.Drawing.FontStyle.Bold);
            this._lblBeginPercent.IsResourceIDCustom = false;
            this._lblBeginPercent.Location = new System.Drawing.Point(198, 11);
            this._lblBeginPercent.Name = "_lblBeginPercent";
            this._lblBeginPercent.Reference = null;
            this._lblBeginPercent.ResourceID = "Common_Caption_Percent";
            this._lblBeginPercent.Size = new System.Drawing.Size(16, 13);
            this._lblBeginPercent.Visible = false;
            // 
            // _lblCenterPercent
            // 
            this._lblCenterPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblCenterPercent.Font = new System.Drawing.Font(this._lblCenterPercent.Font, System.Drawing.FontStyle.Bold);
            this._lblCenterPercent.IsResourceIDCustom = false;
            this._lblCenterPercent.Location = new System.Drawing.Point(198, 39);
            this._lblCenterPercent.Name = "_lblCenterPercent";
            this._lblCenterPercent.Reference = null;
            this._lblCenterPercent.ResourceID = "Common_Caption_Percent";
            this._lblCenterPercent.Size = new System.Drawing.Size(16, 13);
            this._lblCenterPercent.Visible = false;
            // 
            // _lblEndPercent
            // 
            this._lblEndPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblEndPercent.Font = new System.Drawing.Font(this._lblEndPercent.Font, System.Drawing.FontStyle.Bold);
            this._lblEndPercent.IsResourceIDCustom = false;
            this._lblEndPercent.Location = new System.Drawing.Point(398, 11);
            this._lblEndPercent.Name = "_lblEndPercent";
            this._lblEndPercent.Reference = null;
            this._lblEndPercent.ResourceID = "Common_Caption_Percent";
            this._lblEndPercent.Size = new System.Drawing.Size(16, 13);
            this._lblEndPercent.Visible = false;
            // 
            // GradientAdvSettingsUC
            // 
            this.Controls.Add(this._seBegin);
            this.Controls.Add(this._seCenter);
            this.Controls.Add(this._seEnd);
            this.Controls.Add(this._deBegin);
            this.Controls.Add(this._deCenter);
            this.Controls.Add(this._deEnd);
            this.Controls.Add(this._ceBegin);
            this.Controls.Add(this._ceCenter);
            this.Controls.Add(this._ceEnd);
            this.Controls.Add(this._lblBeginPercent);
            this.Controls.Add(this._lblCenterPercent);
            this.Controls.Add(this._lblEndPercent);
            this.Name = "GradientAdvSettingsUC";
            this.Size = new System.Drawing.Size(430, 64);
            ((System.ComponentModel.ISupportInitialize)(this._ceBegin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceCenter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seBegin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seCenter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._deBegin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._deCenter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._deEnd.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceBegin;
        private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceCenter;
        private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceEnd;
        private DevExpress.XtraEditors.SpinEdit _seBegin;
        private DevExpress.XtraEditors.SpinEdit _seCenter;
        private DevExpress.XtraEditors.SpinEdit _seEnd;
        private DevExpress.XtraEditors.DateEdit _deBegin;
        private DevExpress.XtraEditors.DateEdit _deCenter;
        private DevExpress.XtraEditors.DateEdit _deEnd;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblBeginPercent;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblCenterPercent;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblEndPercent;
    }
}
