/*
 * A find dialog that only gathers search options and does no searching itself. Find Next first
 * runs the mandatory check on the search text, then raises EventFindNext with the text, a
 * direction flag and the match-case state, so the subscriber does the search. Cancel sets
 * DialogResult.Cancel and closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms.Editors;

namespace FormsFramework.Windows.Forms
{
  public class FindForm : AdvancedForm
  {
    #region Events

    /// <summary>Událost - při hledání dalšího výskytu.</summary>
    public EventHandler<EventArgsFindNext> EventFindNext;

    #endregion

    private System.ComponentModel.IContainer components = null;
    private AdvancedLabel _lblFindText;
    private AdvancedTextEdit _txtFindText;
    private AdvancedGroupControl _gcDirection;
    private AdvancedRadioGroup _rgDirection;
    private CheckEdit _ceMatchCase;
    private AdvancedButton _btnFindNext;
    private AdvancedButton _btnCancel;

    public FindForm()
    {
      // Must come first, because the controls used below are created inside InitializeComponent
      // and are null until it runs.
      InitializeComponent();

      // Nastavení textů radio komponenty (0 = nahoru, 1 = dolů).
      _rgDirection.Properties.Items.AddRange(new RadioGroupItem[] { new RadioGroupItem(0, StringGet("FindForm_rbUp_Text")), new RadioGroupItem(1, StringGet("FindForm_rbDown_Text")) });
      _ceMatchCase.Properties.Caption = StringGet("FindForm_ceMatchCase_Text");

      // Nastavení kontrol.
      MandatoryControlsPrepare(new Control[] { _txtFindText });

      // Výchozí hodnoty.
      _rgDirection.EditValue = 1;

      // AcceptButton and CancelButton.
      AcceptButton = _btnFindNext;
      // Enter goes through _btnFindNext's Click handler, so it gets the same mandatory check as a
      // mouse click; Escape closes through _btnCancel.
      CancelButton = _btnCancel;
    }

    private void _txtFindText_TextChanged(object sender, EventArgs e)
    {
      ErrorsHide();
    }

    /// <summary>
    /// The direction flag is true only for radio value 1 (down), which is the constructor's
    /// default. The cast assumes EditValue holds an Int32. With no subscriber, nothing happens.
    /// </summary>
    private void FindNext()
    {
      // Pokud nějaký klient registroval tuto událost.
      // ===================================================================================
      if (EventFindNext != null)
        EventFindNext(this, new EventArgsFindNext(_txtFindText.Text, ((Int32)_rgDirection.EditValue == 1), _ceMatchCase.Checked));
    }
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._lblFindText = new AdvancedLabel();
      this._txtFindText = new AdvancedTextEdit();
      this._gcDirection = new AdvancedGroupControl();
      this._rgDirection = new AdvancedRadioGroup();
      this._ceMatchCase = new DevExpress.XtraEditors.CheckEdit();
      this._btnFindNext = new AdvancedButton();
      this._btnCancel = new AdvancedButton();
      ((System.ComponentModel.ISupportInitialize)(this._txtFindText.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcDirection)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._rgDirection.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceMatchCase.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // _lblFindText
      // 
      this._lblFindText.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left));
      this._lblFindText.AutoSize = false;
      this._lblFindText.Location = new System.Drawing.Point(9, 11);
      this._lblFindText.Name = "_lblFindText";
      this._lblFindText.ResourceID = "FindForm_lblFindText_Text";
      this._lblFindText.Size = new System.Drawing.Size(72, 13);
      this._lblFindText.TabIndex = 0;
      // 
      // _txtFindText
      // 
      this._txtFindText.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left));
      this._txtFindText.AutoSize = false;
      this._txtFindText.Location = new System.Drawing.Point(95, 9);
      this._txtFindText.Name = "_txtFindText";
      this._txtFindText.Size = new System.Drawing.Size(170, 20);
      this._txtFindText.TabIndex = 1;
      this._txtFindText.TextChanged += new EventHandler(this._txtFindText_TextChanged);
      // 
      // _rgDirection
      // 
      this._rgDirection.BackColor = this.BackColor;
      this._rgDirection.BorderStyle = BorderStyles.NoBorder;
      this._rgDirection.Dock = DockStyle.Fill;
      this._rgDirection.Location = new System.Drawing.Point(0, 0);
      this._rgDirection.Name = "_rgDirection";
      this._rgDirection.TabIndex = 0;
      // 
      // _gcDirection
      // 
      this._gcDirection.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left));
      this._gcDirection.Controls.Add(this._rgDirection);
      this._gcDirection.Location = new System.Drawing.Point(95, 32);
      this._gcDirection.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
      this._gcDirection.LookAndFeel.UseDefaultLookAndFeel = false;
      this._gcDirection.LookAndFeel.UseWindowsXPTheme = false;
      this._gcDirection.Name = "_gcDirection";
      this._gcDirection.ResourceID = "FindForm_gcDirection_Text";
      this._gcDirection.Size = new System.Drawing.Size(170, 45);
      this._gcDirection.TabIndex = 2;
      // 
      // _ceMatchCase
      // 
      this._ceMatchCase.Checked = false;
      this._ceMatchCase.Location = new System.Drawing.Point(9, 84);
      this._ceMatchCase.Name = "_ceMatchCase";
      this._ceMatchCase.Size = new System.Drawing.Size(160, 19);
      this._ceMatchCase.TabIndex = 3;
      // 
      // _btnFindNext
      // 
      this._btnFindNext.Location = new System.Drawing.Point(274, 8);
      this._btnFindNext.Name = "_btnFindNext";
      this._btnFindNext.ResourceID = "FindForm_btnFindNext_Text";
      this._btnFindNext.Size = new System.Drawing.Size(77, 22);
      this._btnFindNext.TabIndex = 4;
      this._btnFindNext.Click += new EventHandler(delegate(Object sender, EventArgs e)
      {
        if (MandatoryControlsCheck())
          FindNext();
      });
      // 
      // _btnCancel
      // 
      this._btnCancel.Location = new System.Drawing.Point(274, 34);
      this._btnCancel.Name = "_btnCancel";
      this._btnCancel.ResourceID = "FindForm_btnCancel_Text";
      this._btnCancel.Size = new System.Drawing.Size(77, 22);
      this._btnCancel.TabIndex = 5;
      this._btnCancel.Click += new EventHandler(delegate(Object sender, EventArgs e)
      {
        DialogResult = DialogResult.Cancel;
        Close();
      });
      // 
      // FindForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(360, 109);
      this.Controls.Add(this._lblFindText);
      this.Controls.Add(this._txtFindText);
      this.Controls.Add(this._gcDirection);
      this.Controls.Add(this._ceMatchCase);
      this.Controls.Add(this._btnFindNext);
      this.Controls.Add(this._btnCancel);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FindForm";
      this.ResourceID = "FindForm_FormCaption_Text";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.Manual;
      ((System.ComponentModel.ISupportInitialize)(this._txtFindText.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcDirection)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._rgDirection.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceMatchCase.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

  }
}
