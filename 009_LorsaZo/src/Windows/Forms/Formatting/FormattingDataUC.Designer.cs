#pragma warning disable 108
namespace LorsaZo.Windows.Forms.Formatting
{
	public partial class FormattingDataUC
	{
		public FormattingDataUC()
		{
			InitializeComponent();
		}

		private FormsFramework.Windows.Forms.AdvancedGroupControl _gcMeasures;
		private FormsFramework.Windows.Forms.AdvancedGroupControl _gcLayout;
		private FormsFramework.Windows.Forms.AdvancedGroupControl _gcFont;
		private FormsFramework.Windows.Forms.AdvancedGroupControl _gcFormat;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblMeasureValueType;
		private FormsFramework.Windows.Forms.Editors.AdvancedComboBox _cbMeasureValueType;
		private FormsFramework.Windows.Forms.DMC.BusinessObjectDMC _dmcLayout;
		private FormsFramework.Windows.Forms.DMC.BusinessObjectDMC _dmcFont;
		private FormsFramework.Windows.Forms.DMC.BusinessObjectDMC _dmcNumberFormat;
		private FormsFramework.Windows.Forms.DMC.BusinessObjectDMC _dmcDateFormat;
		private OlapFormsFramework.Windows.Forms.Editors.OlapTree _otMeasures;
		private FormsFramework.Windows.Forms.AdvancedButton[] _btnExpand;
		private FormsFramework.Windows.Forms.AdvancedButton _btnUpdate;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblShowToolTips;
		private DevExpress.XtraEditors.CheckEdit _chShowToolTips;

