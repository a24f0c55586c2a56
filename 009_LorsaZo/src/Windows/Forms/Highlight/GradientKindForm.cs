/*
 * Shows a modal dialog for editing a gradient in one of three modes: a single hue, two hues with a
 * midpoint slider, or a rainbow. The constructor clones the gradient it receives. Every control
 * writes into that clone, and the preview control draws from it. Save makes the clone the object
 * returned by GradientKind, while Cancel leaves the caller's object as the result. To pick a hue,
 * the user clicks a color button, which shows a hue strip and captures the mouse. The next mouse
 * down on the form sets the hue if it falls inside the strip, and hides the strip either way. Each
 * mode has an advanced-settings panel that reports begin/center/end values through a callback into
 * the clone; the two-color callback also keeps the slider in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Utils;
using FrameworkBase.Utils;

namespace LorsaZo.Windows.Forms.Highlight {
	/// <summary>
	/// Edits a gradient setting; the result is read through GradientKind after the dialog closes.
	/// </summary>
	public class GradientKindForm : AdvancedForm, IMultiLanguage {
		/// <summary>
		/// Items 0, 1 and 2 map to one color, two colors and rainbow in
		/// _ModeGradient_SelectedIndexChanged.
		/// </summary>
		private RadioGroup _rgColors;

		private AdvancedPanel _pnlSettings;
		
		private PanelControl _pnlOneColor;

		/// <summary>
		/// Only one of these two buttons is visible at a time: begin when the gradient is reversed,
		/// end otherwise.
		/// </summary>
		private AdvancedColorButton _btnOneColorBegin;
		private AdvancedColorButton _btnOneColorEnd;
		private CheckEdit _ceOneColorReversed;
		private CheckEdit _ceOneColorUseSteps;
		private SpinEdit _seOneColorSteps;

		private PanelControl _pnlTwoColor;

		private AdvancedColorButton _btnTwoColorBegin;
		private AdvancedColorButton _btnTwoColorEnd;
		/// <summary>
		/// Range 0..100, read as the percentage position of the center between the two hues.
		/// </summary>
		private TrackBarControl _tbcTwoColorSlider;
		private AdvancedLabel _lblTwoColorValue;
		private CheckEdit _ceTwoColorUseSteps;
		private SpinEdit _seTwoColorSteps;
		/// <summary>
		/// Preview bound to the working clone; every handler calls Refresh on it after changing the
		/// clone.
		/// </summary>
		private HSBGradientControl _gcGradient;

		private ActionPanel _pnlButtons;
		/// <summary>
		/// Hue strip shown only while a hue pick is pending.
		/// </summary>
		private HSBGradientControl _gcHueSelection;
		private PanelControl _pnlRainbow;
		private SpinEdit _seRainbowColorsCount;
		private AdvancedLabel _lblRainbowColorsCount;
		private CheckEdit _ceRainbowReversed;
		private CheckEdit _ceRainbowUseSteps;
		private AdvancedButton _btnAdvSettings;
		/// <summary>
		/// The three advanced panels share one location; AdvancedHeight makes at most one of them
		/// visible.
		/// </summary>
		private GradientAdvSettingsUC _gkAdvSettingsUCOneColor;
		private GradientAdvSettingsUC _gkAdvSettingsUCTwoColor;
		private GradientAdvSettingsUC _gkAdvSettingsUCRainbow;

		/// <summary>
		/// Amount the form grows when the advanced area opens; taken from the one-color panel and
		/// used for all three.
		/// </summary>
		private int _iSubFormHeight;

		/// <summary>
		/// The working clone every edit goes to; it becomes the result only on Save.
		/// </summary>
		private readonly GradientKindClass _gkOriginal;
		/// <summary>
		/// Returned by GradientKind; it stays the caller's instance unless Save runs.
		/// </summary>
		private GradientKindClass _gk;

		/// <summary>
		/// True when the pending hue pick came from a begin button.
		/// </summary>
		private bool _blnBeginColor;
		/// <summary>
		/// True when the pending hue pick came from a one-color button, false for the two-color
		/// row.
		/// </summary>
		private bool _blnTopColor;
		/// <summary>
		/// Whether the advanced area is expanded; toggled only by AdvancedSettingsShowHide.
		/// </summary>
		private bool _blnAdvOpened;
		
		private readonly bool _blnViewMode;
		/// <summary>
		/// _hueBegin/_hueEnd back the one-color buttons, and the Default pair back the two-color
		/// buttons, so each mode keeps its own hues while the clone holds only one
		/// ColorBegin/ColorEnd.
		/// </summary>
		private byte _hueBegin;
		private byte _hueBeginDefault;
		private byte _hueEnd;
		private byte _hueEndDefault;

		/// <summary>
		/// Hit area of the hue strip's client area in form coordinates; Y is fixed in the
		/// constructor, X is reset each time the strip is shown.
		/// </summary>
		private Rectangle _rcSelect;
		//--------------------------------------------------------------------------
		public GradientKindForm(GradientKindClass aGradientKind, GradientData aGradientData, bool aViewMode) : this(aGradientKind, aGradientData, "GradientKindForm_FormCaption_Text", aViewMode) {
		}
		//--------------------------------------------------------------------------
		public GradientKindForm(GradientKindClass aGradientKind, GradientData aGradientData, string aFormCaptionResourceID, bool aViewMode) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			ResourceID = aFormCaptionResourceID;

			// Kept so the two-color callback re-enables the slider only outside view mode.
			_blnViewMode = aViewMode;

			// In view mode every editor is read-only or disabled, so nothing can change the clone.
			_rgColors.Properties.ReadOnly = aViewMode;
			_btnOneColorBegin.Enabled = _btnOneColorEnd.Enabled = _btnTwoColorBegin.Enabled = _btnTwoColorEnd.Enabled = _tbcTwoColorSlider.Enabled = !aViewMode;
			_ceOneColorReversed.Properties.ReadOnly = _ceRainbowReversed.Properties.ReadOnly = aViewMode;
			_ceOneColorUseSteps.Properties.ReadOnly = _ceTwoColorUseSteps.Properties.ReadOnly = _ceRainbowUseSteps.Properties.ReadOnly = aViewMode;
			_seOneColorSteps.Properties.ReadOnly = _seRainbowColorsCount.Properties.ReadOnly = _seTwoColorSteps.Properties.ReadOnly = aViewMode;
			((IMultiLanguage)this).LanguageUpdate();
			// The caller's object is kept as the result; all edits go to the clone below.
			_gk = aGradientKind;
			_gkOriginal = (GradientKindClass)aGradientKind.Clone();
			// When the measure type differs, the stored begin/center/end values are switched off
			// and the clone takes the data's type.
			if (_gkOriginal.GradientMeasureDataType != aGradientData.MeasureType) {
				_gkOriginal.UseBeginValue = _gkOriginal.UseCenterValue = _gkOriginal.UseEndValue = false;
				_gkOriginal.GradientMeasureDataType = aGradientData.MeasureType;
			}
			_gcGradient.GradientKind = _gkOriginal;
			// Reversed decides which one-color button shows: begin when reversed, end otherwise.
			_btnOneColorBegin.Visible = _gkOriginal.Reversed;
			_btnOneColorEnd.Visible = !_gkOriginal.Reversed;
			_tbcTwoColorSlider.Value = _gkOriginal.Slider;
			_lblTwoColorValue.Text = string.Format("{0} %", _tbcTwoColorSlider.Value);
			_ceOneColorReversed.Checked = _ceRainbowReversed.Checked = _gkOriginal.Reversed;
			_ceOneColorUseSteps.Checked = _ceTwoColorUseSteps.Checked = _gkOriginal.UseSteps;
			// Both step spinners start from the one shared Steps value.
			_seOneColorSteps.Value = _seTwoColorSteps.Value = (decimal)_gkOriginal.Steps;
			_seOneColorSteps.Visible = _seTwoColorSteps.Visible = _gkOriginal.UseSteps;
			_ceRainbowUseSteps.Checked = _gkOriginal.RainbowUseSteps;
			_seRainbowColorsCount.Value = _gkOriginal.RainbowColorsCount;
			_pnlButtons.ResourceAssembly = ResourceAssembly;
			// View mode loads a different button layout file before binding.
			_pnlButtons.ConfigurationFile = aViewMode ? "Windows.Forms.Highlight.Config.GradientKindButtonsViewMode.xml" : "Windows.Forms.Highlight.Config.GradientKindButtons.xml";
			_pnlButtons.DataBind();
			_pnlButtons.Actions.Enable(FixedCommand.Save);
			_pnlButtons.Actions.Enable(FixedCommand.Cancel);
			// set default buttons
			AcceptButton = _pnlButtons.AcceptButton;
			CancelButton = _pnlButtons.CancelButton;
			// set Rectangle with _gcHueSelection bounds in _gcGradient
			_rcSelect = new Rectangle(64, _gcHueSelection.Bounds.Top + (_gcHueSelection.Height - _gcHueSelection.ClientRectangle.Height >> 1), _gcHueSelection.ClientRectangle.Width, _gcHueSelection.ClientRectangle.Height);
			//
			_gkAdvSettingsUCOneColor.Init(_gkOriginal, GradientType.gtOneColor, aGradientData, _gkAdvSettingsUCOneColor_EventHandlerAdvSettingsUCChange, aViewMode);
			// The two-color panel gets its own handler, which also syncs the slider; the rainbow
			// panel below reuses the one-color handler.
			_gkAdvSettingsUCTwoColor.Init(_gkOriginal, GradientType.gtTwoColors, aGradientData, _gkAdvSettingsUCTwoColor_EventHandlerAdvSettingsUCChange, aViewMode);
			_gkAdvSettingsUCRainbow.Init(_gkOriginal, GradientType.gtRainbow, aGradientData, _gkAdvSettingsUCOneColor_EventHandlerAdvSettingsUCChange, aViewMode);
			// '_iSubFormHeight'
			_iSubFormHeight = _gkAdvSettingsUCOneColor.Height;
			// hues & '_rgColors'
			switch (_gkOriginal.GradientType) {
				// In one-color mode the clone's colors feed the one-color pair, and its default
				// colors feed the two-color pair.
				case GradientType.gtOneColor:
					_hueBegin = _gkOriginal.ColorBegin;
					_hueEnd = _gkOriginal.ColorEnd;
					_hueBeginDefault = _gkOriginal.ColorBeginDafault;
					_hueEndDefault = _gkOriginal.ColorEndDefault;
					_rgColors.SelectedIndex = 0;
					// The advanced area opens at once if the mode's panel reports any value in
					// use.
					if (_gkAdvSettingsUCOneColor.UseAnyValue) {
						AdvancedSettingsShowHide();
					}
					break;
				// In two-color mode the clone's colors feed the two-color pair, and both one-color
				// hues start from ColorEndDefault.
				case GradientType.gtTwoColors:
					_hueBegin = _hueEnd = _gkOriginal.ColorEndDefault;
					_hueBeginDefault = _gkOriginal.ColorBegin;
					_hueEndDefault = _gkOriginal.ColorEnd;
					_rgColors.SelectedIndex = 1;
					if (_gkAdvSettingsUCTwoColor.UseAnyValue) {
						AdvancedSettingsShowHide();
					}
					break;
				case GradientType.gtRainbow:
					_hueBegin = _hueEnd = _gkOriginal.ColorEndDefault;
					_hueBeginDefault = _gkOriginal.ColorBeginDafault;
					_hueEndDefault = _gkOriginal.ColorEndDefault;
					_rgColors.SelectedIndex = 2;
					if (_gkAdvSettingsUCRainbow.UseAnyValue) {
						AdvancedSettingsShowHide();
					}
					break;
			}
			// Hues are stored as bytes and turned into RGB only for the buttons.
			_btnOneColorBegin.Color = GradientUtils.HSB2RGB(_hueBegin);
			_btnOneColorEnd.Color = GradientUtils.HSB2RGB(_hueEnd);
			_btnTwoColorBegin.Color = GradientUtils.HSB2RGB(_hueBeginDefault);
			_btnTwoColorEnd.Color = GradientUtils.HSB2RGB(_hueEndDefault);
			// Places the preview for the starting mode.
			MessageText();
		}
		//--------------------------------------------------------------------------
		private void InitializeComponent() {
			_rgColors = new RadioGroup();
			_pnlSettings = new AdvancedPanel();
			_pnlRainbow = new PanelControl();
			_ceRainbowUseSteps = new CheckEdit();
			_ceRainbowReversed = new CheckEdit();
			_seRainbowColorsCount = new SpinEdit();
			_lblRainbowColorsCount = new AdvancedLabel();
			_pnlOneColor = new PanelControl();
			_btnOneColorBegin = new AdvancedColorButton();
			_btnOneColorEnd = new AdvancedColorButton();
			_ceOneColorReversed = new CheckEdit();
			_ceOneColorUseSteps = new CheckEdit();
			_seOneColorSteps = new SpinEdit();
			_pnlTwoColor = new PanelControl();
			_btnTwoColorBegin = new AdvancedColorButton();
			_btnTwoColorEnd = new AdvancedColorButton();
			_tbcTwoColorSlider = new TrackBarControl();
			_lblTwoColorValue = new AdvancedLabel();
			_ceTwoColorUseSteps = new CheckEdit();
			_seTwoColorSteps = new SpinEdit();
			_gcGradient = new HSBGradientControl();
			_pnlButtons = new ActionPanel();
			_gcHueSelection = new HSBGradientControl();
			_btnAdvSettings = new AdvancedButton();
			_gkAdvSettingsUCOneColor = new GradientAdvSettingsUC();
			_gkAdvSettingsUCTwoColor = new GradientAdvSettingsUC();
			_gkAdvSettingsUCRainbow = new GradientAdvSettingsUC();
			((ISupportInitialize)_rgColors.Properties).BeginInit();
			((ISupportInitialize)_pnlSettings).BeginInit();
			_pnlSettings.SuspendLayout();
			((ISupportInitialize)_pnlRainbow).BeginInit();
			_pnlRainbow.SuspendLayout();
			((ISupportInitialize)_ceRainbowUseSteps.Properties).BeginInit();
			((ISupportInitialize)_ceRainbowReversed.Properties).BeginInit();
			((ISupportInitialize)_seRainbowColorsCount.Properties).BeginInit();
			((ISupportInitialize)_pnlOneColor).BeginInit();
			_pnlOneColor.SuspendLayout();
			((ISupportInitialize)_ceOneColorReversed.Properties).BeginInit();
			((ISupportInitialize)_ceOneColorUseSteps.Properties).BeginInit();
			((ISupportInitialize)_seOneColorSteps.Properties).BeginInit();
			((ISupportInitialize)_pnlTwoColor).BeginInit();
			_pnlTwoColor.SuspendLayout();
			((ISupportInitialize)_tbcTwoColorSlider).BeginInit();
			((ISupportInitialize)_tbcTwoColorSlider.Properties).BeginInit();
			((ISupportInitialize)_ceTwoColorUseSteps.Properties).BeginInit();
			((ISupportInitialize)_seTwoColorSteps.Properties).BeginInit();
			((ISupportInitialize)_pnlButtons).BeginInit();
			_gkAdvSettingsUCOneColor.SuspendLayout();
			_gkAdvSettingsUCTwoColor.SuspendLayout();
			_gkAdvSettingsUCRainbow.SuspendLayout();
			SuspendLayout();
			//
			// _rgColors
			//
			_rgColors.Dock = DockStyle.Top;
			_rgColors.Location = new Point(0, 0);
			_rgColors.Name = "_rgColors";
			_rgColors.Properties.Items.AddRange(new RadioGroupItem[] { new RadioGroupItem(), new RadioGroupItem(), new RadioGroupItem() });
			_rgColors.Size = new Size(430, 26);
			_rgColors.TabIndex = 0;
			_rgColors.SelectedIndexChanged += new EventHandler(_ModeGradient_SelectedIndexChanged);
			//
			// _pnlSettings
			//
			_pnlSettings.Controls.Add(_gcGradient);
			_pnlSettings.Controls.Add(_btnAdvSettings);
			_pnlSettings.Controls.Add(_pnlRainbow);
			_pnlSettings.Controls.Add(_pnlOneColor);
			_pnlSettings.Controls.Add(_pnlTwoColor);
			_pnlSettings.Dock = DockStyle.Fill;
			_pnlSettings.Location = new Point(0, 26);
			_pnlSettings.Name = "_pnlSettings";
			_pnlSettings.Size = new Size(430, 162);
			_pnlSettings.TabIndex = 1;
			//
			// _pnlRainbow
			//
			_pnlRainbow.BorderStyle = BorderStyles.NoBorder;
			_pnlRainbow.Controls.Add(_ceRainbowUseSteps);
			_pnlRainbow.Controls.Add(_ceRainbowReversed);
			_pnlRainbow.Controls.Add(_seRainbowColorsCount);
			_pnlRainbow.Controls.Add(_lblRainbowColorsCount);
			_pnlRainbow.Location = new Point(0, 0);
			_pnlRainbow.Name = "_pnlRainbow";
			_pnlRainbow.Size = new Size(430, 117);
			_pnlRainbow.TabIndex = 10;
			_pnlRainbow.Visible = false;
			//
			// _ceRainbowUseSteps
			//
			_ceRainbowUseSteps.Location = new Point(8, 98);
			_ceRainbowUseSteps.Name = "_ceRainbowUseSteps";
			_ceRainbowUseSteps.Properties.Caption = "ColorsSmooth";
			_ceRainbowUseSteps.Size = new Size(114, 19);
			_ceRainbowUseSteps.TabIndex = 3;
			_ceRainbowUseSteps.CheckedChanged += new EventHandler(_ceRainbowUseSteps_CheckedChanged);
			//
			// _ceRainbowReversed
			//
			_ceRainbowReversed.Location = new Point(8, 75);
			_ceRainbowReversed.Name = "_ceRainbowReversed";
			_ceRainbowReversed.Properties.Caption = "RainbowReversed";
			_ceRainbowReversed.Size = new Size(75, 19);
			_ceRainbowReversed.TabIndex = 2;
			_ceRainbowReversed.CheckedChanged += new EventHandler(_ceEvent_Reversed_Changed);
			//
			// _seRainbowColorsCount
			//
			_seRainbowColorsCount.EditValue = new decimal(new int[] { 6, 0, 0, 0 });
			_seRainbowColorsCount.EnterMoveNextControl = true;
			_seRainbowColorsCount.Location = new Point(120, 51);
			_seRainbowColorsCount.Name = "_seRainbowColorsCount";
			_seRainbowColorsCount.Properties.Appearance.Options.UseTextOptions = true;
			_seRainbowColorsCount.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
			_seRainbowColorsCount.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			_seRainbowColorsCount.Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Far;
			_seRainbowColorsCount.Properties.AppearanceFocused.Options.UseTextOptions = true;
			_seRainbowColorsCount.Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
			_seRainbowColorsCount.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
			_seRainbowColorsCount.Properties.Mask.EditMask = "D";
			_seRainbowColorsCount.Properties.MaxValue = new decimal(new int[] { 6, 0, 0, 0 });
			_seRainbowColorsCount.Properties.MinValue = new decimal(new int[] { 2, 0, 0, 0 });
			_seRainbowColorsCount.Size = new Size(50, 20);
			_seRainbowColorsCount.TabIndex = 1;
			_seRainbowColorsCount.ValueChanged += new EventHandler(_seRainbowColorsCount_ValueChanged);
			//
			// _lblRainbowColorsCount
			//
			_lblRainbowColorsCount.Cursor = Cursors.Default;
			_lblRainbowColorsCount.IsResourceIDCustom = false;
			_lblRainbowColorsCount.Location = new Point(10, 54);
			_lblRainbowColorsCount.Name = "_lblRainbowColorsCount";
			_lblRainbowColorsCount.Reference = null;
			_lblRainbowColorsCount.ResourceID = "GradientKind_Rainbow_ColorsCount_Text";
			_lblRainbowColorsCount.Size = new Size(324, 14);
			_lblRainbowColorsCount.TabIndex = 0;
			_lblRainbowColorsCount.TextAlign = ContentAlignment.TopLeft;
			//
			// _pnlOneColor
			//
			_pnlOneColor.BorderStyle = BorderStyles.NoBorder;
			_pnlOneColor.Controls.Add(_btnOneColorBegin);
			_pnlOneColor.Controls.Add(_btnOneColorEnd);
			_pnlOneColor.Controls.Add(_ceOneColorReversed);
			_pnlOneColor.Controls.Add(_ceOneColorUseSteps);
			_pnlOneColor.Controls.Add(_seOneColorSteps);
			_pnlOneColor.Location = new Point(0, 0);
			_pnlOneColor.Name = "_pnlOneColor";
			_pnlOneColor.Size = new Size(430, 117);
			_pnlOneColor.TabIndex = 1;
			_pnlOneColor.Visible = false;
			//
			// _btnOneColorBegin
			//
			_btnOneColorBegin.Color = Color.Black;
			_btnOneColorBegin.Location = new Point(8, 12);
			_btnOneColorBegin.Name = "_btnOneColorBegin";
			_btnOneColorBegin.Size = new Size(48, 22);
			_btnOneColorBegin.TabIndex = 2;
			_btnOneColorBegin.Click += new EventHandler(_btnColorSelect_Click);
			//
			// _btnOneColorEnd
			//
			_btnOneColorEnd.Color = Color.Black;
			_btnOneColorEnd.Location = new Point(372, 12);
			_btnOneColorEnd.Name = "_btnOneColorEnd";
			_btnOneColorEnd.Size = new Size(48, 22);
			_btnOneColorEnd.TabIndex = 3;
			_btnOneColorEnd.Click += new EventHandler(_btnColorSelect_Click);
			//
			// _ceOneColorReversed
			//
			_ceOneColorReversed.Location = new Point(8, 75);
			_ceOneColorReversed.Name = "_ceOneColorReversed";
			_ceOneColorReversed.Properties.Caption = "ReversedOneColor";
			_ceOneColorReversed.Size = new Size(75, 19);
			_ceOneColorReversed.TabIndex = 4;
			_ceOneColorReversed.CheckedChanged += new EventHandler(_ceEvent_Reversed_Changed);
			//
			// _ceOneColorUseSteps
			//
			_ceOneColorUseSteps.Location = new Point(8, 98);
			_ceOneColorUseSteps.Name = "_ceOneColorUseSteps";
			_ceOneColorUseSteps.Properties.Caption = "Steps";
			_ceOneColorUseSteps.Size = new Size(75, 19);
			_ceOneColorUseSteps.TabIndex = 5;
			_ceOneColorUseSteps.CheckedChanged += new EventHandler(_ceEvent_UseSteps_Changed);
			//
			// _seOneColorSteps
			//
			_seOneColorSteps.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
			_seOneColorSteps.EnterMoveNextControl = true;
			_seOneColorSteps.Location = new Point(85, 97);
			_seOneColorSteps.Name = "_seOneColorSteps";
			_seOneColorSteps.Properties.Appearance.Options.UseTextOptions = true;
			_seOneColorSteps.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
			_seOneColorSteps.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			_seOneColorSteps.Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Far;
			_seOneColorSteps.Properties.AppearanceFocused.Options.UseTextOptions = true;
			_seOneColorSteps.Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
			_seOneColorSteps.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
			_seOneColorSteps.Properties.Mask.EditMask = "D";
			_seOneColorSteps.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
			_seOneColorSteps.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			_seOneColorSteps.Size = new Size(50, 20);
			_seOneColorSteps.TabIndex = 6;
			_seOneColorSteps.Visible = false;
			_seOneColorSteps.ValueChanged += new EventHandler(_seEvent_Steps_ValueChanged);
			//
			// _pnlTwoColor
			//
			_pnlTwoColor.BorderStyle = BorderStyles.NoBorder;
			_pnlTwoColor.Controls.Add(_btnTwoColorBegin);
			_pnlTwoColor.Controls.Add(_btnTwoColorEnd);
			_pnlTwoColor.Controls.Add(_tbcTwoColorSlider);
			_pnlTwoColor.Controls.Add(_lblTwoColorValue);
			_pnlTwoColor.Controls.Add(_ceTwoColorUseSteps);
			_pnlTwoColor.Controls.Add(_seTwoColorSteps);
			_pnlTwoColor.Location = new Point(0, 0);
			_pnlTwoColor.Name = "_pnlTwoColor";
			_pnlTwoColor.Size = new Size(430, 117);
			_pnlTwoColor.TabIndex = 1;
			_pnlTwoColor.Visible = false;
			//
			// _btnTwoColorBegin
			//
			_btnTwoColorBegin.Color = Color.Black;
			_btnTwoColorBegin.Location = new Point(8, 12);
			_btnTwoColorBegin.Name = "_btnTwoColorBegin";
			_btnTwoColorBegin.Size = new Size(48, 22);
			_btnTwoColorBegin.TabIndex = 2;
			_btnTwoColorBegin.Click += new EventHandler(_btnColorSelect_Click);
			//
			// _btnTwoColorEnd
			//
			_btnTwoColorEnd.Color = Color.Black;
			_btnTwoColorEnd.Location = new Point(372, 12);
			_btnTwoColorEnd.Name = "_btnTwoColorEnd";
			_btnTwoColorEnd.Size = new Size(48, 22);
			_btnTwoColorEnd.TabIndex = 3;
			_btnTwoColorEnd.Click += new EventHandler(_btnColorSelect_Click);
			//
			// _tbcTwoColorSlider
			//
			_tbcTwoColorSlider.EditValue = null;
			_tbcTwoColorSlider.Location = new Point(52, 36);
			_tbcTwoColorSlider.Name = "_tbcTwoColorSlider";
			_tbcTwoColorSlider.Properties.LargeChange = 10;
			_tbcTwoColorSlider.Properties.Maximum = 100;
			_tbcTwoColorSlider.Properties.SmallChange = 5;
			_tbcTwoColorSlider.Properties.TickFrequency = 10;
			_tbcTwoColorSlider.Properties.TickStyle = TickStyle.TopLeft;
			_tbcTwoColorSlider.Properties.ValueChanged += new EventHandler(_tbcTwoColorSlider_ValueChanged);
			_tbcTwoColorSlider.Size = new Size(324, 45);
			_tbcTwoColorSlider.TabIndex = 4;
			//
			// _lblTwoColorValue
			//
			_lblTwoColorValue.Cursor = Cursors.Default;
			_lblTwoColorValue.IsResourceIDCustom = false;
			_lblTwoColorValue.Location = new Point(52, 80);
			_lblTwoColorValue.Name = "_lblTwoColorValue";
			_lblTwoColorValue.Reference = null;
			_lblTwoColorValue.ResourceID = null;
			_lblTwoColorValue.Size = new Size(324, 14);
			_lblTwoColorValue.TabIndex = 5;
			_lblTwoColorValue.TextAlign = ContentAlignment.TopCenter;
			_lblTwoColorValue.Visible = false;
			//
			// _ceTwoColorUseSteps
			//
			_ceTwoColorUseSteps.Location = new Point(8, 98);
			_ceTwoColorUseSteps.Name = "_ceTwoColorUseSteps";
			_ceTwoColorUseSteps.Properties.Caption = "Steps";
			_ceTwoColorUseSteps.Size = new Size(75, 19);
			_ceTwoColorUseSteps.TabIndex = 6;
			_ceTwoColorUseSteps.CheckedChanged += new EventHandler(_ceEvent_UseSteps_Changed);
			//
			// _seTwoColorSteps
			//
			_seTwoColorSteps.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
			_seTwoColorSteps.EnterMoveNextControl = true;
			_seTwoColorSteps.Location = new Point(85, 97);
			_seTwoColorSteps.Name = "_seTwoColorSteps";
			_seTwoColorSteps.Properties.Appearance.Options.UseTextOptions = true;
			_seTwoColorSteps.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
			_seTwoColorSteps.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			_seTwoColorSteps.Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Far;
			_seTwoColorSteps.Properties.AppearanceFocused.Options.UseTextOptions = true;
			_seTwoColorSteps.Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
			_seTwoColorSteps.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
			_seTwoColorSteps.Properties.Mask.EditMask = "D";
			_seTwoColorSteps.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
			_seTwoColorSteps.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			_seTwoColorSteps.Size = new Size(50, 20);
			_seTwoColorSteps.TabIndex = 7;
			_seTwoColorSteps.Visible = false;
			_seTwoColorSteps.ValueChanged += new EventHandler(_seEvent_Steps_ValueChanged);
			//
			// _gcGradient
			//
			_gcGradient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_gcGradient.GradientKind = null;
			_gcGradient.Location = new Point(64, 8);
			_gcGradient.Name = "_gcGradient";
			_gcGradient.Size = new Size(300, 28);
			_gcGradient.TabIndex = 10;
			_gcGradient.TabStop = false;
			//
			// _btnAdvSettings
			//
			_btnAdvSettings.IsResourceIDCustom = false;
			_btnAdvSettings.Location = new Point(317, 96);
			_btnAdvSettings.Name = "_btnAdvSettings";
			_btnAdvSettings.ResourceID = "GradientKindForm_btnAdvSettings_0_Text";
			_btnAdvSettings.Size = new Size(100, 22);
			_btnAdvSettings.TabIndex = 4;
			_btnAdvSettings.Click += new EventHandler(_btnAdvSettings_Click);
			//
			// _gkAdvSettingsUCOneColor
			//
			_gkAdvSettingsUCOneColor.Location = new Point(0, 145);
			_gkAdvSettingsUCOneColor.Name = "_gkAdvSettingsUCOneColor";
			_gkAdvSettingsUCOneColor.TabIndex = 8;
			_gkAdvSettingsUCOneColor.Visible = false;
			//
			// _gkAdvSettingsUCTwoColor
			//
			_gkAdvSettingsUCTwoColor.Location = new Point(0, 145);
			_gkAdvSettingsUCTwoColor.Name = "_gkAdvSettingsUCTwoColor";
			_gkAdvSettingsUCTwoColor.TabIndex = 8;
			_gkAdvSettingsUCTwoColor.Visible = false;
			//
			// _gkAdvSettingsUCRainbow
			//
			_gkAdvSettingsUCRainbow.Location = new Point(0, 145);
			_gkAdvSettingsUCRainbow.Name = "_gkAdvSettingsUCRainbow";
			_gkAdvSettingsUCRainbow.TabIndex = 8;
			_gkAdvSettingsUCRainbow.Visible = false;
			//
			// _pnlButtons
			//
			_pnlButtons.Border = new Rectangle(13, 10, 0, 0);
			_pnlButtons.Dock = DockStyle.Bottom;
			_pnlButtons.Location = new Point(0, 143);
			_pnlButtons.Name = "_pnlButtons";
			_pnlButtons.Size = new Size(430, 45);
			_pnlButtons.TabIndex = 9;
			_pnlButtons.EventButtonClick += e => {
				_pnlButtons_EventButtonClick(e);
				return null;
			};
			//
			// _gcHueSelection
			//
			_gcHueSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_gcHueSelection.GradientKind = null;
			_gcHueSelection.HueSelection = true;
			_gcHueSelection.Location = new Point(40, 52);
			_gcHueSelection.Name = "_gcHueSelection";
			_gcHueSelection.Size = new Size(300, 25);
			_gcHueSelection.TabIndex = 0;
			_gcHueSelection.TabStop = false;
			_gcHueSelection.Visible = false;
			//
			// GradientKindForm
			//
			ClientSize = new Size(430, 188);
			Controls.Add(_gcHueSelection);
			Controls.Add(_gkAdvSettingsUCOneColor);
			Controls.Add(_gkAdvSettingsUCTwoColor);
			Controls.Add(_gkAdvSettingsUCRainbow);
			Controls.Add(_pnlButtons);
			Controls.Add(_pnlSettings);
			Controls.Add(_rgColors);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "GradientKindForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Deactivate += new EventHandler(GradientKindForm_Deactivate);
			MouseMove += new MouseEventHandler(_GradientControl_MouseMove);
			MouseDown += new MouseEventHandler(_GradientControl_MouseDown);
			((ISupportInitialize)_rgColors.Properties).EndInit();
			((ISupportInitialize)_pnlSettings).EndInit();
			_pnlSettings.ResumeLayout(false);
			((ISupportInitialize)_pnlRainbow).EndInit();
			_pnlRainbow.ResumeLayout(false);
			((ISupportInitialize)_ceRainbowUseSteps.Properties).EndInit();
			((ISupportInitialize)_ceRainbowReversed.Properties).EndInit();
			((ISupportInitialize)_seRainbowColorsCount.Properties).EndInit();
			((ISupportInitialize)_pnlOneColor).EndInit();
			_pnlOneColor.ResumeLayout(false);
			((ISupportInitialize)_ceOneColorReversed.Properties).EndInit();
			((ISupportInitialize)_ceOneColorUseSteps.Properties).EndInit();
			((ISupportInitialize)_seOneColorSteps.Properties).EndInit();
			((ISupportInitialize)_pnlTwoColor).EndInit();
			_pnlTwoColor.ResumeLayout(false);
			((ISupportInitialize)_tbcTwoColorSlider.Properties).EndInit();
			((ISupportInitialize)_tbcTwoColorSlider).EndInit();
			((ISupportInitialize)_ceTwoColorUseSteps.Properties).EndInit();
			((ISupportInitialize)_seTwoColorSteps.Properties).EndInit();
			((ISupportInitialize)_pnlButtons).EndInit();
			_gkAdvSettingsUCOneColor.ResumeLayout(false);
			_gkAdvSettingsUCTwoColor.ResumeLayout(false);
			_gkAdvSettingsUCRainbow.ResumeLayout(false);
			ResumeLayout(false);
		}
		//--------------------------------------------------------------------------
		private void _btnColorSelect_Click(object sender, EventArgs e) {
			// Records which of the four buttons opened the picker, for _GradientControl_MouseDown
			// and GradientKindForm_Deactivate.
			_blnBeginColor = sender == _btnOneColorBegin || sender == _btnTwoColorBegin;
			_blnTopColor = sender == _btnOneColorBegin || sender == _btnOneColorEnd;
			// The strip sits at x 40 for begin buttons and x 88 for end buttons.
			_gcHueSelection.Left = _blnBeginColor ? 40 : 88;
			_gcHueSelection.Visible = true;
			// `-` binds tighter than `>>`, so half the border width is added; for example Left 40,
			// Width 300 and client width 298 give X = 41.
			_rcSelect.X = _gcHueSelection.Bounds.Left + (_gcHueSelection.Width - _gcHueSelection.ClientRectangle.Width >> 1);
			// Capture routes the next mouse down to the form even when it lands outside the form.
			Capture = true;
		}
		//--------------------------------------------------------------------------
		private void MessageText() {
			// `&&` binds before `||`: the preview starts at 64 when one-color is reversed or in
			// two-color mode, leaving room for a left button, and at 8 otherwise.
			_gcGradient.Left = _gkOriginal.Reversed && _gkOriginal.GradientType == GradientType.gtOneColor || _gkOriginal.GradientType == GradientType.gtTwoColors ? 64 : 8;
			// With one color not reversed, left 8 plus width 356 ends at 364, clear of the end
			// button at 372; rainbow spans 8..420.
			_gcGradient.Width = _gkOriginal.GradientType == GradientType.gtOneColor ? 356 : _gkOriginal.GradientType == GradientType.gtTwoColors ? 300 : 412;
		}
		//--------------------------------------------------------------------------
		private void _ceEvent_Reversed_Changed(object sender, EventArgs e) {
			// Both reversed checkboxes share this handler; it acts only when the mode's checkbox
			// differs from the clone, so the constructor setting Checked to the stored value does
			// nothing.
			if (_gkOriginal.Reversed != (_gkOriginal.GradientType == GradientType.gtOneColor ? _ceOneColorReversed : _ceRainbowReversed).Checked) {
				if (_gkOriginal.GradientType == GradientType.gtOneColor) {
					// Assigns Reversed and branches on it; the visible button's hue moves to the
					// side that becomes visible, so the chosen hue is kept.
					if (_gkOriginal.Reversed = _ceOneColorReversed.Checked) {
						// copy _gkOriginal.ColorEnd to _gkOriginal.ColorBegin
						_gkOriginal.ColorBegin = _gkOriginal.ColorEnd;
						// copy _btnOneColorEnd color to _btnOneColorBegin
						_btnOneColorBegin.Color = _btnOneColorEnd.Color;
						// copy _hueEnd to _hueBegin
						_hueBegin = _hueEnd;
						// change _btnOneColorBegin.Visible;
						_btnOneColorBegin.Visible = true;
						_btnOneColorEnd.Visible = false;
					}
					else {
						// copy _gkOriginal.ColorBegin to _gkOriginal.ColorEnd
						_gkOriginal.ColorEnd = _gkOriginal.ColorBegin;
						// copy _btnOneColorBegin color to _btnOneColorEnd
						_btnOneColorEnd.Color = _btnOneColorBegin.Color;
						// copy _hueBegin to _hueEnd
						_hueEnd = _hueBegin;
						// change _btnOneColorBegin.Visible;
						_btnOneColorEnd.Visible = true;
						_btnOneColorBegin.Visible = false;
					}
				}
				else if (_gkOriginal.GradientType == GradientType.gtRainbow) {
					// Rainbow has no buttons to swap, so only the flag changes.
					_gkOriginal.Reversed = _ceRainbowReversed.Checked;
				}
				MessageText();
				_gcGradient.Refresh();
			}
		}
		//--------------------------------------------------------------------------
		private void _ceEvent_UseSteps_Changed(object sender, EventArgs e) {
			(_gkOriginal.GradientType == GradientType.gtOneColor ? _seOneColorSteps : _seTwoColorSteps).Visible = _gkOriginal.UseSteps = (_gkOriginal.GradientType == GradientType.gtOneColor ? _ceOneColorUseSteps : _ceTwoColorUseSteps).Checked;
			// The matching spinner was shown or hidden together with UseSteps on the line above.
			_gcGradient.Refresh();
		}

		/// <summary>
		/// Writes the chosen mode's controls back into the clone, because the clone holds only one
		/// set of colors and settings at a time.
		/// </summary>
		private void _ModeGradient_SelectedIndexChanged(object sender, EventArgs e) {
            switch(_rgColors.SelectedIndex) {
					case 0: // one color
						_gkOriginal.GradientType = GradientType.gtOneColor;
						// save values
						_gkOriginal.ColorBegin = _hueBegin;
						_gkOriginal.ColorEnd = _hueEnd;
						// Steps is written only when steps are on; otherwise the previous count
						// stays in the clone.
						_gkOriginal.Reversed = _ceOneColorReversed.Checked;
						if (_gkOriginal.UseSteps = _ceOneColorUseSteps.Checked) {
							_gkOriginal.Steps = Convert.ToInt32(_seOneColorSteps.Value);
						}
						_pnlOneColor.Visible = true;
						_pnlTwoColor.Visible = false;
						_pnlRainbow.Visible = false;
						// Re-applies this mode's advanced values, since the previous mode's panel
						// left its own values in the shared clone.
						_gkAdvSettingsUCOneColor_EventHandlerAdvSettingsUCChange(_gkAdvSettingsUCOneColor.UseBeginValue, _gkAdvSettingsUCOneColor.UseCenterValue, _gkAdvSettingsUCOneColor.UseEndValue, _gkAdvSettingsUCOneColor.BeginValue, _gkAdvSettingsUCOneColor.CenterValue, _gkAdvSettingsUCOneColor.EndValue);
						break;
					case 1: // two color
						_gkOriginal.GradientType = GradientType.gtTwoColors;
						// save values
						_gkOriginal.ColorBegin = _hueBeginDefault;
						_gkOriginal.ColorEnd = _hueEndDefault;
						_gkOriginal.Slider = _tbcTwoColorSlider.Value;
						if (_gkOriginal.UseSteps = _ceTwoColorUseSteps.Checked) {
							_gkOriginal.Steps = Convert.ToInt32(_seTwoColorSteps.Value);
						}
						_pnlOneColor.Visible = false;
						_pnlTwoColor.Visible = true;
						_pnlRainbow.Visible = false;
						// The two-color handler also resets or syncs the slider from the panel's
						// values.
						_gkAdvSettingsUCTwoColor_EventHandlerAdvSettingsUCChange(_gkAdvSettingsUCTwoColor.UseBeginValue, _gkAdvSettingsUCTwoColor.UseCenterValue, _gkAdvSettingsUCTwoColor.UseEndValue, _gkAdvSettingsUCTwoColor.BeginValue, _gkAdvSettingsUCTwoColor.CenterValue, _gkAdvSettingsUCTwoColor.EndValue);
						break;
					case 2: // rainbow
						_gkOriginal.GradientType = GradientType.gtRainbow;
						// save values
						_gkOriginal.RainbowColorsCount = Convert.ToInt32(_seRainbowColorsCount.Value);
						_gkOriginal.Reversed = _ceRainbowReversed.Checked;
						_gkOriginal.RainbowUseSteps = _ceRainbowUseSteps.Checked;
						_pnlOneColor.Visible = false;
						_pnlTwoColor.Visible = false;
						_pnlRainbow.Visible = true;
						// Rainbow values pass through the one-color handler, which only stores
						// them.
						_gkAdvSettingsUCOneColor_EventHandlerAdvSettingsUCChange(_gkAdvSettingsUCRainbow.UseBeginValue, _gkAdvSettingsUCRainbow.UseCenterValue, _gkAdvSettingsUCRainbow.UseEndValue, _gkAdvSettingsUCRainbow.BeginValue, _gkAdvSettingsUCRainbow.CenterValue, _gkAdvSettingsUCRainbow.EndValue);
						break;
				}
				// When the area is already open, only the visible panel changes; the height stays
				// the same.
				if (_blnAdvOpened) {
					AdvancedHeight();
				}
				MessageText();
				_gcGradient.Refresh();
		}

		private void _GradientControl_MouseDown(object sender, MouseEventArgs e) {
			// Ignores clicks unless a hue pick is pending.
			if (!Capture) {
				return;
			}
			// Hides the strip first, so a click outside it simply ends the pick.
			GradientKindForm_Deactivate(this, EventArgs.Empty);
			if (_rcSelect.Contains(e.Location)) {
				if (_blnBeginColor) {
					if (_blnTopColor) {
						// The offset inside the strip picks the hue, e.g. a click at x 141 with
						// _rcSelect.X 41 passes 100; that hue goes to the field, the clone and the
						// button in one chain.
						_btnOneColorBegin.Color = GradientUtils.HSB2RGB(_hueBegin = _gkOriginal.ColorBegin = _gcHueSelection.HueCalculate(e.X - _rcSelect.X));
					}
					else {
						_btnTwoColorBegin.Color = GradientUtils.HSB2RGB(_hueBeginDefault = _gkOriginal.ColorBegin = _gcHueSelection.HueCalculate(e.X - _rcSelect.X));
					}
				}
				else {
					if (_blnTopColor) {
						_btnOneColorEnd.Color = GradientUtils.HSB2RGB(_hueEnd = _gkOriginal.ColorEnd = _gcHueSelection.HueCalculate(e.X - _rcSelect.X));
					}
					else {
						_btnTwoColorEnd.Color = GradientUtils.HSB2RGB(_hueEndDefault = _gkOriginal.ColorEnd = _gcHueSelection.HueCalculate(e.X - _rcSelect.X));
					}
				}
				_gcGradient.Refresh();
			}
		}
		//--------------------------------------------------------------------------
		private void _GradientControl_MouseMove(object sender, MouseEventArgs e) {
			// Shows a crosshair only over the strip while a pick is pending.
			Cursor.Current = (Capture && _rcSelect.Contains(e.Location)) ? Cursors.Cross : Cursors.Default;
		}
		//--------------------------------------------------------------------------
		private void GradientKindForm_Deactivate(object sender, EventArgs e) {
			// Also called from the mouse-down handler to close the picker and repaint the button
			// that opened it.
			Cursor.Current = Cursors.Default;
			_gcHueSelection.Visible = false;
			if (_blnBeginColor) {
				(_blnTopColor ? _btnOneColorBegin : _btnTwoColorBegin).Refresh();
			}
			else {
				(_blnTopColor ? _btnOneColorEnd : _btnTwoColorEnd).Refresh();
			}
		}
		//--------------------------------------------------------------------------
		private void _pnlButtons_EventButtonClick(EventArgsCustomButtonClick e) {
			// Keys other than FixedCommand are ignored.
			if (e.CommandKey is FixedCommand) {
				switch ((FixedCommand)e.CommandKey) {
					case FixedCommand.Cancel:
						DialogResult = DialogResult.Cancel;
						Close();
						break;
					case FixedCommand.Save:
						// Publishes the clone; Cancel leaves _gk as the caller's object.
						_gk = _gkOriginal;
						DialogResult = DialogResult.OK;
						Close();
						break;
				}
			}
		}
		//--------------------------------------------------------------------------
		private void _tbcTwoColorSlider_ValueChanged(object sender, EventArgs e) {
            _gkOriginal.Slider = _tbcTwoColorSlider.Value;
			// With both ends set, the center follows the slider, e.g. 25 % between 0 and 200 gives
			// 25*200/100+0 = 50.
			if (_gkAdvSettingsUCTwoColor.UseBeginValue && _gkAdvSettingsUCTwoColor.UseEndValue) {
				_gkAdvSettingsUCTwoColor.CenterValue = ((decimal)_tbcTwoColorSlider.Value) * (_gkAdvSettingsUCTwoColor.EndValue - _gkAdvSettingsUCTwoColor.BeginValue) / 100 + _gkAdvSettingsUCTwoColor.BeginValue;
			}
            _lblTwoColorValue.Text = string.Format("{0} %", _tbcTwoColorSlider.Value);
			_gcGradient.Refresh();
		}
		//--------------------------------------------------------------------------
		private void _seEvent_Steps_ValueChanged(object sender, EventArgs e) {
			// Both step spinners share this handler; the spinner is chosen by the current mode.
			_gkOriginal.Steps = Convert.ToInt32((_gkOriginal.GradientType == GradientType.gtOneColor ? _seOneColorSteps : _seTwoColorSteps).Value);
			_gcGradient.Refresh();
		}
		//--------------------------------------------------------------------------
		private void _btnAdvSettings_Click(object sender, EventArgs e) {
			AdvancedSettingsShowHide();
		}
		//--------------------------------------------------------------------------
		private void AdvancedSettingsShowHide() {
			// Flips the flag and branches on its new value.
			if ((_blnAdvOpened = !_blnAdvOpened)) {
				_btnAdvSettings.ResourceID = "GradientKindForm_btnAdvSettings_1_Text";
				// Grows the form by one panel height; closing shrinks it by the same amount, so
				// the height stays paired.
				Height += _iSubFormHeight;
			AdvancedHeight();
			}
			else {
				_btnAdvSettings.ResourceID = "GradientKindForm_btnAdvSettings_0_Text";
				Height -= _iSubFormHeight;
				_gkAdvSettingsUCOneColor.Visible = _gkAdvSettingsUCTwoColor.Visible = _gkAdvSettingsUCRainbow.Visible = false;
			}
		}
		/// <summary>
		/// Only switches which panel is visible, for the current mode; the height is changed in
		/// AdvancedSettingsShowHide.
		/// </summary>
		private void AdvancedHeight() {
			switch (_gkOriginal.GradientType) {
				case GradientType.gtOneColor:
					_gkAdvSettingsUCOneColor.Visible = true;
					_gkAdvSettingsUCTwoColor.Visible = _gkAdvSettingsUCRainbow.Visible = false;
					break;
				case GradientType.gtTwoColors:
					_gkAdvSettingsUCTwoColor.Visible = true;
					_gkAdvSettingsUCOneColor.Visible = _gkAdvSettingsUCRainbow.Visible = false;
					break;
				case GradientType.gtRainbow:
					_gkAdvSettingsUCTwoColor.Visible = _gkAdvSettingsUCOneColor.Visible = false;
					_gkAdvSettingsUCRainbow.Visible = true;
					break;
			}
		}
		//--------------------------------------------------------------------------
		private void _gkAdvSettingsUCOneColor_EventHandlerAdvSettingsUCChange(bool aUseBeginValue, bool aUseCenterValue, bool aUseEndValue, decimal aBeginValue, decimal aCenterValue, decimal aEndValue) {
			GradientKindClass gkClass;

			// Stores the flags and values straight into the clone with no checks.
			gkClass = _gkOriginal;
			// set UseValue
			gkClass.UseBeginValue = aUseBeginValue;
			gkClass.UseCenterValue = aUseCenterValue;
			gkClass.UseEndValue = aUseEndValue;
			// set expert values
			gkClass.BeginValue = aBeginValue;
			gkClass.CenterValue = aCenterValue;
			gkClass.EndValue = aEndValue;
		}
		//--------------------------------------------------------------------------
		private void _gkAdvSettingsUCTwoColor_EventHandlerAdvSettingsUCChange(bool aUseBeginValue, bool aUseCenterValue, bool aUseEndValue, decimal aBeginValue, decimal aCenterValue, decimal aEndValue) {
            GradientKindClass gkClass = _gkOriginal;
            DevExpress.XtraEditors.Repository.RepositoryItemTrackBar _trackBar = _tbcTwoColorSlider.Properties;

            #region evitiamo sollecitazioni involontarie
            // Unhooked so that setting Value below does not re-enter
            // _tbcTwoColorSlider_ValueChanged and rewrite the panel's CenterValue.
            _trackBar.ValueChanged -= new EventHandler(_tbcTwoColorSlider_ValueChanged);
            #endregion
            // adjust slider
            if (aUseBeginValue && aUseEndValue && aBeginValue < aEndValue) {
				// With valid ends, the slider stays usable and, when a center is set, takes its
				// percentage.
				_tbcTwoColorSlider.Enabled = !_blnViewMode;
				if (aUseCenterValue) {
					// E.g. begin 10, end 110 and center 35 give 100*25/100 = 25.
					_tbcTwoColorSlider.Value = (int)Math.Round((100 * (aCenterValue - aBeginValue) / (aEndValue - aBeginValue)));
					gkClass.Slider = _tbcTwoColorSlider.Value;
					_gcGradient.Refresh();
                }
			}
			else if (!aUseBeginValue && !aUseCenterValue && !aUseEndValue) {
				// With no values in use the slider moves freely.
				_tbcTwoColorSlider.Enabled = !_blnViewMode;
			}
			else {
				// Any other mix, including begin not below end, locks the slider at 50.
				_tbcTwoColorSlider.Enabled = false;
				_tbcTwoColorSlider.Value = gkClass.Slider = 50;
				_gcGradient.Refresh();
			}
            #region riabilitiamo l'evento
            // Re-hooked only after all programmatic Value changes.
            _trackBar.ValueChanged += new EventHandler(_tbcTwoColorSlider_ValueChanged);
            #endregion
			// The values are stored in the clone after the slider is handled.
			_gkAdvSettingsUCOneColor_EventHandlerAdvSettingsUCChange(aUseBeginValue, aUseCenterValue, aUseEndValue, aBeginValue, aCenterValue, aEndValue);
		}
		//--------------------------------------------------------------------------
		private void _seRainbowColorsCount_ValueChanged(object sender, EventArgs e) {
			// The spinner limits the count to 2..6.
			_gkOriginal.RainbowColorsCount = Convert.ToInt32(_seRainbowColorsCount.Value);
			_gcGradient.Refresh();
		}
		//--------------------------------------------------------------------------
		private void _ceRainbowUseSteps_CheckedChanged(object sender, EventArgs e) {
			_gkOriginal.RainbowUseSteps = _ceRainbowUseSteps.Checked;
			_gcGradient.Refresh();
		}

		protected override void Dispose(bool aDisposing) {
			if (aDisposing) {
				// The two gradient controls are disposed here before the base disposes the rest.
				_gcGradient.Dispose();
				_gcHueSelection.Dispose();
			}
			base.Dispose(aDisposing);
		}

		public GradientKindClass GradientKind {
			get {
				// The caller's original unless Save ran.
				return _gk;
			}
		}

		void IMultiLanguage.LanguageUpdate() {
			// Called from the constructor before any data is loaded; it fills the radio captions
			// and checkbox texts from resources.
			base.LanguageUpdate();
			//
			_rgColors.Properties.Items[0].Description = ResourceUtils.StringGet("GradientKind_Colors_OneColor", ((IMultiLanguage)this).ResourceAssembly);
			_rgColors.Properties.Items[1].Description = ResourceUtils.StringGet("GradientKind_Colors_TwoColor", ((IMultiLanguage)this).ResourceAssembly);
			_rgColors.Properties.Items[2].Description = ResourceUtils.StringGet("GradientKind_Colors_Rainbow", ((IMultiLanguage)this).ResourceAssembly);
			_ceOneColorReversed.Text = _ceRainbowReversed.Text = ResourceUtils.StringGet("GradientKind_Reversed_Text", ((IMultiLanguage)this).ResourceAssembly);
			_ceOneColorUseSteps.Text = _ceTwoColorUseSteps.Text = ResourceUtils.StringGet("GradientKind_UseSteps_Text", ((IMultiLanguage)this).ResourceAssembly);
			_ceRainbowUseSteps.Text = ResourceUtils.StringGet("GradientKind_Rainbow_UseSteps_Text", ((IMultiLanguage)this).ResourceAssembly);
		}

		Assembly IMultiLanguage.ResourceAssembly {
			get {
				// Resources come from the base form's assembly.
				return base.ResourceAssembly;
			}
		}
	}
}
