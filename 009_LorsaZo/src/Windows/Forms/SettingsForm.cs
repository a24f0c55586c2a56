/*
 * A settings dialog that loads interface options (children count, hints, hint delay) from the
 * shared registry-settings instance and lets the user edit them. On Save, it writes them both to
 * that instance and to MideLia's static properties, then calls Save on the settings. The
 * drill-through row limit and the auto-update flag enter through a constructor and are returned
 * only through read-only properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;

namespace LorsaZo.Windows.Forms {
	public class SettingsForm : AdvancedForm {
		/// <summary>
		/// The resource key for the extra tab's caption is chosen once, when the type loads, from
		/// MideLia.ModuleType.
		/// </summary>
		private static readonly string _TabPage = MideLia.ModuleType == LorsaZo.ModuleType.mtDesktop ? "SettingsForm_tpDesktop_Text" : "SettingsForm_tpLocalViewer_Text";
		private readonly AppSettings.BATPrivateRegSettings _Settings = AppSettings.BATPrivateRegSettings.Instance;
		private bool _AutoUpdates;
		private int _DrillThroughMaxRows;
		private IContainer components;
		private ActionPanel _apButtons;
		private AdvancedTabControl _tcMain;
		private DevExpress.XtraTab.XtraTabPage _tpInterface;
		private AdvancedCheckEdit _ceIsChildrenCount;
		private AdvancedCheckEdit _ceShowHints;
		private DevExpress.XtraEditors.SpinEdit _seHintDelay;
		private AdvancedLabel _lblHintDelay;
		private DevExpress.XtraTab.XtraTabPage _tpDesktop;
		private AdvancedButton _btnProxySettings;
		private AdvancedLabel _lblDrillthroughMaxRows;
		private DevExpress.XtraEditors.SpinEdit _seDrillthroughMaxRows;
		private AdvancedCheckEdit _ceAutoUpdates;

		public SettingsForm() {
			InitializeComponent();
			_apButtons.DataBind();
			_tpInterface.Text = StringGet("SettingsForm_tpInterface_Text");
			AcceptButton = _apButtons.AcceptButton;
			CancelButton = _apButtons.CancelButton;
			_ceIsChildrenCount.Checked = _Settings.IsChildrenCount;
			_ceShowHints.Checked = _Settings.ShowHints;
			_seHintDelay.EditValue = _Settings.HintDelay;
		}

		/// <summary>
		/// In viewer mode the children-count box is disabled, but its value is still written back
		/// on Save.
		/// </summary>
		public SettingsForm(bool aIsViewer) : this() {
			_ceIsChildrenCount.Enabled = !aIsViewer;
		}

		/// <summary>
		/// InitializeComponent builds the second tab without attaching it, so only this constructor
		/// shows it.
		/// </summary>
		public SettingsForm(int aDrillThroughMaxRows, bool aAutoUpdates) : this() {
			_tpDesktop.Text = StringGet(_TabPage);
			_tcMain.TabPages.Add(_tpDesktop);
			_seDrillthroughMaxRows.EditValue = aDrillThroughMaxRows;
			_ceAutoUpdates.Checked = aAutoUpdates;
		}

		/// <summary>
		/// This and DrillThroughMaxRows keep their defaults (false and 0) unless Save was clicked,
		/// so read them after the dialog returns OK.
		/// </summary>
		public bool AutoUpdates => _AutoUpdates;

		public int DrillThroughMaxRows => _DrillThroughMaxRows;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Save command sets DialogResult to OK and any other command sets Cancel; both then
		/// close the form. The auto-updates box is placed on the tab only for the desktop module.
		/// </summary>
		private void InitializeComponent() {
			_apButtons = new ActionPanel();
			_tcMain = new AdvancedTabControl();
			_tpInterface = new DevExpress.XtraTab.XtraTabPage();
			_ceIsChildrenCount = new AdvancedCheckEdit();
			_ceShowHints = new AdvancedCheckEdit();
			_lblHintDelay = new AdvancedLabel();
			_seHintDelay = new DevExpress.XtraEditors.SpinEdit();
			_tpDesktop = new DevExpress.XtraTab.XtraTabPage();
			_lblDrillthroughMaxRows = new AdvancedLabel();
			_seDrillthroughMaxRows = new DevExpress.XtraEditors.SpinEdit();
			_ceAutoUpdates = new AdvancedCheckEdit();
			_btnProxySettings = new AdvancedButton();
			((System.ComponentModel.ISupportInitialize)(_seHintDelay.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_seDrillthroughMaxRows.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_apButtons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_tcMain)).BeginInit();
			_tcMain.SuspendLayout();
			_tpInterface.SuspendLayout();
			_tpDesktop.SuspendLayout();
			SuspendLayout();
			// 
			// _apButtons
			// 
			_apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			_apButtons.Location = new System.Drawing.Point(0, 121);
			_apButtons.Name = "_apButtons";
			_apButtons.Size = new System.Drawing.Size(300, 40);
			_apButtons.TabIndex = 1;
			_apButtons.ResourceAssembly = ResourceAssembly;
			_apButtons.ConfigurationFile = "Windows.Forms.Config.SettingsForm.xml";
			_apButtons.EventButtonClick += e => {
				if (Equals(e.CommandKey, FixedCommand.Save)) {
					_DrillThroughMaxRows = (int) _seDrillthroughMaxRows.Value;
					_AutoUpdates = _ceAutoUpdates.Checked;
					MideLia.IsChildrenCount = _Settings.IsChildrenCount = _ceIsChildrenCount.Checked;
					MideLia.ShowHints = _Settings.ShowHints = _ceShowHints.Checked;
					MideLia.HintDelay = _Settings.HintDelay = (int) _seHintDelay.Value;
					try {
						_Settings.Save();
					}
					catch (Exception) {
					}
					DialogResult = DialogResult.OK;
				}
				else {
					DialogResult = DialogResult.Cancel;
				}
				Close();
				return true;
			};
			// 
			// _tcMain
			// 
			_tcMain.AutoSize = true;
			_tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			_tcMain.Location = new System.Drawing.Point(0, 0);
			_tcMain.Name = "_tcMain";
			_tcMain.SelectedTabPage = _tpInterface;
			_tcMain.TabIndex = 0;
			_tcMain.TabPages.Add(_tpInterface);
			// 
			// _tpInterface
			// 
			_tpInterface.AutoSize = true;
			_tpInterface.Controls.Add(_ceIsChildrenCount);
			_tpInterface.Controls.Add(_ceShowHints);
			_tpInterface.Controls.Add(_lblHintDelay);
			_tpInterface.Controls.Add(_seHintDelay);
			_tpInterface.Name = "_tpInterface";
			// 
			// _ceIsChildrenCount
			// 
			_ceIsChildrenCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			_ceIsChildrenCount.AutoSize = true;
			_ceIsChildrenCount.Checked = true;
			_ceIsChildrenCount.Location = new System.Drawing.Point(9, 9);
			_ceIsChildrenCount.Size = new System.Drawing.Size(270, 18);
			_ceIsChildrenCount.Name = "_ceIsChildrenCount";
			_ceIsChildrenCount.ResourceID = "SettingsForm_ceIsChildrenCount_Text";
			_ceIsChildrenCount.TabIndex = 0;
			// 
			// _ceShowHints
			// 
			_ceShowHints.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			_ceShowHints.AutoSize = true;
			_ceShowHints.Checked = true;
			_ceShowHints.Location = new System.Drawing.Point(9, 34);
			_ceShowHints.Size = new System.Drawing.Size(250, 18);
			_ceShowHints.Name = "_ceShowHints";
			_ceShowHints.ResourceID = "SettingsForm_ceShowHints_Text";
			_ceShowHints.TabIndex = 1;
			_ceShowHints.EditValueChanged += (e, @as) => _lblHintDelay.Enabled = _seHintDelay.Enabled = _ceShowHints.Checked;
			// 
			// _lblHintDelay
			// 
			_lblHintDelay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			_lblHintDelay.AutoSize = true;
			_lblHintDelay.Location = new System.Drawing.Point(9, 60);
			_lblHintDelay.Name = "_lblHintDelay";
			_lblHintDelay.Size = new System.Drawing.Size(150, 13);
			_lblHintDelay.TabIndex = 2;
			_lblHintDelay.ResourceID = "SettingsForm_lblHintDelay_Text";
			// 
			// _seHintDelay
			// 
			_seHintDelay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			_seHintDelay.EditValue = new decimal(new[] {0, 0, 0, 0});
			_seHintDelay.Properties.MinValue = new decimal(new[] {0, 0, 0, 0});
			_seHintDelay.Properties.MaxValue = new decimal(new[] {2147483647, 0, 0, 0});
			_seHintDelay.Properties.Mask.EditMask = "D";
			_seHintDelay.Location = new System.Drawing.Point(190, 58);
			_seHintDelay.Name = "_seHintDelay";
			_seHintDelay.Size = new System.Drawing.Size(60, 20);
			_seHintDelay.TabIndex = 3;
			_seHintDelay.Properties.Buttons.AddRange(new[] {new DevExpress.XtraEditors.Controls.EditorButton()});
			// 
			// _tpDesktop
			// 
			_tpDesktop.AutoSize = true;
			_tpDesktop.Controls.Add(_seDrillthroughMaxRows);
			if (MideLia.ModuleType == LorsaZo.ModuleType.mtDesktop) {
				_tpDesktop.Controls.Add(_ceAutoUpdates);
			}
			_tpDesktop.Controls.Add(_lblDrillthroughMaxRows);
			_tpDesktop.Controls.Add(_btnProxySettings);
			_tpDesktop.Name = "_tpDesktop";
			// 
			// _btnProxySettings
			// 
			_btnProxySettings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			_btnProxySettings.Location = new System.Drawing.Point(9, 60);
			_btnProxySettings.Name = "_btnProxySettings";
			_btnProxySettings.Size = new System.Drawing.Size(150, 22);
			_btnProxySettings.TabIndex = 9;
			_btnProxySettings.ResourceID = "SettingsForm_btnProxySettings";
			_btnProxySettings.Click += (e, @as) => Utils.ProxyHelper.ProxyFormShow(this);
			// 
			// _lblDrillthroughMaxRows
			// 
			_lblDrillthroughMaxRows.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			_lblDrillthroughMaxRows.AutoSize = true;
			_lblDrillthroughMaxRows.Location = new System.Drawing.Point(9, 12);
			_lblDrillthroughMaxRows.Name = "_lblDrillthroughMaxRows";
			_lblDrillthroughMaxRows.Size = new System.Drawing.Size(110, 13);
			_lblDrillthroughMaxRows.TabIndex = 0;
			_lblDrillthroughMaxRows.ResourceID = "SettingsForm_lblDrillthroughMaxRows_Text";
			// 
			// _ceAutoUpdates
			// 
			_ceAutoUpdates.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			_ceAutoUpdates.AutoSize = true;
			_ceAutoUpdates.Location = new System.Drawing.Point(9, 35);
			_ceAutoUpdates.Size = new System.Drawing.Size(250, 18);
			_ceAutoUpdates.Name = "_ceAutoUpdates";
			_ceAutoUpdates.ResourceID = "SettingsForm_lblAutoUpdates_Text";
			_ceAutoUpdates.TabIndex = 1;
			// 
			// _seDrillthroughMaxRows
			// 
			_seDrillthroughMaxRows.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			_seDrillthroughMaxRows.EditValue = new decimal(new [] {1, 0, 0, 0});
			_seDrillthroughMaxRows.Properties.MinValue = new decimal(new [] {1, 0, 0, 0});
			_seDrillthroughMaxRows.Properties.MaxValue = new decimal(new [] {2147483647, 0, 0, 0});
			_seDrillthroughMaxRows.Properties.Mask.EditMask = "D";
			_seDrillthroughMaxRows.Location = new System.Drawing.Point(150, 9);
			_seDrillthroughMaxRows.Name = "_seDrillthroughMaxRows";
			_seDrillthroughMaxRows.Size = new System.Drawing.Size(100, 20);
			_seDrillthroughMaxRows.TabIndex = 2;
			_seDrillthroughMaxRows.Properties.Buttons.AddRange(new[] {new DevExpress.XtraEditors.Controls.EditorButton()});
			// 
			// SettingsForm
			// 
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(300, 161);
			Controls.Add(_tcMain);
			Controls.Add(_apButtons);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Name = "SettingsForm";
			MinimumSize = new System.Drawing.Size(300, 161);
			ResourceID = "SettingsForm_FormCaption_Text";
			((System.ComponentModel.ISupportInitialize)(_seHintDelay.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_seDrillthroughMaxRows.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_apButtons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_tcMain)).EndInit();
			_tcMain.ResumeLayout(false);
			_tpInterface.ResumeLayout(false);
			_tpInterface.PerformLayout();
			_tpDesktop.ResumeLayout(false);
			_tpDesktop.PerformLayout();
			ResumeLayout(false);
		}
	}
}