		private void InitializeComponent()
		{
			this._gcMeasures = new FormsFramework.Windows.Forms.AdvancedGroupControl();
			this._otMeasures = new OlapFormsFramework.Windows.Forms.Editors.OlapTree();
			this._gcLayout = new FormsFramework.Windows.Forms.AdvancedGroupControl();
			this._dmcLayout = new FormsFramework.Windows.Forms.DMC.BusinessObjectDMC();
			this._gcFont = new FormsFramework.Windows.Forms.AdvancedGroupControl();
			this._dmcFont = new FormsFramework.Windows.Forms.DMC.BusinessObjectDMC();
			this._gcFormat = new FormsFramework.Windows.Forms.AdvancedGroupControl();
			this._lblMeasureValueType = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._cbMeasureValueType = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
			this._dmcNumberFormat = new FormsFramework.Windows.Forms.DMC.BusinessObjectDMC();
			this._dmcDateFormat = new FormsFramework.Windows.Forms.DMC.BusinessObjectDMC();
			this._btnUpdate = new FormsFramework.Windows.Forms.AdvancedButton();
			this._lblShowToolTips = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._chShowToolTips = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this._gcMeasures)).BeginInit();
			this._gcMeasures.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._otMeasures)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gcLayout)).BeginInit();
			this._gcLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._gcFont)).BeginInit();
			this._gcFont.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._gcFormat)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._cbMeasureValueType.Properties)).BeginInit();
			this._gcFormat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._chShowToolTips.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _otMeasures
			// 
			this._otMeasures.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._otMeasures.Dock = System.Windows.Forms.DockStyle.Fill;
			this._otMeasures.Location = new System.Drawing.Point(0, 0);
			this._otMeasures.Name = "_otMeasures";
			this._otMeasures.OptionsBehavior.Editable = false;
			this._otMeasures.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._otMeasures.OptionsView.ShowColumns = false;
			this._otMeasures.OptionsView.ShowIndicator = false;
			this._otMeasures.RootValue = -1;
			this._otMeasures.Size = new System.Drawing.Size(200, 600);
			this._otMeasures.TabIndex = 0;
			// 
			// _gcMeasures
			// 
			this._gcMeasures.Controls.Add(this._otMeasures);
			this._gcMeasures.Dock = System.Windows.Forms.DockStyle.Left;
			this._gcMeasures.Location = new System.Drawing.Point(0, 0);
			this._gcMeasures.Name = "_gcMeasures";
			this._gcMeasures.Size = new System.Drawing.Size(200, 600);
			this._gcMeasures.TabIndex = 0;
			// 
			// _dmcLayout
			// 
			this._dmcLayout.ConfigurationFile = "Windows.Forms.Formatting.Config.LayoutSettingsDMC.xml";
			this._dmcLayout.DataSource = null;
			this._dmcLayout.Dock = System.Windows.Forms.DockStyle.Top;
			this._dmcLayout.Location = new System.Drawing.Point(3, 17);
			this._dmcLayout.Name = "_dmcLayout";
			this._dmcLayout.Size = new System.Drawing.Size(394, 96);
			this._dmcLayout.SizeMode = FormsFramework.SizeMode.Auto;
			this._dmcLayout.TabIndex = 1;
			// 
			// _gcLayout
			// 
			this._gcLayout.Controls.Add(this._dmcLayout);
			this._gcLayout.Dock = System.Windows.Forms.DockStyle.Top;
			this._gcLayout.Location = new System.Drawing.Point(200, 0);
			this._gcLayout.Name = "_gcLayout";
			this._gcLayout.ResourceID = "Common_CaptionCap_Layout";
			this._gcLayout.Size = new System.Drawing.Size(400, 116);
			this._gcLayout.TabIndex = 1;
			// 
			// _dmcFont
			// 
			this._dmcFont.ConfigurationFile = "Windows.Forms.Formatting.Config.FontSettingsDMC.xml";
			this._dmcFont.DataSource = null;
			this._dmcFont.Dock = System.Windows.Forms.DockStyle.Top;
			this._dmcFont.Location = new System.Drawing.Point(3, 17);
			this._dmcFont.Name = "_dmcFont";
			this._dmcFont.Size = new System.Drawing.Size(394, 208);
			this._dmcFont.SizeMode = FormsFramework.SizeMode.Auto;
			this._dmcFont.TabIndex = 0;
			// 
			// _gcFont
			// 
			this._gcFont.Controls.Add(this._dmcFont);
			this._gcFont.Dock = System.Windows.Forms.DockStyle.Top;
			this._gcFont.Location = new System.Drawing.Point(200, 116);
			this._gcFont.Name = "_gcFont";
			this._gcFont.ResourceID = "Common_CaptionCap_Font";
			this._gcFont.Size = new System.Drawing.Size(400, 228);
			this._gcFont.TabIndex = 0;
			// 
			// _gcFormat
			// 
			this._gcFormat.Controls.Add(this._lblMeasureValueType);
			this._gcFormat.Controls.Add(this._cbMeasureValueType);
			this._gcFormat.Controls.Add(this._dmcNumberFormat);
			this._gcFormat.Controls.Add(this._dmcDateFormat);
			this._gcFormat.Dock = System.Windows.Forms.DockStyle.Top;
			this._gcFormat.Location = new System.Drawing.Point(200, 344);
			this._gcFormat.Name = "_gcFormat";
			this._gcFormat.ResourceID = "Common_CaptionCap_Format";
			this._gcFormat.Size = new System.Drawing.Size(400, 211);
			this._gcFormat.TabIndex = 0;
			// 
			// _lblMeasureValueType
			// 
			this._lblMeasureValueType.Location = new System.Drawing.Point(15, 30);
			this._lblMeasureValueType.Size = new System.Drawing.Size(115, 13);
			this._lblMeasureValueType.Name = "_lblMeasureValueType";
			this._lblMeasureValueType.ResourceID = "FormattingDataUC_lblMeasureValueType_Text";
			// 
			// _cbMeasureValueType
			// 
			this._cbMeasureValueType.Location = new System.Drawing.Point(171, 30);
			this._cbMeasureValueType.Name = "_cbMeasureValueType";
			this._cbMeasureValueType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._cbMeasureValueType.Properties.DataSource = null;
			this._cbMeasureValueType.Size = new System.Drawing.Size(267, 21);
			this._cbMeasureValueType.TabIndex = 0;
			this._cbMeasureValueType.SelectedIndexChanged += (e, args) =>
			{
				switch (this._cbMeasureValueType.SelectedIndex)
				{
					case 0:
						this._formatRuleCurrent.Format.FormatType = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType.ftNumber;
						this._dmcNumberFormat.Visible = true;
						this._dmcDateFormat.Visible = false;
						this._gcFormat.ClientSize = new System.Drawing.Size(this._gcFormat.ClientSize.Width, this._dmcNumberFormat.Height + this._cbMeasureValueType.Height + 7 + 20);
						this._cbMeasureValueType.Location = new System.Drawing.Point(171, 30);
						this._cbMeasureValueType.Size = new System.Drawing.Size(239, 30);

						break;
					case 1:
						this._formatRuleCurrent.Format.FormatType = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType.ftDate;
						this._dmcNumberFormat.Visible = false;
						this._dmcDateFormat.Visible = true;
						this._gcFormat.ClientSize = new System.Drawing.Size(this._gcFormat.ClientSize.Width, this._dmcDateFormat.Height + this._cbMeasureValueType.Height + 7 + 20);
						this._cbMeasureValueType.Location = new System.Drawing.Point(143, 30);
						this._cbMeasureValueType.Size = new System.Drawing.Size(267, 21);
						break;
					case 2:
						this._formatRuleCurrent.Format.FormatType = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType.ftText;
						this._dmcNumberFormat.Visible = false;
						this._dmcDateFormat.Visible = false;
						this._gcFormat.ClientSize = new System.Drawing.Size(this._gcFormat.ClientSize.Width, this._cbMeasureValueType.Height + 19 + 20);
						break;
				}

				this._btnUpdate.Location = new System.Drawing.Point(this._btnUpdate.Left, this._gcFormat.Top + this._gcFormat.Height + 10);
				this._lblShowToolTips.Location = new System.Drawing.Point(this._lblShowToolTips.Left, this._btnUpdate.Top + this._btnUpdate.Height + 10 + 2);
				this._chShowToolTips.Location = new System.Drawing.Point(this._chShowToolTips.Left, this._btnUpdate.Top + this._btnUpdate.Height + 10);
			};

			// 
			// _dmcNumberFormat
			// 
			this._dmcNumberFormat.ConfigurationFile = "Windows.Forms.Formatting.Config.FormatNumberSettingsDMC.xml";
			this._dmcNumberFormat.DataSource = null;
			this._dmcNumberFormat.Location = new System.Drawing.Point(3, 45);
			this._dmcNumberFormat.Name = "_dmcNumberFormat";
			this._dmcNumberFormat.Size = new System.Drawing.Size(421, 96);
			this._dmcNumberFormat.SizeMode = FormsFramework.SizeMode.Auto;
			this._dmcNumberFormat.TabIndex = 1;
			this._dmcNumberFormat.Visible = true;
			this._dmcNumberFormat.EventDataBound += (e) =>
			{
				var numberCategory = (OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatNumberCategory)e.DisplayData["NumberCategory"];
				var useInterfaceSettings = (bool)e.DisplayData["UseInterfaceSettings"];
				e.EditorsEnabled["UseInterfaceSettings"] = e.EditorsEnabled["DecimalPlaces"] = numberCategory != OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatNumberCategory.fcDefault;
				e.EditorsEnabled["Separator"] = e.EditorsEnabled["DecimalPoint"] = numberCategory != OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatNumberCategory.fcDefault && !useInterfaceSettings;
				e.EditorsEnabled["Currency"] = numberCategory == OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatNumberCategory.fcCurrency;
			};

			this._dmcNumberFormat.EventValueChanged += _dmcNumberFormat_EventValueChanged;
			this._dmcNumberFormat.LabelColumnWidth = new int?(143);
			// 
			// _dmcDateFormat
			// 
			this._dmcDateFormat.ConfigurationFile = "Windows.Forms.Formatting.Config.FormatDateSettingsDMC.xml";
			this._dmcDateFormat.DataSource = null;
			this._dmcDateFormat.Location = new System.Drawing.Point(3, 50);
			this._dmcDateFormat.Name = "_dmcDateFormat";
			this._dmcDateFormat.Size = new System.Drawing.Size(421, 96);
			this._dmcDateFormat.SizeMode = FormsFramework.SizeMode.Auto;
			this._dmcDateFormat.TabIndex = 1;
			this._dmcDateFormat.Visible = false;
			this._dmcDateFormat.EventDataBound += e =>
			{
				ChangeLocationDateTimeTypes((OlapFormsFramework.Windows.Forms.Grid.Formatting.Location)e.DisplayData["Location"]);
				var dateCategory = (OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatDateCategory)e.DisplayData["DateCategory"];

				var cmbType = this._dmcDateFormat.EditorGet("DateTimeType");
				switch (dateCategory)
				{
					case OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatDateCategory.fdcDefault:
					case OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatDateCategory.fdcDateTime:
						((FormsFramework.Windows.Forms.Editors.AdvancedComboBox)cmbType).Properties.DataSource = WideDateTimeTypes;
						break;
					case OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatDateCategory.fdcDate:
						((FormsFramework.Windows.Forms.Editors.AdvancedComboBox)cmbType).Properties.DataSource = ShortDateTimeTypes;
						break;
					case OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatDateCategory.fdcTime:
						((FormsFramework.Windows.Forms.Editors.AdvancedComboBox)cmbType).Properties.DataSource = TimeTypes;
						break;
				}

				e.DisplayData["DateTimeType"] = (int)_formatRuleCurrent.Format.DateTimeType;
				((FormsFramework.Windows.Forms.Editors.AdvancedComboBox)cmbType).Properties.DataBind();
				e.EditorsEnabled["DateTimeType"] = e.EditorsEnabled["Location"] = dateCategory != OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatDateCategory.fdcDefault;
			};
			
			this._dmcDateFormat.EventValueChanged += _dmcDateFormat_EventValueChanged;
			this._dmcDateFormat.LabelColumnWidth = new int?(115);
			// 
			// _btnUpdate
			// 
			this._btnUpdate.Location = new System.Drawing.Point(204, 575);
			this._btnUpdate.Name = "_btnUpdate";
			this._btnUpdate.Size = new System.Drawing.Size(160, 23);
			this._btnUpdate.TabIndex = 2;
			this._btnUpdate.Click += _btnUpdate_Click;
			// 
			// _lblShowToolTips
			// 
			this._lblShowToolTips.Location = new System.Drawing.Point(204, 610);
			this._lblShowToolTips.Name = "_lblShowToolTips";
			this._lblShowToolTips.ResourceID = "FormattingDataUC_lblShowToolTips_Text";
			// 
			// _chShowToolTips
			// 
			this._chShowToolTips.Location = new System.Drawing.Point(270, 607);
			this._chShowToolTips.Name = "_chShowToolTips";
			this._chShowToolTips.Properties.Caption = string.Empty;
			this._chShowToolTips.Size = new System.Drawing.Size(18, 18);
			this._chShowToolTips.TabIndex = 4;
			// 
			// FormattingDataUC
			// 
			this.Controls.Add(this._chShowToolTips);
			this.Controls.Add(this._lblShowToolTips);
			this.Controls.Add(this._btnUpdate);
			this.Controls.Add(this._gcFormat);
			this.Controls.Add(this._gcFont);
			this.Controls.Add(this._gcLayout);
			this.Controls.Add(this._gcMeasures);
			this.Name = "FormattingDataUC";
			this.Size = new System.Drawing.Size(600, 600);
			((System.ComponentModel.ISupportInitialize)(this._gcMeasures)).EndInit();
			this._gcMeasures.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._otMeasures)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gcLayout)).EndInit();
			this._gcLayout.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._gcFont)).EndInit();
			this._gcFont.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._cbMeasureValueType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gcFormat)).EndInit();
			this._gcFormat.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._chShowToolTips.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		private static DevExpress.Utils.Images _image = FormsFramework.Windows.Forms.AdvancedImageCollection.ImageCollectionGet(typeof(FormattingDataUC), new System.Drawing.Size(12, 12)).Images;
		private void InitializeExpandButtons()
		{
			this.PerformLayout();
			FormsFramework.Windows.Forms.AdvancedButton[] _expandButtons = new FormsFramework.Windows.Forms.AdvancedButton[2];
			FormsFramework.Windows.Forms.AdvancedButton btnResult;
			for (int i = 0; i <= 1; i++)
			{
				btnResult = new FormsFramework.Windows.Forms.AdvancedButton();
				btnResult.AllowFocus = false;
				btnResult.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
				btnResult.Image = _image[3 + i];
				btnResult.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
				btnResult.Location = new System.Drawing.Point(this._otMeasures.Right + i * 17 - 33, (int)((this._otMeasures.Top >> 1) - 8));
				btnResult.Name = "btnExpand" + i;
				btnResult.ShowToolTips = true;
				btnResult.Size = new System.Drawing.Size(16, 16);
				btnResult.TabStop = false;
				btnResult.Tag = i;
				btnResult.ToolTip = FrameworkBase.Utils.ResourceUtils.StringGet(string.Format("FormattingDataUC_btnExpand{0}_ToolTip", i), ResourceAssembly);

				btnResult.Click += (object e, System.EventArgs args) =>
				{
					if ((int)((FormsFramework.Windows.Forms.AdvancedButton)e).Tag == 0)
					{
						this._otMeasures.CollapseAll();
					}
					else
					{
						this._otMeasures.ExpandAll();

					}
				};

				btnResult.Enabled = this._otMeasures.OptionsView.ShowRoot;
				this._gcMeasures.Controls.Add(btnResult);
				_expandButtons[i] = btnResult;
			}

			this._btnExpand = _expandButtons;
		}
	}
}
