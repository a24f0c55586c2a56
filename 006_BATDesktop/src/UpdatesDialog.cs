/*
 * Offers an optional minor update and an optional major update. Each non-null version fills its
 * panel's caption. A null version hides that panel and shrinks the form by the panel's height.
 * Either update button records the matching version, sets DialogResult to OK and closes the form.
 * Closing through the Cancel button leaves the selection null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;

public sealed class UpdatesDialog:AdvancedForm
{
    private Version _verResult = null;
    private Version _verMinor;
    private Version _verMajor;

    public UpdatesDialog(Version minor,Version major)
    {
        InitializeComponent();
        ResourceID = "UpdatesForm_Text";

        if ((_verMinor = minor) != null)
            _lblMinorUpdateCaption.Text = ResourceUtils.StringFormat(ResourceAssembly,
                "UpdatesForm_lblMinorUpdateCaption",_verMinor);
        else
        {
            // Example: with no minor version the form loses 72 pixels, and the major panel moves
            // to the top. If the major version is also null, the form shrinks by another 85, for
            // 157 in total.
            Size = new System.Drawing.Size(Width,Height-_pnlMinor.Height);
            _pnlMinor.Visible = false;
            _pnlMajor.Location = new System.Drawing.Point(0,0);
        }
        if ((_verMajor = major) != null)
            _lblMajorUpdateCaption.Text = ResourceUtils.StringFormat(ResourceAssembly,
                "UpdatesForm_lblMajorUpdateCaption",_verMajor);
        else
        {
            Size = new System.Drawing.Size(Width,Height-_pnlMajor.Height);
            _pnlMajor.Visible = false;
        }
    }

    private void _btnMajorUpdate_Click(object sender, EventArgs e)
    {
        // The selection must be stored before Close, so that callers reading GetSelectedVersion
        // after the dialog returns see it.
        _verResult = _verMajor;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// This returns null unless one of the update buttons was clicked.
    /// </summary>
    public Version GetSelectedVersion()
    {
        return _verResult;
    } 

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer

    private System.ComponentModel.IContainer components;
    private AdvancedButton _btnClose;
    private AdvancedPanel _pnlButtons;
    private AdvancedPanel _pnlMinor;
    private AdvancedButton _btnMinorUpdate;
    private AdvancedLabel _lblMinorUpdateCaption;
    private AdvancedLabel _lblMinorUpdateText;
    private AdvancedPanel _pnlMajor;
    private AdvancedButton _btnMajorUpdate;
    private AdvancedLabel _lblMajorUpdateCaption;
    private AdvancedLabel _lblMajorUpdateText;
    private AdvancedPanel _pnlContent;

    private void InitializeComponent()
    {
        this._pnlContent = new AdvancedPanel();
        this._pnlButtons = new AdvancedPanel();
        this._pnlMinor = new AdvancedPanel();
        this._lblMinorUpdateCaption = new AdvancedLabel();
        this._lblMinorUpdateText = new AdvancedLabel();
        this._btnClose = new AdvancedButton();
        this._btnMinorUpdate = new AdvancedButton();
        this._pnlMajor = new AdvancedPanel();
        this._lblMajorUpdateCaption = new AdvancedLabel();
        this._lblMajorUpdateText = new AdvancedLabel();
        this._btnMajorUpdate = new AdvancedButton();
        ((System.ComponentModel.ISupportInitialize)(this._pnlContent)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._pnlMajor)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._pnlMinor)).BeginInit();
        this._pnlContent.SuspendLayout();
        this._pnlMinor.SuspendLayout();
        this._pnlButtons.SuspendLayout();
        this.SuspendLayout();
        // 
        // _pnlButtons
        // 
        this._pnlButtons.Controls.Add(this._btnClose);
        this._pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
        this._pnlButtons.Size = new System.Drawing.Size(10, 30);
        this._pnlButtons.Name = "_pnlButtons";
        // 
        // _btnClose
        // 
        this._btnClose.Size = new System.Drawing.Size(75, 23);
        this._btnClose.Location = new System.Drawing.Point(372, 0);
        this._btnClose.ResourceID = "UpdatesForm_btnClose";
        this._btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        // 
        // _pnlContent
        // 
        this._pnlContent.Controls.Add(this._pnlMinor);
        this._pnlContent.Controls.Add(this._pnlMajor);
        this._pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
        this._pnlContent.Location = new System.Drawing.Point(0, 0);
        this._pnlContent.Name = "_pnlContent";
        this._pnlContent.Size = new System.Drawing.Size(457, 70);
        this._pnlContent.TabIndex = 1;
        // 
        // _pnlMinor
        // 
        this._pnlMinor.Controls.Add(this._lblMinorUpdateCaption);
        this._pnlMinor.Controls.Add(this._lblMinorUpdateText);
        this._pnlMinor.Controls.Add(this._btnMinorUpdate);
        this._pnlMinor.Dock = System.Windows.Forms.DockStyle.Top;
        this._pnlMinor.Name = "_pnlMinor";
        this._pnlMinor.Size = new System.Drawing.Size(457, 72);
        this._pnlMinor.TabIndex = 1;
        // 
        // _btnMinorUpdate
        // 
        this._btnMinorUpdate.Location = new System.Drawing.Point(12, 45);
        this._btnMinorUpdate.Size = new System.Drawing.Size(150, 23);
        this._btnMinorUpdate.ResourceID = "UpdatesForm_btnMinorUpdate";
        this._btnMinorUpdate.Click += new System.EventHandler((sender, e) =>
        {
            _verResult = _verMinor;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        });
        // 
        // _lblMinorUpdateCaption
        // 
        this._lblMinorUpdateCaption.Cursor = System.Windows.Forms.Cursors.Default;
        this._lblMinorUpdateCaption.IsResourceIDCustom = false;
        this._lblMinorUpdateCaption.IsRotated90CounterClockwise = false;
        this._lblMinorUpdateCaption.Location = new System.Drawing.Point(12, 7);
        this._lblMinorUpdateCaption.Name = "_lblMinorUpdateCaption";
        this._lblMinorUpdateCaption.Reference = null;
        this._lblMinorUpdateCaption.ResourceID = "UpdatesForm_lblMinorUpdateCaption";
        this._lblMinorUpdateCaption.Size = new System.Drawing.Size(422, 18);
        this._lblMinorUpdateCaption.TabIndex = 2;
        this._lblMinorUpdateCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        // 
        // _lblMinorUpdateText
        // 
        this._lblMinorUpdateText.Cursor = System.Windows.Forms.Cursors.Default;
        this._lblMinorUpdateText.IsResourceIDCustom = false;
        this._lblMinorUpdateText.IsRotated90CounterClockwise = false;
        this._lblMinorUpdateText.Location = new System.Drawing.Point(12, 25);
        this._lblMinorUpdateText.Name = "_lblMinorUpdateText";
        this._lblMinorUpdateText.Reference = null;
        this._lblMinorUpdateText.ResourceID = "UpdatesForm_lblMinorUpdateText";
        this._lblMinorUpdateText.Size = new System.Drawing.Size(422, 18);
        this._lblMinorUpdateText.TabIndex = 2;
        this._lblMinorUpdateText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        // 
        // _pnlMajor
        // 
        this._pnlMajor.Controls.Add(this._lblMajorUpdateCaption);
        this._pnlMajor.Controls.Add(this._lblMajorUpdateText);
        this._pnlMajor.Controls.Add(this._btnMajorUpdate);
        this._pnlMajor.Location = new System.Drawing.Point(0, 72);
        this._pnlMajor.Name = "_pnlMajor";
        this._pnlMajor.Size = new System.Drawing.Size(457, 85);
        this._pnlMajor.TabIndex = 1;
        this._pnlMajor.Dock = System.Windows.Forms.DockStyle.Top;
        // 
        // _btnMajorUpdate
        // 
        this._btnMajorUpdate.Location = new System.Drawing.Point(12, 60);
        this._btnMajorUpdate.Size = new System.Drawing.Size(150, 23);
        this._btnMajorUpdate.ResourceID = "UpdatesForm_btnMajorUpdate";
        this._btnMajorUpdate.Click += new System.EventHandler(this._btnMajorUpdate_Click);
        // 
        // _lblMajorUpdateCaption
        // 
        this._lblMajorUpdateCaption.Cursor = System.Windows.Forms.Cursors.Default;
        this._lblMajorUpdateCaption.IsResourceIDCustom = false;
        this._lblMajorUpdateCaption.IsRotated90CounterClockwise = false;
        this._lblMajorUpdateCaption.Location = new System.Drawing.Point(12, 4);
        this._lblMajorUpdateCaption.Name = "_lblMajorUpdateCaption";
        this._lblMajorUpdateCaption.Reference = null;
        this._lblMajorUpdateCaption.ResourceID = "UpdatesForm_lblMajorUpdateCaption";
        this._lblMajorUpdateCaption.Size = new System.Drawing.Size(422, 18);
        this._lblMajorUpdateCaption.TabIndex = 2;
        this._lblMajorUpdateCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        // 
        // _lblMajorUpdateText
        // 
        this._lblMajorUpdateText.Cursor = System.Windows.Forms.Cursors.Default;
        this._lblMajorUpdateText.IsResourceIDCustom = false;
        this._lblMajorUpdateText.IsRotated90CounterClockwise = false;
        this._lblMajorUpdateText.Location = new System.Drawing.Point(12, 24);
        this._lblMajorUpdateText.Name = "_lblMinorUpdateText";
        this._lblMajorUpdateText.Reference = null;
        this._lblMajorUpdateText.ResourceID = "UpdatesForm_lblMajorUpdateText";
        this._lblMajorUpdateText.Size = new System.Drawing.Size(440, 35);
        this._lblMajorUpdateText.TabIndex = 2;
        this._lblMajorUpdateText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        // 
        // UpdatesDialog
        // 
        this.CancelButton = this._btnClose;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(457, 195);
        this.Controls.Add(this._pnlContent);
        this.Controls.Add(this._pnlButtons);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "UpdatesForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "UpdatesForm [FormsFramework.Windows.Forms.AdvancedForm]";
        ((System.ComponentModel.ISupportInitialize)(this._pnlContent)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._pnlMajor)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._pnlMinor)).EndInit();
        this._pnlMinor.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion
}
