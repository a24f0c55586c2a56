/*
 * A WinForms user control that edits font settings (size, name, bold, italic, strikeout,
 * underline, and optionally text and back colors) and converts between its editors and a FontClass
 * object. The constructor builds the full designer layout and then trims it according to the
 * FontMode. Callers assign DataSource and call DataBind to fill the editors. ConfigurationBOGet
 * reads them back into a new FontClass, which ConfigurationGet saves under an XML node. Every
 * editor's change is forwarded through the single EventEditValueChanged event.
 */
namespace OlapFormsFramework.Windows.Forms
{
  using System;
  using System.Drawing;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Xml;
  using System.Windows.Forms;
  using System.ComponentModel;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Controls;
  using FormsFramework.Common;
  using FormsFramework.Windows.Forms;
  using FormsFramework.Windows.Forms.Editors;
  using OlapFormsFramework.Business;

  public class FontUC : FormsFramework.Windows.Forms.AdvancedUserControl
  {
    /// <summary>
    /// Key under which EventEditValueChanged handlers are stored in the inherited Events list, so
    /// no per-instance delegate field is needed.
    /// </summary>
    private static readonly object EventEditValueChangedKey = new object();

    private System.ComponentModel.IContainer components;
    private OlapFormsFramework.Business.FontClass fDataSource = null;
    /// <summary>
    /// Kept for ConfigurationGet, so the saved XML is written for the same mode the layout was
    /// built for.
    /// </summary>
    private readonly OlapFormsFramework.Business.FontMode fMode;

    private FormsFramework.Windows.Forms.AdvancedGroupControl _gcFont;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblColorBack;
    private DevExpress.XtraEditors.ColorEdit _ceBackColor;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblColorText;
    private DevExpress.XtraEditors.ColorEdit _ceTextColor;
    private FormsFramework.Windows.Forms.AdvancedPanel _pnlFormula;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblFontSize;
    private DevExpress.XtraEditors.SpinEdit _seFontSize;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblFontName;
    private FormsFramework.Windows.Forms.Editors.AdvancedComboBoxEdit _cbFontName;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblIsBold;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceIsBold;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblIsItalic;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceIsItalic;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblIsStrikeout;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceIsStrikeout;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblIsUnderline;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceIsUnderline;

    public FontUC(FontMode aMode)
      : base()
    {
      fMode = aMode;
      InitializeComponent();
      // Example: fmFont hides both color rows and moves the style panel from y=78 to y=26, so the
      // minimum height drops by 52, from 223 to 171. fmFontTextColor hides only the back-color
      // row, lifts the text-color row into its place and drops the height by 26, to 197. Any other
      // mode keeps the designer layout.
      switch (aMode)
      {
        case FontMode.fmFont:
          _lblColorBack.Visible = false;
          _ceBackColor.Visible = false;
          _lblColorText.Visible = false;
          _ceTextColor.Visible = false;
          _pnlFormula.Location = new Point(6, 26);
          _gcFont.MinimumSize = new Size(218, 171);
          this.MinimumSize = new Size(218, 171);
          break;
        case FontMode.fmFontTextColor:
          _lblColorBack.Visible = false;
          _ceBackColor.Visible = false;
          _lblColorText.Location = new Point(6, 28);
          _ceTextColor.Location = new Point(112, 26);
          _pnlFormula.Location = new Point(6, 52);
          _gcFont.MinimumSize = new Size(218, 197);
          this.MinimumSize = new Size(218, 197);
          break;
      }
      // Bound after InitializeComponent, which sets this DataSource to null.
      _cbFontName.Properties.DataSource = new FormsFramework.Common.Fonts();
      _cbFontName.Properties.DataBind();
    }

    private void OnEventEditValueChanged(object sender, EventArgs e)
    {
      // With no subscriber nothing happens; otherwise handlers receive this control as sender
      // rather than the inner editor that changed.
      if (Events[EventEditValueChangedKey] != null)
        ((EventHandler)Events[EventEditValueChangedKey]).Invoke(this, e);
    }

    public OlapFormsFramework.Business.FontClass ConfigurationBOGet()
    {
      // Hidden color editors are still read, so in reduced modes the colors are whatever they last
      // held.
      OlapFormsFramework.Business.FontClass getResult = new OlapFormsFramework.Business.FontClass();
      getResult.ColorBack = this._ceBackColor.Color;
      getResult.ColorText = this._ceTextColor.Color;
      // The spin editor's decimal value is truncated to int; the designer limits it to 1 through
      // 99.
      getResult.FontSize = (int)this._seFontSize.Value;
      // The cast requires EditValue to be a string or null.
      getResult.FontName = (string)this._cbFontName.EditValue;
      getResult.IsBold = this._ceIsBold.Checked;
      getResult.IsItalic = this._ceIsItalic.Checked;
      getResult.IsStrikeout = this._ceIsStrikeout.Checked;
      getResult.IsUnderline = this._ceIsUnderline.Checked;
      return getResult;
    }

