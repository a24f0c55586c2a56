/*
 * A modal dialog that edits a PrintData object's page margins, scaling and header and signature
 * texts, then previews or prints it. The constructor fills the controls from PrintData through
 * DataToUI. Before Preview and Print, ValidateMargins checks the four margin editors and
 * DataFromUI copies every control value back into the same PrintData. That object is then handed
 * to a PrintPreviewDialog or printed through ThreadExecute, and after a preview or a failed print
 * DataToUI reloads the controls from it. Printing errors go through ShowPrintError first; any it
 * does not show are logged and reported in the button handler's outer catch.
 */
namespace LorsaZo.Windows.Forms.Printing
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Printing;
  using System.Windows.Forms;

  using LorsaZo.Log;

  using DevExpress.Utils;
  using DevExpress.XtraEditors.Controls;

  using FormsFramework.Common.EventArguments;
  using FormsFramework.Windows.Forms;
  using FormsFramework.Windows.Forms.Editors;
  using FormsFramework.Windows.Forms.DMC;

  using FrameworkBase.Utils;
  using FrameworkBase.Log;

  using OlapFormsFramework.Windows.Forms.Grid.Printing;
  using OlapFormsFramework.Exceptions;

  /// <summary>
  /// Represents the form which print the grid.
  /// </summary>
  public sealed class PrintForm : AdvancedForm
  {
    #region Fields

    /// <summary>
    /// The one PrintData instance the form reads and writes. Both sync methods and every button
    /// action work on it, so the object passed to the constructor holds the edited settings
    /// afterwards.
    /// </summary>
    private readonly PrintData _printData;
    private IContainer components;
    private AdvancedGroupControl _gcMargins;
    private AdvancedLabel _lblMarginsBottom;
    private AdvancedLabel _lblMarginsTop;
    private AdvancedLabel _lblMarginsRight;
    private AdvancedLabel _lblMarginsLeft;
    private AdvancedComboBoxEdit _cbMarginsUnits;
    private AdvancedTextEdit _edMarginsBottom;
    private AdvancedTextEdit _edMarginsTop;
    private AdvancedTextEdit _edMarginsRight;
    private AdvancedTextEdit _edMarginsLeft;
    private AdvancedGroupControl _gcScaling;
    private DevExpress.XtraEditors.SpinEdit _seScalingHeight;
    private DevExpress.XtraEditors.SpinEdit _seScalingWidth;
    private AdvancedLabel _lblScalingHeight;
    private AdvancedLabel _lblScalingWidth;
    private AdvancedLabel _lblScalingFit;
    private AdvancedLabel _lblScalingScale;
    private DevExpress.XtraEditors.RadioGroup _rgScaling;
    private AdvancedComboBoxEdit _cbScalingScale;
    private ActionPanel _pnlButtons;
    private AdvancedGroupControl _gcHeader;
    private AdvancedTextEdit _edSignature;
    private AdvancedMemoEdit _medHeaderDescription;
    private AdvancedTextEdit _edHeaderPage;
    private AdvancedTextEdit _edHeaderComment;
    private AdvancedTextEdit _edHeaderReport;
    private DevExpress.XtraEditors.CheckEdit _chbSignature;
    private DevExpress.XtraEditors.CheckEdit _chbHeaderDescription;
    private DevExpress.XtraEditors.CheckEdit _chbHeaderComment;
    private DevExpress.XtraEditors.CheckEdit _chbHeaderPage;
    private DevExpress.XtraEditors.CheckEdit _chbHeaderReport;
    private AdvancedLabel _lblSignature;
    private AdvancedLabel _lblHeaderDescription;
    private AdvancedLabel _lblHeaderComment;
    private AdvancedLabel _lblHeaderPage;
    private AdvancedLabel _lblHeaderReport;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of the PrintForm class.
    /// </summary>
    /// <param name="aPrintData">The data that contains information for printing.</param>
    public PrintForm(PrintData aPrintData)
    {
      InitializeComponent();

      // The designer items are replaced by one item per PrintData.MarginUnits value, in the order
      // Enum.GetValues returns them. The casts in DataToUI and DataFromUI treat the combo index
      // and the enum value as the same number.
      this._cbMarginsUnits.Properties.Items.Clear();
      foreach (PrintData.MarginUnits unit in Enum.GetValues(typeof(PrintData.MarginUnits)))
      {
        this._cbMarginsUnits.Properties.Items.Add(FrameworkBase.Utils.ResourceUtils.StringGet(unit));
      }

      // Each margin editor's Tag holds the side its hint appears on. ValidateMargins and
      // MarginEdit_Enter cast Tag to ToolTipLocation, so any editor wired to them needs a Tag set
      // here.
      this._edMarginsLeft.Tag = DevExpress.Utils.ToolTipLocation.LeftCenter;
      this._edMarginsRight.Tag = DevExpress.Utils.ToolTipLocation.RightCenter;
      this._edMarginsTop.Tag = DevExpress.Utils.ToolTipLocation.TopCenter;
      this._edMarginsBottom.Tag = DevExpress.Utils.ToolTipLocation.BottomCenter;

      this._pnlButtons.ResourceAssembly = this.ResourceAssembly;
      this._pnlButtons.DataBind();
      // Enter and Esc on the form map to whichever buttons the bound panel reports as accept and
      // cancel.
      this.AcceptButton = this._pnlButtons.AcceptButton;
      this.CancelButton = this._pnlButtons.CancelButton;

      // Must be assigned before DataToUI, which reads every setting from this object.
      this._printData = aPrintData;
      this.DataToUI();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Releases unmanaged and managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Besides layout, this wires the behaviour handlers. Changing the margin unit rescales all
    /// four margin values by 2.54: index 0 divides, so 2.54 becomes 1.0, and any other index
    /// multiplies, so 1.0 becomes 2.54. Each header checkbox enables its own editor, the radio
    /// group switches between the scale and page-count editors, and panel clicks go to
    /// PnlButtons_EventButtonClick. The page-count spinners accept 1 to 999.
    /// </summary>
    private void InitializeComponent()
    {
      this._gcMargins = new AdvancedGroupControl();
      this._lblMarginsBottom = new AdvancedLabel();
      this._lblMarginsTop = new AdvancedLabel();
      this._lblMarginsRight = new AdvancedLabel();
      this._lblMarginsLeft = new AdvancedLabel();
      this._cbMarginsUnits = new AdvancedComboBoxEdit();
      this._edMarginsBottom = new AdvancedTextEdit();
      this._edMarginsTop = new AdvancedTextEdit();
      this._edMarginsRight = new AdvancedTextEdit();
      this._edMarginsLeft = new AdvancedTextEdit();

      this._gcScaling = new AdvancedGroupControl();
      this._rgScaling = new DevExpress.XtraEditors.RadioGroup();
      this._seScalingHeight = new DevExpress.XtraEditors.SpinEdit();
      this._seScalingWidth = new DevExpress.XtraEditors.SpinEdit();
      this._lblScalingHeight = new AdvancedLabel();
      this._lblScalingWidth = new AdvancedLabel();
      this._lblScalingFit = new AdvancedLabel();
      this._lblScalingScale = new AdvancedLabel();
      this._cbScalingScale = new AdvancedComboBoxEdit();

      this._pnlButtons = new ActionPanel();

      this._gcHeader = new AdvancedGroupControl();
      this._edSignature = new AdvancedTextEdit();
      this._medHeaderDescription = new AdvancedMemoEdit();
      this._edHeaderPage = new AdvancedTextEdit();
      this._edHeaderComment = new AdvancedTextEdit();
      this._edHeaderReport = new AdvancedTextEdit();
      this._chbSignature = new DevExpress.XtraEditors.CheckEdit();
      this._chbHeaderDescription = new DevExpress.XtraEditors.CheckEdit();
      this._chbHeaderComment = new DevExpress.XtraEditors.CheckEdit();
      this._chbHeaderPage = new DevExpress.XtraEditors.CheckEdit();
      this._chbHeaderReport = new DevExpress.XtraEditors.CheckEdit();
      this._lblSignature = new AdvancedLabel();
      this._lblHeaderDescription = new AdvancedLabel();
      this._lblHeaderComment = new AdvancedLabel();
      this._lblHeaderPage = new AdvancedLabel();
      this._lblHeaderReport = new AdvancedLabel();

      ((ISupportInitialize)this._gcMargins).BeginInit();
      this._gcMargins.SuspendLayout();
      this._cbMarginsUnits.Properties.BeginInit();
      this._edMarginsBottom.Properties.BeginInit();
      this._edMarginsTop.Properties.BeginInit();
      this._edMarginsRight.Properties.BeginInit();
      this._edMarginsLeft.Properties.BeginInit();
      ((ISupportInitialize)this._gcScaling).BeginInit();
      this._gcScaling.SuspendLayout();
      this._cbScalingScale.Properties.BeginInit();
      this._rgScaling.Properties.BeginInit();
      this._seScalingHeight.Properties.BeginInit();
      this._seScalingWidth.Properties.BeginInit();
      ((ISupportInitialize)this._pnlButtons).BeginInit();
      this._pnlButtons.SuspendLayout();
      ((ISupportInitialize)this._gcHeader).BeginInit();
      this._gcHeader.SuspendLayout();
      this._edSignature.Properties.BeginInit();
      this._medHeaderDescription.Properties.BeginInit();
      this._edHeaderPage.Properties.BeginInit();
      this._edHeaderComment.Properties.BeginInit();
      this._edHeaderReport.Properties.BeginInit();
      this._chbSignature.Properties.BeginInit();
      this._chbHeaderDescription.Properties.BeginInit();
      this._chbHeaderComment.Properties.BeginInit();
      this._chbHeaderPage.Properties.BeginInit();
      this._chbHeaderReport.Properties.BeginInit();
      this.SuspendLayout();

      //
      // _gcMargins
      //
      this._gcMargins.Controls.Add(this._cbMarginsUnits);
      this._gcMargins.Controls.Add(this._edMarginsBottom);
      this._gcMargins.Controls.Add(this._edMarginsTop);
      this._gcMargins.Controls.Add(this._edMarginsRight);
      this._gcMargins.Controls.Add(this._edMarginsLeft);
      this._gcMargins.Controls.Add(this._lblMarginsBottom);
      this._gcMargins.Controls.Add(this._lblMarginsTop);
      this._gcMargins.Controls.Add(this._lblMarginsRight);
      this._gcMargins.Controls.Add(this._lblMarginsLeft);
      this._gcMargins.Dock = DockStyle.Top;
      this._gcMargins.Location = new System.Drawing.Point(0, 0);
      this._gcMargins.Name = "_gcMargins";
      this._gcMargins.ResourceID = "PrintForm_gcMargins_Text";
      this._gcMargins.Size = new System.Drawing.Size(392, 127);
      this._gcMargins.TabIndex = 1;
      //
      // _cbMarginsUnits
      //
      this._cbMarginsUnits.EditValue = "Centimeters";
      this._cbMarginsUnits.Location = new System.Drawing.Point(149, 62);
      this._cbMarginsUnits.Name = "_cbMarginsUnits";
      this._cbMarginsUnits.Properties.AllowNullInput = DefaultBoolean.False;
      this._cbMarginsUnits.Properties.Appearance.Options.UseTextOptions = true;
      this._cbMarginsUnits.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
      this._cbMarginsUnits.Properties.Appearance.TextOptions.VAlignment = VertAlignment.Center;
      this._cbMarginsUnits.Properties.Buttons.AddRange(new EditorButton[] {
      new EditorButton(ButtonPredefines.Combo)});
      this._cbMarginsUnits.Properties.Items.AddRange(new object[] {
      "Inches",
      "Centimeters"});
      this._cbMarginsUnits.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
      this._cbMarginsUnits.SelectedIndexChanged += (sender, e) =>
      {
        if (this._cbMarginsUnits.SelectedIndex == 0)
        {
          this._edMarginsLeft.EditValue = Convert.ToSingle(this._edMarginsLeft.EditValue) / 2.54f;
          this._edMarginsRight.EditValue = Convert.ToSingle(this._edMarginsRight.EditValue) / 2.54f;
          this._edMarginsTop.EditValue = Convert.ToSingle(this._edMarginsTop.EditValue) / 2.54f;
          this._edMarginsBottom.EditValue = Convert.ToSingle(this._edMarginsBottom.EditValue) / 2.54f;
        }
        else
        {
          this._edMarginsLeft.EditValue = Convert.ToSingle(this._edMarginsLeft.EditValue) * 2.54f;
          this._edMarginsRight.EditValue = Convert.ToSingle(this._edMarginsRight.EditValue) * 2.54f;
          this._edMarginsTop.EditValue = Convert.ToSingle(this._edMarginsTop.EditValue) * 2.54f;
          this._edMarginsBottom.EditValue = Convert.ToSingle(this._edMarginsBottom.EditValue) * 2.54f;
        }
      };
      this._cbMarginsUnits.Size = new System.Drawing.Size(100, 20);
      this._cbMarginsUnits.TabIndex = 0;
      //
      // _edMarginsBottom
      //
      this._edMarginsBottom.EditValue = 1.27;
      this._edMarginsBottom.Enter += this.MarginEdit_Enter;
      this._edMarginsBottom.EnterMoveNextControl = true;
      this._edMarginsBottom.Location = new System.Drawing.Point(149, 88);
      this._edMarginsBottom.Name = "_edMarginsBottom";
      this._edMarginsBottom.Properties.Appearance.Options.UseTextOptions = true;
      this._edMarginsBottom.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
      this._edMarginsBottom.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this._edMarginsBottom.Size = new System.Drawing.Size(100, 20);
      this._edMarginsBottom.TabIndex = 8;
      //
      // _edMarginsTop
      //
      this._edMarginsTop.EditValue = 1.27;
      this._edMarginsTop.Enter += this.MarginEdit_Enter;
      this._edMarginsTop.EnterMoveNextControl = true;
      this._edMarginsTop.Location = new System.Drawing.Point(149, 36);
      this._edMarginsTop.Name = "_edMarginsTop";
      this._edMarginsTop.Properties.Appearance.Options.UseTextOptions = true;
      this._edMarginsTop.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
      this._edMarginsTop.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this._edMarginsTop.Size = new System.Drawing.Size(100, 20);
      this._edMarginsTop.TabIndex = 6;
      //
      // _edMarginsRight
      //
      this._edMarginsRight.EditValue = 1.27;
      this._edMarginsRight.Enter += this.MarginEdit_Enter;
      this._edMarginsRight.EnterMoveNextControl = true;
      this._edMarginsRight.Location = new System.Drawing.Point(255, 62);
      this._edMarginsRight.Name = "_edMarginsRight";
      this._edMarginsRight.Properties.Appearance.Options.UseTextOptions = true;
      this._edMarginsRight.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
      this._edMarginsRight.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this._edMarginsRight.Size = new System.Drawing.Size(75, 20);
      this._edMarginsRight.TabIndex = 4;
      //
      // _edMarginsLeft
      //
      this._edMarginsLeft.EditValue = 2.54;
      this._edMarginsLeft.Enter += this.MarginEdit_Enter;
      this._edMarginsLeft.EnterMoveNextControl = true;
      this._edMarginsLeft.Location = new System.Drawing.Point(68, 62);
      this._edMarginsLeft.Name = "_edMarginsLeft";
      this._edMarginsLeft.Properties.Appearance.Options.UseTextOptions = true;
      this._edMarginsLeft.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
      this._edMarginsLeft.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this._edMarginsLeft.Size = new System.Drawing.Size(75, 20);
      this._edMarginsLeft.TabIndex = 2;
      //
      // _lblMarginsBottom
      //
      this._lblMarginsBottom.Location = new System.Drawing.Point(149, 111);
      this._lblMarginsBottom.Name = "_lblMarginsBottom";
      this._lblMarginsBottom.ResourceID = "PrintForm_lblMarginsBottom_Text";
      this._lblMarginsBottom.Size = new System.Drawing.Size(100, 13);
      this._lblMarginsBottom.TabIndex = 7;
      this._lblMarginsBottom.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      //
      // _lblMarginsTop
      //
      this._lblMarginsTop.Location = new System.Drawing.Point(149, 20);
      this._lblMarginsTop.Name = "_lblMarginsTop";
      this._lblMarginsTop.ResourceID = "PrintForm_lblMarginsTop_Text";
      this._lblMarginsTop.Size = new System.Drawing.Size(100, 13);
      this._lblMarginsTop.TabIndex = 5;
      this._lblMarginsTop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      //
      // _lblMarginsRight
      //
      this._lblMarginsRight.Location = new System.Drawing.Point(336, 65);
      this._lblMarginsRight.Name = "_lblMarginsRight";
      this._lblMarginsRight.ResourceID = "PrintForm_lblMarginsRight_Text";
      this._lblMarginsRight.Size = new System.Drawing.Size(50, 13);
      this._lblMarginsRight.TabIndex = 3;
      this._lblMarginsRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // _lblMarginsLeft
      //
      this._lblMarginsLeft.Location = new System.Drawing.Point(12, 65);
      this._lblMarginsLeft.Name = "_lblMarginsLeft";
      this._lblMarginsLeft.ResourceID = "PrintForm_lblMarginsLeft_Text";
      this._lblMarginsLeft.Size = new System.Drawing.Size(50, 13);
      this._lblMarginsLeft.TabIndex = 1;
      this._lblMarginsLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      //
      // _gcScaling
      //
      this._gcScaling.Controls.Add(this._cbScalingScale);
      this._gcScaling.Controls.Add(this._rgScaling);
      this._gcScaling.Controls.Add(this._seScalingHeight);
      this._gcScaling.Controls.Add(this._seScalingWidth);
      this._gcScaling.Controls.Add(this._lblScalingHeight);
      this._gcScaling.Controls.Add(this._lblScalingWidth);
      this._gcScaling.Controls.Add(this._lblScalingFit);
      this._gcScaling.Controls.Add(this._lblScalingScale);
      this._gcScaling.Dock = DockStyle.Top;
      this._gcScaling.Location = new System.Drawing.Point(0, 127);
      this._gcScaling.Name = "_gcScaling";
      this._gcScaling.ResourceID = "PrintForm_gcScaling_Text";
      this._gcScaling.Size = new System.Drawing.Size(392, 103);
      this._gcScaling.TabIndex = 2;
      //
      // _cbScalingScale
      //
      this._cbScalingScale.EditValue = "100%";
      this._cbScalingScale.EnterMoveNextControl = true;
      this._cbScalingScale.Location = new System.Drawing.Point(122, 26);
      this._cbScalingScale.Name = "_cbScalingScale";
      this._cbScalingScale.Properties.AllowNullInput = DefaultBoolean.False;
      this._cbScalingScale.Properties.Buttons.AddRange(new EditorButton[] {
      new EditorButton(ButtonPredefines.Combo)});
      this._cbScalingScale.Properties.Items.AddRange(new object[] {
      "50%",
      "75%",
      "100%",
      "150%",
      "200%",
      "300%",
      "400%"});
      this._cbScalingScale.Properties.Mask.EditMask = "999%";
      this._cbScalingScale.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
      this._cbScalingScale.Size = new System.Drawing.Size(75, 20);
      this._cbScalingScale.TabIndex = 2;
      //
      // _rgScaling
      //
      this._rgScaling.Location = new System.Drawing.Point(93, 21);
      this._rgScaling.Name = "_rgScaling";
      this._rgScaling.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._rgScaling.Properties.Appearance.Options.UseBackColor = true;
      this._rgScaling.Properties.BorderStyle = BorderStyles.NoBorder;
      this._rgScaling.Properties.Items.AddRange(new RadioGroupItem[] {
      new RadioGroupItem(),
      new RadioGroupItem()});
      this._rgScaling.Size = new System.Drawing.Size(23, 56);
      this._rgScaling.SelectedIndexChanged += this.RgScaling_SelectedIndexChanged;
      this._rgScaling.Properties.GlyphAlignment = HorzAlignment.Center;
      this._rgScaling.TabIndex = 0;
      //
      // _seScalingHeight
      //
      this._seScalingHeight.EditValue = new decimal(new int[] {
      1,
      0,
      0,
      0});
      this._seScalingHeight.Enabled = false;
      this._seScalingHeight.EnterMoveNextControl = true;
      this._seScalingHeight.Location = new System.Drawing.Point(122, 78);
      this._seScalingHeight.Name = "_seScalingHeight";
      this._seScalingHeight.Properties.Appearance.Options.UseTextOptions = true;
      this._seScalingHeight.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._seScalingHeight.Properties.AppearanceDisabled.Options.UseTextOptions = true;
      this._seScalingHeight.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._seScalingHeight.Properties.AppearanceFocused.Options.UseTextOptions = true;
      this._seScalingHeight.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._seScalingHeight.Properties.Buttons.AddRange(new EditorButton[] {
      new EditorButton()});
      this._seScalingHeight.Properties.Mask.EditMask = "D";
      this._seScalingHeight.Properties.MaxValue = new decimal(new int[] {
      999,
      0,
      0,
      0});
      this._seScalingHeight.Properties.MinValue = new decimal(new int[] {
      1,
      0,
      0,
      0});
      this._seScalingHeight.Size = new System.Drawing.Size(75, 20);
      this._seScalingHeight.TabIndex = 6;
      //
      // _seScalingWidth
      //
      this._seScalingWidth.EditValue = new decimal(new int[] {
      1,
      0,
      0,
      0});
      this._seScalingWidth.Enabled = false;
      this._seScalingWidth.EnterMoveNextControl = true;
      this._seScalingWidth.Location = new System.Drawing.Point(122, 52);
      this._seScalingWidth.Name = "_seScalingWidth";
      this._seScalingWidth.Properties.Appearance.Options.UseTextOptions = true;
      this._seScalingWidth.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._seScalingWidth.Properties.AppearanceDisabled.Options.UseTextOptions = true;
      this._seScalingWidth.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._seScalingWidth.Properties.AppearanceFocused.Options.UseTextOptions = true;
      this._seScalingWidth.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._seScalingWidth.Properties.Buttons.AddRange(new EditorButton[] {
      new EditorButton()});
      this._seScalingWidth.Properties.Mask.EditMask = "D";
      this._seScalingWidth.Properties.MaxValue = new decimal(new int[] {
      999,
      0,
      0,
      0});
      this._seScalingWidth.Properties.MinValue = new decimal(new int[] {
      1,
      0,
      0,
      0});
      this._seScalingWidth.Size = new System.Drawing.Size(75, 20);
      this._seScalingWidth.TabIndex = 4;
      //
      // _lblScalingHeight
      //
      this._lblScalingHeight.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._lblScalingHeight.Enabled = false;
      this._lblScalingHeight.Location = new System.Drawing.Point(203, 81);
      this._lblScalingHeight.Name = "_lblScalingHeight";
      this._lblScalingHeight.ResourceID = "PrintForm_lblScalingHeight_Text";
      this._lblScalingHeight.Size = new System.Drawing.Size(177, 13);
      this._lblScalingHeight.TabIndex = 7;
      //
      // _lblScalingWidth
      //
      this._lblScalingWidth.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._lblScalingWidth.Enabled = false;
      this._lblScalingWidth.Location = new System.Drawing.Point(203, 55);
      this._lblScalingWidth.Name = "_lblScalingWidth";
      this._lblScalingWidth.ResourceID = "PrintForm_lblScalingWidth_Text";
      this._lblScalingWidth.Size = new System.Drawing.Size(177, 13);
      this._lblScalingWidth.TabIndex = 5;
      //
      // _lblScalingFit
      //
      this._lblScalingFit.Location = new System.Drawing.Point(12, 55);
      this._lblScalingFit.Name = "_lblScalingFit";
      this._lblScalingFit.ResourceID = "PrintForm_lblScalingFit_Text";
      this._lblScalingFit.Size = new System.Drawing.Size(75, 13);
      this._lblScalingFit.TabIndex = 3;
      //
      // _lblScalingScale
      //
      this._lblScalingScale.Location = new System.Drawing.Point(12, 29);
      this._lblScalingScale.Name = "_lblScalingScale";
      this._lblScalingScale.ResourceID = "PrintForm_lblScalingScale_Text";
      this._lblScalingScale.Size = new System.Drawing.Size(75, 13);
      this._lblScalingScale.TabIndex = 1;
      //
      // _pnlButtons
      //
      this._pnlButtons.ConfigurationFile = "Windows.Forms.Printing.Config.PrintForm.xml";
      this._pnlButtons.Dock = DockStyle.Bottom;
      this._pnlButtons.Location = new System.Drawing.Point(0, 439);
      this._pnlButtons.Name = "_pnlButtons";
      this._pnlButtons.Size = new System.Drawing.Size(392, 34);
      this._pnlButtons.TabIndex = 0;
      this._pnlButtons.EventButtonClick += this.PnlButtons_EventButtonClick;
      //
      // _gcHeader
      //
      this._gcHeader.Controls.Add(this._edSignature);
      this._gcHeader.Controls.Add(this._medHeaderDescription);
      this._gcHeader.Controls.Add(this._edHeaderPage);
      this._gcHeader.Controls.Add(this._edHeaderComment);
      this._gcHeader.Controls.Add(this._edHeaderReport);
      this._gcHeader.Controls.Add(this._chbSignature);
      this._gcHeader.Controls.Add(this._chbHeaderDescription);
      this._gcHeader.Controls.Add(this._chbHeaderComment);
      this._gcHeader.Controls.Add(this._chbHeaderPage);
      this._gcHeader.Controls.Add(this._chbHeaderReport);
      this._gcHeader.Controls.Add(this._lblSignature);
      this._gcHeader.Controls.Add(this._lblHeaderDescription);
      this._gcHeader.Controls.Add(this._lblHeaderComment);
      this._gcHeader.Controls.Add(this._lblHeaderPage);
      this._gcHeader.Controls.Add(this._lblHeaderReport);
      this._gcHeader.Dock = DockStyle.Fill;
      this._gcHeader.Location = new System.Drawing.Point(0, 230);
      this._gcHeader.Name = "_gcHeader";
      this._gcHeader.ResourceID = "PrintForm_gcHeader_Text";
      this._gcHeader.Size = new System.Drawing.Size(392, 235);
      this._gcHeader.TabIndex = 3;
      //
      // _edSignature
      //
      this._edSignature.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._edSignature.EditValue = "";
      this._edSignature.Enabled = false;
      this._edSignature.EnterMoveNextControl = true;
      this._edSignature.Location = new System.Drawing.Point(119, 208);
      this._edSignature.Name = "_edSignature";
      this._edSignature.Properties.MaxLength = 1024;
      this._edSignature.Size = new System.Drawing.Size(261, 20);
      this._edSignature.TabIndex = 14;
      //
      // _medHeaderDescription
      //
      this._medHeaderDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._medHeaderDescription.EditValue = "";
      this._medHeaderDescription.Enabled = false;
      this._medHeaderDescription.Location = new System.Drawing.Point(119, 100);
      this._medHeaderDescription.Name = "_medHeaderDescription";
      this._medHeaderDescription.Properties.MaxLength = 4096;
      this._medHeaderDescription.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this._medHeaderDescription.Properties.WordWrap = false;
      this._medHeaderDescription.Size = new System.Drawing.Size(261, 102);
      this._medHeaderDescription.TabIndex = 11;
      //
      // _edHeaderPage
      //
      this._edHeaderPage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._edHeaderPage.EditValue = "";
      this._edHeaderPage.Enabled = false;
      this._edHeaderPage.EnterMoveNextControl = true;
      this._edHeaderPage.Location = new System.Drawing.Point(119, 49);
      this._edHeaderPage.Name = "_edHeaderPage";
      this._edHeaderPage.Properties.MaxLength = 1024;
      this._edHeaderPage.Size = new System.Drawing.Size(261, 20);
      this._edHeaderPage.TabIndex = 5;
      //
      // _edHeaderComment
      //
      this._edHeaderComment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._edHeaderComment.EditValue = "";
      this._edHeaderComment.Enabled = false;
      this._edHeaderComment.EnterMoveNextControl = true;
      this._edHeaderComment.Location = new System.Drawing.Point(119, 74);
      this._edHeaderComment.Name = "_edHeaderComment";
      this._edHeaderComment.Properties.MaxLength = 1024;
      this._edHeaderComment.Size = new System.Drawing.Size(261, 20);
      this._edHeaderComment.TabIndex = 8;
      //
      // _edHeaderReport
      //
      this._edHeaderReport.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._edHeaderReport.EditValue = "";
      this._edHeaderReport.Enabled = false;
      this._edHeaderReport.EnterMoveNextControl = true;
      this._edHeaderReport.Location = new System.Drawing.Point(119, 23);
      this._edHeaderReport.Name = "_edHeaderReport";
      this._edHeaderReport.Properties.MaxLength = 1024;
      this._edHeaderReport.Size = new System.Drawing.Size(261, 20);
      this._edHeaderReport.TabIndex = 2;
      //
      // _chbSignature
      //
      this._chbSignature.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this._chbSignature.Location = new System.Drawing.Point(93, 209);
      this._chbSignature.Name = "_chbSignature";
      this._chbSignature.Properties.Caption = "";
      this._chbSignature.Size = new System.Drawing.Size(20, 19);
      this._chbSignature.TabIndex = 12;
      this._chbSignature.CheckedChanged += (sender, e) =>
      {
        this._edSignature.Enabled = this._chbSignature.Checked;
      };
      //
      // _chbHeaderDescription
      //
      this._chbHeaderDescription.Location = new System.Drawing.Point(93, 100);
      this._chbHeaderDescription.Name = "_chbHeaderDescription";
      this._chbHeaderDescription.Properties.Caption = "";
      this._chbHeaderDescription.Size = new System.Drawing.Size(20, 19);
      this._chbHeaderDescription.TabIndex = 9;
      this._chbHeaderDescription.CheckedChanged += (sender, e) =>
      {
        this._medHeaderDescription.Enabled = this._chbHeaderDescription.Checked;
      };
      //
      // _chbHeaderComment
      //
      this._chbHeaderComment.Location = new System.Drawing.Point(93, 75);
      this._chbHeaderComment.Name = "_chbHeaderComment";
      this._chbHeaderComment.Properties.Caption = "";
      this._chbHeaderComment.Size = new System.Drawing.Size(20, 19);
      this._chbHeaderComment.TabIndex = 6;
      this._chbHeaderComment.CheckedChanged += (sender, e) =>
      {
        this._edHeaderComment.Enabled = this._chbHeaderComment.Checked;
      };
      //
      // _chbHeaderPage
      //
      this._chbHeaderPage.Location = new System.Drawing.Point(93, 50);
      this._chbHeaderPage.Name = "_chbHeaderPage";
      this._chbHeaderPage.Properties.Caption = "";
      this._chbHeaderPage.Size = new System.Drawing.Size(20, 19);
      this._chbHeaderPage.TabIndex = 3;
      this._chbHeaderPage.CheckedChanged += this.ChbHeaderPage_CheckedChanged;
      //
      // _chbHeaderReport
      //
      this._chbHeaderReport.Location = new System.Drawing.Point(93, 24);
      this._chbHeaderReport.Name = "_chbHeaderReport";
      this._chbHeaderReport.Properties.Caption = "";
      this._chbHeaderReport.Size = new System.Drawing.Size(20, 19);
      this._chbHeaderReport.TabIndex = 0;
      this._chbHeaderReport.CheckedChanged += this.ChbHeaderReport_CheckedChanged;
      //
      // _lblSignature
      //
      this._lblSignature.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this._lblSignature.Location = new System.Drawing.Point(12, 211);
      this._lblSignature.Name = "_lblSignature";
      this._lblSignature.ResourceID = "PrintForm_lblSignature_Text";
      this._lblSignature.Size = new System.Drawing.Size(75, 13);
      this._lblSignature.TabIndex = 13;
      //
      // _lblHeaderDescription
      //
      this._lblHeaderDescription.Location = new System.Drawing.Point(12, 102);
      this._lblHeaderDescription.Name = "_lblHeaderDescription";
      this._lblHeaderDescription.ResourceID = "PrintForm_lblHeaderDescription_Text";
      this._lblHeaderDescription.Size = new System.Drawing.Size(75, 13);
      this._lblHeaderDescription.TabIndex = 10;
      //
      // _lblHeaderComment
      //
      this._lblHeaderComment.Location = new System.Drawing.Point(12, 77);
      this._lblHeaderComment.Name = "_lblHeaderComment";
      this._lblHeaderComment.ResourceID = "PrintForm_lblHeaderComment_Text";
      this._lblHeaderComment.Size = new System.Drawing.Size(75, 13);
      this._lblHeaderComment.TabIndex = 7;
      //
      // _lblHeaderPage
      //
      this._lblHeaderPage.Location = new System.Drawing.Point(12, 52);
      this._lblHeaderPage.Name = "_lblHeaderPage";
      this._lblHeaderPage.ResourceID = "PrintForm_lblHeaderPage_Text";
      this._lblHeaderPage.Size = new System.Drawing.Size(75, 13);
      this._lblHeaderPage.TabIndex = 4;
      //
      // _lblHeaderReport
      //
      this._lblHeaderReport.Location = new System.Drawing.Point(12, 26);
      this._lblHeaderReport.Name = "_lblHeaderReport";
      this._lblHeaderReport.ResourceID = "PrintForm_lblHeaderReport_Text";
      this._lblHeaderReport.Size = new System.Drawing.Size(75, 13);
      this._lblHeaderReport.TabIndex = 1;

      //
      // PrintForm
      //
      this.ClientSize = new System.Drawing.Size(392, 500);
      this.Controls.Add(this._gcHeader);
      this.Controls.Add(this._pnlButtons);
      this.Controls.Add(this._gcScaling);
      this.Controls.Add(this._gcMargins);
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(800, 600);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(400, 527);
      this.Name = "PrintForm";
      this.ResourceID = "PrintForm_Text";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;

      ((ISupportInitialize)this._gcMargins).EndInit();
      this._gcMargins.ResumeLayout(false);
      this._cbMarginsUnits.Properties.EndInit();
      this._edMarginsBottom.Properties.EndInit();
      this._edMarginsTop.Properties.EndInit();
      this._edMarginsRight.Properties.EndInit();
      this._edMarginsLeft.Properties.EndInit();
      ((ISupportInitialize)this._gcScaling).EndInit();
      this._gcScaling.ResumeLayout(false);
      this._cbScalingScale.Properties.EndInit();
      this._rgScaling.Properties.EndInit();
      this._seScalingHeight.Properties.EndInit();
      this._seScalingWidth.Properties.EndInit();
      ((ISupportInitialize)this._pnlButtons).EndInit();
      this._pnlButtons.ResumeLayout(false);
      ((ISupportInitialize)this._gcHeader).EndInit();
      this._gcHeader.ResumeLayout(false);
      this._edSignature.Properties.EndInit();
      this._medHeaderDescription.Properties.EndInit();
      this._edHeaderPage.Properties.EndInit();
      this._edHeaderComment.Properties.EndInit();
      this._edHeaderReport.Properties.EndInit();
      this._chbSignature.Properties.EndInit();
      this._chbHeaderDescription.Properties.EndInit();
      this._chbHeaderComment.Properties.EndInit();
      this._chbHeaderPage.Properties.EndInit();
      this._chbHeaderReport.Properties.EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Work delegate passed to ThreadExecute in the Print branch; all of the printing happens
    /// inside _printData.Print.
    /// </summary>
    private void PrintDoWork(FrameworkBase.Utils.BackgroundWorkerEx aWorker, DoWorkEventArgs aArgs)
    {
      this._printData.Print();
    }

    /// <summary>
    /// Asks ExceptionUtils.InnerAnyOfFind for an InvalidPrinterException or Win32Exception within
    /// aException and shows a matching box, with the outer exception's message as details. It
    /// returns true when a box was shown; false tells the caller to rethrow to the outer handler.
    /// With aShowWin32Error false, a Win32Exception is also left unhandled.
    /// </summary>
    private bool ShowPrintError(Exception aException, bool aShowWin32Error)
    {
      bool handled = true;
      Type[] types = new Type[] { typeof(InvalidPrinterException), typeof(System.ComponentModel.Win32Exception) };
      Exception inner = ExceptionUtils.InnerAnyOfFind(aException, types);
      if (inner is InvalidPrinterException)
      {
        FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this, this.StringGet("PrintForm_Warning_InvalidPrinter"), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, aException.Message);
      }
      else if (aShowWin32Error && (inner is System.ComponentModel.Win32Exception))
      {
        FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this, this.StringGet("PrintForm_Error_Win32Exception"), null, MessageBoxButtons.OK, MessageBoxIcon.Error, aException.Message);
      }
      else
      {
        handled = false;
      }
      return handled;
    }

    /// <summary>
    /// Index 0 is a fixed scale percentage and index 1 is fit-to-pages, matching Fit in DataFromUI.
    /// The two editor sets are enabled exclusively, so only the active mode can be edited.
    /// </summary>
    private void RgScaling_SelectedIndexChanged(object sender, EventArgs e)
    {
      this._cbScalingScale.Enabled = this._rgScaling.SelectedIndex == 0;
      this._lblScalingWidth.Enabled = this._seScalingWidth.Enabled = this._lblScalingHeight.Enabled = this._seScalingHeight.Enabled = this._rgScaling.SelectedIndex != 0;
    }

    private void ChbHeaderPage_CheckedChanged(object sender, EventArgs e)
    {
      this._edHeaderPage.Enabled = this._chbHeaderPage.Checked;
    }

    private void ChbHeaderReport_CheckedChanged(object sender, EventArgs e)
    {
      this._edHeaderReport.Enabled = this._chbHeaderReport.Checked;
    }

    /// <summary>
    /// Dispatches panel commands by key; a non-string key or any key other than Setup, Preview or
    /// Print does nothing. An exception escaping a branch, including one ShowPrintError declined,
    /// ends in the outer catch, which logs it and shows an error box instead of letting it
    /// propagate. The method always returns null.
    /// </summary>
    private object PnlButtons_EventButtonClick(EventArgsCustomButtonClick aArgs)
    {
      if (aArgs.CommandKey is string)
      {
        try
        {
          switch ((string)aArgs.CommandKey)
          {
            case "Setup":
              try
              {
                // The dialog is given the same PrinterSettings object that Print later checks.
                // Win32 errors are not shown here (false), so they reach the outer handler.
                using (System.Windows.Forms.PrintDialog setupDialog = new System.Windows.Forms.PrintDialog { PrinterSettings = this._printData.PrinterSettings })
                {
                  setupDialog.ShowDialog(this);
                }
              }
              catch (Exception ex)
              {
                if (!this.ShowPrintError(ex, false))
                {
                  throw;
                }
              }
              break;

            case "Preview":
              // Validation comes first, so out-of-range margins stop the command before anything
              // is copied into _printData.
              if (this.ValidateMargins())
              {
                this.DataFromUI();
                try
                {
                  using (PrintPreviewDialog previewDialog = new PrintPreviewDialog())
                  {
                    // The PrintData itself is the previewed document, so the preview uses the
                    // settings DataFromUI just copied in.
                    previewDialog.Document = this._printData;
                    previewDialog.ShowDialog(this);
                  }
                }
                catch (Exception ex)
                {
                  if (!this.ShowPrintError(ex, true))
                  {
                    throw;
                  }
                }
                // After the preview, the controls are reloaded so they mirror _printData again.
                this.DataToUI();
              }
              break;

            case "Print":
              if (this.ValidateMargins())
              {
                this.DataFromUI();
                // An invalid printer is reported before any work is started.
                bool invalidPrinter = !this._printData.PrinterSettings.IsValid;
                bool notPrinted = false;
                if (invalidPrinter)
                {
                  FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this, this.StringGet("PrintForm_Warning_InvalidPrinter"), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                  try
                  {
                    // A false result from ThreadExecute counts as not printed, the same as a
                    // caught exception; either one keeps the dialog open.
                    notPrinted = !this.ThreadExecute(this.PrintDoWork, null, true, true);
                  }
                  catch (Exception ex)
                  {
                    notPrinted = true;
                    if (!this.ShowPrintError(ex, true))
                    {
                      throw;
                    }
                  }
                }
                // The form closes with OK only after a successful print on a valid printer.
                // Otherwise the controls are reloaded and the user can retry.
                if (!notPrinted && !invalidPrinter)
                {
                  this.DialogResult = DialogResult.OK;
                  this.Close();
                }
                else
                {
                  this.DataToUI();
                }
              }
              break;
          }
        }
        catch (Exception exception)
        {
          // Screenshots are optional: if taking them fails, the failure is traced and the log
          // record gets null.
          System.Drawing.Bitmap[] screenShots = null;
          try
          {
            screenShots = MideLia.ScreenShotsGet();
          }
          catch (Exception error)
          {
            Tracer.WriteError("PrintForm.PnlButtons_EventButtonClick.ExceptionPagePrint.MakingScreenShotsFailed", error);
          }

          // A failure wrapped in ExceptionPagePrint is logged with its BaseException, at Warning
          // if that contains an InvalidPrinterException and at Error otherwise. Its message is
          // shown to the user.
          ExceptionPagePrint pagePrintException = (ExceptionPagePrint)ExceptionUtils.InnerFindFirst(exception,
            typeof(ExceptionPagePrint));
          if (pagePrintException != null)
          {
            LogLevel level = ExceptionUtils.InnerFindFirst(pagePrintException.BaseException,
              typeof(InvalidPrinterException)) == null ? LogLevel.Error : LogLevel.Warning;

            AlviRen.Instance.Write(new LogRecord("PrintForm.PnlButtons_EventButtonClick()", level,
              string.Format("Unhandled system exception on Print\nKey: {0}\nMessage: {1}",
              aArgs.CommandKey, pagePrintException.Message), pagePrintException.BaseException, MideLia.ActiveUserInfo, screenShots));

            FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this,
              this.StringGet("PrintForm_Error_StubException"), null, MessageBoxButtons.OK, MessageBoxIcon.Error, pagePrintException.BaseException.Message);
          }
          else
          {
            // Any other exception is logged at Error with the command key, and a generic error box
            // is shown.
            AlviRen.Instance.Write(new LogRecord("PrintForm.PnlButtons_EventButtonClick()", LogLevel.Error,
              string.Format("Unhandled exception on PrintForm.PnlButtons_EventButtonClick()\nKey: {0}", aArgs.CommandKey), exception,
              MideLia.ActiveUserInfo, screenShots));

            FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this,
              this.StringGet("PrintForm_Error_OtherException"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Copies every PrintData setting into the controls. Units are set before the margins, so the
    /// stored values are what the editors finally show, whatever the unit handler does when the
    /// index changes. Setting the radio index and checkboxes lets their change handlers bring the
    /// enabled states in line with the loaded flags.
    /// </summary>
    private void DataToUI()
    {
      this._cbMarginsUnits.SelectedIndex = (int)this._printData.Units;
      this._edMarginsLeft.EditValue = this._printData.MarginLeft;
      this._edMarginsRight.EditValue = this._printData.MarginRight;
      this._edMarginsTop.EditValue = this._printData.MarginTop;
      this._edMarginsBottom.EditValue = this._printData.MarginBottom;

      this._rgScaling.SelectedIndex = this._printData.Fit ? 1 : 0;
      // Scale is a fraction shown as a truncated whole percentage, so 0.755 becomes "75%".
      this._cbScalingScale.Text = ((int)(this._printData.Scale * 100)).ToString() + "%";
      this._seScalingWidth.Value = this._printData.PagesWidth;
      this._seScalingHeight.Value = this._printData.PagesHeight;

      this._chbHeaderReport.Checked = this._printData.HeaderShowReport;
      this._chbHeaderPage.Checked = this._printData.HeaderShowPage;
      this._chbHeaderComment.Checked = this._printData.HeaderShowComment;
      this._chbHeaderDescription.Checked = this._printData.HeaderShowDescription;
      this._chbSignature.Checked = this._printData.SignatureShow;
      this._edHeaderReport.Text = this._printData.HeaderReport;
      this._edHeaderPage.Text = this._printData.HeaderPage;
      this._edHeaderComment.Text = this._printData.HeaderComment;
      this._medHeaderDescription.Text = this._printData.HeaderDescription;
      this._edSignature.Text = this._printData.Signature;
    }

    private void DataFromUI()
    {
      // Reverse of DataToUI. Margins are stored in whichever unit is selected, with no conversion.
      this._printData.Units = (PrintData.MarginUnits)this._cbMarginsUnits.SelectedIndex;
      this._printData.MarginLeft = Convert.ToSingle(this._edMarginsLeft.EditValue);
      this._printData.MarginRight = Convert.ToSingle(this._edMarginsRight.EditValue);
      this._printData.MarginTop = Convert.ToSingle(this._edMarginsTop.EditValue);
      this._printData.MarginBottom = Convert.ToSingle(this._edMarginsBottom.EditValue);

      this._printData.Fit = this._rgScaling.SelectedIndex == 1;
      // The "%" is stripped and "0" prefixed so empty text parses as 0. For example, "150%"
      // becomes "0150", which parses to 150, giving a scale of 1.5.
      this._printData.Scale = int.Parse("0" + this._cbScalingScale.Text.TrimEnd('%')) / 100.0f;
      // Spinner values are decimals limited to 1..999 and are cast to int.
      this._printData.PagesWidth = (int)this._seScalingWidth.Value;
      this._printData.PagesHeight = (int)this._seScalingHeight.Value;

      this._printData.HeaderShowReport = this._chbHeaderReport.Checked;
      this._printData.HeaderShowPage = this._chbHeaderPage.Checked;
      this._printData.HeaderShowComment = this._chbHeaderComment.Checked;
      this._printData.HeaderShowDescription = this._chbHeaderDescription.Checked;
      this._printData.SignatureShow = this._chbSignature.Checked;
      this._printData.HeaderReport = this._edHeaderReport.Text;
      this._printData.HeaderPage = this._edHeaderPage.Text;
      this._printData.HeaderComment = this._edHeaderComment.Text;
      this._printData.HeaderDescription = this._medHeaderDescription.Text;
      this._printData.Signature = this._edSignature.Text;
    }

    /// <summary>
    /// Checks each margin against 0 and a per-unit maximum. Bad editors get a colour and tooltip
    /// text; good ones have both cleared. The first bad editor is selected and shows its hint, and
    /// the method returns false if any margin is out of range.
    /// </summary>
    private bool ValidateMargins()
    {
      bool valid = true;

      AdvancedTextEdit[] edits = new AdvancedTextEdit[] { this._edMarginsLeft, this._edMarginsRight, this._edMarginsTop, this._edMarginsBottom };
      foreach (AdvancedTextEdit edit in edits)
      {
        float value = (float)edit.EditValue;
        // Index 1 allows 5.08, otherwise 2.0. Since 5.08 is 2.0 × 2.54, the factor used when
        // switching units, the limit is the same length in either unit.
        float maxValue = this._cbMarginsUnits.SelectedIndex == 1 ? 5.08f : 2.0f;
        bool negative = value < 0, tooBig = value > maxValue;
        edit.BackColor = negative || tooBig ? System.Drawing.Color.MistyRose : System.Drawing.SystemColors.Window;
        edit.ToolTip = negative ? this.StringGet("PrintForm_Error_MarginNegative") : tooBig ? this.StringGet("PrintForm_Error_MarginTooBig", maxValue) : null;
        if (negative || tooBig)
        {
          if (valid)
          {
            valid = false;
            edit.Select();
          }
          // Only the focused editor shows its hint right away; the others show theirs later
          // through MarginEdit_Enter.
          if (edit.Focused)
          {
            DevExpress.Utils.ToolTipController.DefaultController.ShowHint(edit.ToolTip, edit, (DevExpress.Utils.ToolTipLocation)edit.Tag);
          }
        }
      }

      Application.DoEvents();
      return valid;
    }

    /// <summary>
    /// When a margin editor gains focus, the tooltip left by the last validation is shown at the
    /// side stored in its Tag. If it has none, any open hint is hidden.
    /// </summary>
    private void MarginEdit_Enter(object sender, EventArgs e)
    {
      DevExpress.XtraEditors.TextEdit edit = (DevExpress.XtraEditors.TextEdit)sender;
      if (!string.IsNullOrEmpty(edit.ToolTip))
      {
        DevExpress.Utils.ToolTipController.DefaultController.ShowHint(edit.ToolTip, edit, (DevExpress.Utils.ToolTipLocation)edit.Tag);
      }
      else
      {
        DevExpress.Utils.ToolTipController.DefaultController.HideHint();
      }
    }
    #endregion
  }
}