    public System.Xml.XmlNode ConfigurationGet(System.Xml.XmlNode aParentNode)
    {
      OlapFormsFramework.Business.FontClass fontBO = this.ConfigurationBOGet();
      return fontBO.Save(aParentNode, this.fMode);
    }

    public void DataBind()
    {
      // Setting DataSource alone does not touch the editors; this call must follow it, and it does
      // nothing while no source is set.
      if (this.fDataSource == null)
        return;
      _ceBackColor.Color = this.fDataSource.ColorBack;
      _ceTextColor.Color = this.fDataSource.ColorText;
      _seFontSize.EditValue = this.fDataSource.FontSize;
      _cbFontName.EditValue = this.fDataSource.FontName;
      _ceIsBold.Checked = this.fDataSource.IsBold;
      _ceIsItalic.Checked = this.fDataSource.IsItalic;
      _ceIsStrikeout.Checked = this.fDataSource.IsStrikeout;
      _ceIsUnderline.Checked = this.fDataSource.IsUnderline;
    }

    public OlapFormsFramework.Business.FontClass DataSource
    {
      get { return this.fDataSource; }
      set { this.fDataSource = value; }
    }

    public event System.EventHandler EventEditValueChanged
    {
      add { Events.AddHandler(EventEditValueChangedKey, value); }
      remove { Events.RemoveHandler(EventEditValueChangedKey, value); }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Owned components are released only on an explicit Dispose, not from a finalizer.
      if (disposing)
        if (this.components != null)
          this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout with both color rows visible; the constructor trims it afterwards.
    /// </summary>
    private void InitializeComponent()
    {
      this._gcFont = new FormsFramework.Windows.Forms.AdvancedGroupControl();
      this._lblColorBack = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._ceBackColor = new DevExpress.XtraEditors.ColorEdit();
      this._lblColorText = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._ceTextColor = new DevExpress.XtraEditors.ColorEdit();
      this._pnlFormula = new FormsFramework.Windows.Forms.AdvancedPanel();
      this._lblFontSize = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._seFontSize = new DevExpress.XtraEditors.SpinEdit();
      this._lblFontName = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._cbFontName = new FormsFramework.Windows.Forms.Editors.AdvancedComboBoxEdit();
      this._lblIsBold = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._ceIsBold = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._lblIsItalic = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._ceIsItalic = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._lblIsStrikeout = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._ceIsStrikeout = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._lblIsUnderline = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._ceIsUnderline = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      ((System.ComponentModel.ISupportInitialize)(this._seFontSize.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._cbFontName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceIsBold.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceIsItalic.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceIsStrikeout.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceIsUnderline.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._pnlFormula)).BeginInit();
      this._pnlFormula.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._gcFont)).BeginInit();
      this._gcFont.SuspendLayout();
      this.SuspendLayout();
      //
      // _gcFont
      //
      this._gcFont.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gcFont.MinimumSize = new System.Drawing.Size(218, 223);
      this._gcFont.Controls.Add(this._lblColorBack);
      this._gcFont.Controls.Add(this._ceBackColor);
      this._gcFont.Controls.Add(this._lblColorText);
      this._gcFont.Controls.Add(this._ceTextColor);
      this._gcFont.Controls.Add(this._pnlFormula);
      this._gcFont.Location = new System.Drawing.Point(0, 0);
      this._gcFont.Name = "_gcFont";
      this._gcFont.TabIndex = 0;
      this._gcFont.ResourceID = "FontUC_gcFont_Text";
      //
      // _lblColorBack
      //
      this._lblColorBack.AutoSize = false;
      this._lblColorBack.Location = new System.Drawing.Point(6, 28);
      this._lblColorBack.Name = "_lblColorBack";
      this._lblColorBack.ResourceID = "FontUC_lblColorBack_Text";
      this._lblColorBack.Size = new System.Drawing.Size(100, 13);
      this._lblColorBack.TabIndex = 0;
      //
      // _ceBackColor
      //
      this._ceBackColor.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._ceBackColor.AutoSize = false;
      this._ceBackColor.Location = new System.Drawing.Point(112, 26);
      this._ceBackColor.Name = "_ceBackColor";
      this._ceBackColor.Size = new System.Drawing.Size(100, 20);
      this._ceBackColor.TabIndex = 1;
      this._ceBackColor.EditValueChanged += new System.EventHandler(this.OnEventEditValueChanged);
      //
      // _lblColorText
      //
      this._lblColorText.AutoSize = false;
      this._lblColorText.Location = new System.Drawing.Point(6, 54);
      this._lblColorText.Name = "_lblColorText";
      this._lblColorText.ResourceID = "FontUC_lblColorText_Text";
      this._lblColorText.Size = new System.Drawing.Size(100, 13);
      this._lblColorText.TabIndex = 2;
      //
      // _ceTextColor
      //
      this._ceTextColor.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._ceTextColor.AutoSize = false;
      this._ceTextColor.Location = new System.Drawing.Point(112, 52);
      this._ceTextColor.Name = "_ceTextColor";
      this._ceTextColor.Size = new System.Drawing.Size(100, 20);
      this._ceTextColor.TabIndex = 3;
      this._ceTextColor.EditValueChanged += new System.EventHandler(this.OnEventEditValueChanged);
      //
      // _pnlFormula
      //
      this._pnlFormula.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._pnlFormula.Controls.Add(this._lblFontSize);
      this._pnlFormula.Controls.Add(this._seFontSize);
      this._pnlFormula.Controls.Add(this._lblFontName);
      this._pnlFormula.Controls.Add(this._cbFontName);
      this._pnlFormula.Controls.Add(this._lblIsBold);
      this._pnlFormula.Controls.Add(this._ceIsBold);
      this._pnlFormula.Controls.Add(this._lblIsItalic);
      this._pnlFormula.Controls.Add(this._ceIsItalic);
      this._pnlFormula.Controls.Add(this._lblIsStrikeout);
      this._pnlFormula.Controls.Add(this._ceIsStrikeout);
      this._pnlFormula.Controls.Add(this._lblIsUnderline);
      this._pnlFormula.Controls.Add(this._ceIsUnderline);
      this._pnlFormula.Location = new System.Drawing.Point(6, 78);
      this._pnlFormula.Margin = new System.Windows.Forms.Padding(0);
      this._pnlFormula.Name = "_pnlFormula";
      this._pnlFormula.Padding = new System.Windows.Forms.Padding(5);
      this._pnlFormula.Size = new System.Drawing.Size(206, 139);
      this._pnlFormula.TabIndex = 4;
      //
      // _lblFontSize
      //
      this._lblFontSize.AutoSize = false;
      this._lblFontSize.Location = new System.Drawing.Point(0, 2);
      this._lblFontSize.Name = "_lblFontSize";
      this._lblFontSize.ResourceID = "FontUC_lblFontSize_Text";
      this._lblFontSize.Size = new System.Drawing.Size(100, 13);
      this._lblFontSize.TabIndex = 0;
      //
      // _seFontSize
      //
      this._seFontSize.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._seFontSize.AutoSize = false;
      this._seFontSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this._seFontSize.Location = new System.Drawing.Point(106, 0);
      this._seFontSize.Name = "_seFontSize";
      this._seFontSize.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      this._seFontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this._seFontSize.Size = new System.Drawing.Size(100, 20);
      this._seFontSize.Properties.Mask.EditMask = "D";
      this._seFontSize.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this._seFontSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._seFontSize.TabIndex = 1;
      this._seFontSize.EditValueChanged += new System.EventHandler(this.OnEventEditValueChanged);
      //
      // _lblFontName
      //
      this._lblFontName.AutoSize = false;
      this._lblFontName.Location = new System.Drawing.Point(0, 28);
      this._lblFontName.Name = "_lblFontName";
      this._lblFontName.ResourceID = "FontUC_lblFontName_Text";
      this._lblFontName.Size = new System.Drawing.Size(103, 13);
      this._lblFontName.TabIndex = 2;
      //
      // _cbFontName
      //
      this._cbFontName.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._cbFontName.Location = new System.Drawing.Point(106, 26);
      this._cbFontName.Name = "_cbFontName";
      this._cbFontName.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      this._cbFontName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this._cbFontName.Properties.DataSource = null;
      this._cbFontName.Size = new System.Drawing.Size(100, 20);
      this._cbFontName.TabIndex = 3;
      this._cbFontName.EditValueChanged += new System.EventHandler(this.OnEventEditValueChanged);
      //
      // _lblIsBold
      //
      this._lblIsBold.AutoSize = false;
      this._lblIsBold.Location = new System.Drawing.Point(0, 53);
      this._lblIsBold.Name = "_lblIsBold";
      this._lblIsBold.ResourceID = "FontUC_lblIsBold_Text";
      this._lblIsBold.Size = new System.Drawing.Size(100, 13);
      this._lblIsBold.TabIndex = 4;
      //
      // _ceIsBold
      //
      this._ceIsBold.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._ceIsBold.Checked = false;
      this._ceIsBold.Location = new System.Drawing.Point(106, 52);
      this._ceIsBold.Name = "_ceIsBold";
      this._ceIsBold.Size = new System.Drawing.Size(100, 18);
      this._ceIsBold.Text = null;
      this._ceIsBold.TabIndex = 5;
      this._ceIsBold.EditValueChanged += new System.EventHandler(this.OnEventEditValueChanged);
      //
      // _lblIsItalic
      //
      this._lblIsItalic.AutoSize = false;
      this._lblIsItalic.Location = new System.Drawing.Point(0, 76);
      this._lblIsItalic.Name = "_lblIsItalic";
      this._lblIsItalic.ResourceID = "FontUC_lblIsItalic_Text";
      this._lblIsItalic.Size = new System.Drawing.Size(100, 13);
      this._lblIsItalic.TabIndex = 6;
      //
      // _ceIsItalic
      //
      this._ceIsItalic.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._ceIsItalic.Checked = false;
      this._ceIsItalic.Location = new System.Drawing.Point(106, 75);
      this._ceIsItalic.Name = "_ceIsItalic";
      this._ceIsItalic.Size = new System.Drawing.Size(100, 18);
      this._ceIsItalic.Text = null;
      this._ceIsItalic.TabIndex = 7;
      this._ceIsItalic.EditValueChanged += new System.EventHandler(this.OnEventEditValueChanged);
      //
      // _lblIsStrikeout
      //
      this._lblIsStrikeout.AutoSize = false;
      this._lblIsStrikeout.Location = new System.Drawing.Point(0, 99);
      this._lblIsStrikeout.Name = "_lblIsStrikeout";
      this._lblIsStrikeout.ResourceID = "FontUC_lblIsStrikeout_Text";
      this._lblIsStrikeout.Size = new System.Drawing.Size(100, 13);
      this._lblIsStrikeout.TabIndex = 8;
      //
      // _ceIsStrikeout
      //
      this._ceIsStrikeout.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._ceIsStrikeout.Checked = false;
      this._ceIsStrikeout.Location = new System.Drawing.Point(106, 98);
      this._ceIsStrikeout.Name = "_ceIsStrikeout";
      this._ceIsStrikeout.Size = new System.Drawing.Size(100, 18);
      this._ceIsStrikeout.Text = null;
      this._ceIsStrikeout.TabIndex = 9;
      this._ceIsStrikeout.EditValueChanged += new System.EventHandler(this.OnEventEditValueChanged);
      //
      // _lblIsUnderline
      //
      this._lblIsUnderline.AutoSize = false;
      this._lblIsUnderline.Location = new System.Drawing.Point(0, 122);
      this._lblIsUnderline.Name = "_lblIsUnderline";
      this._lblIsUnderline.ResourceID = "FontUC_lblIsUnderline_Text";
      this._lblIsUnderline.Size = new System.Drawing.Size(100, 13);
      this._lblIsUnderline.TabIndex = 10;
      //
      // _ceIsUnderline
      //
      this._ceIsUnderline.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._ceIsUnderline.Checked = false;
      this._ceIsUnderline.Location = new System.Drawing.Point(106, 121);
      this._ceIsUnderline.Name = "_ceIsUnderline";
      this._ceIsUnderline.Size = new System.Drawing.Size(100, 18);
      this._ceIsUnderline.Text = null;
      this._ceIsUnderline.TabIndex = 11;
      this._ceIsUnderline.EditValueChanged += new System.EventHandler(this.OnEventEditValueChanged);
      //
      // FontUC
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._gcFont);
      this.Name = "FontUC";
      this.MinimumSize = new System.Drawing.Size(218, 223);
      ((System.ComponentModel.ISupportInitialize)(this._seFontSize.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._cbFontName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceIsBold.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceIsItalic.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceIsStrikeout.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceIsUnderline.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._pnlFormula)).EndInit();
      this._pnlFormula.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._gcFont)).EndInit();
      this._gcFont.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
