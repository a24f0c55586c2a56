namespace LorsaZo.Windows.Forms.Scatter
{
  partial class ScatterSelectionUC
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this._pnlOpacityTrails = new FormsFramework.Windows.Forms.AdvancedPanel();
      this._btnClearTrails = new FormsFramework.Windows.Forms.AdvancedButton();
      this._ceTrails = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._tbOpacity = new DevExpress.XtraEditors.TrackBarControl();
      this._scGroupsItems = new DevExpress.XtraEditors.SplitterControl();
      this._celSelectionGroup = new FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox();
      this._cbGroups = new DevExpress.XtraEditors.ImageComboBoxEdit();
      this._btnClearGroupSelection = new FormsFramework.Windows.Forms.AdvancedButton();
      this._gcSelectionGroups = new FormsFramework.Windows.Forms.AdvancedGroupControl();
      this._celSelectionItems = new FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox();
      this._ceSelectedGroupsOnly = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._btnClearItemsSelection = new FormsFramework.Windows.Forms.AdvancedButton();
      this._gcSelectionItems = new FormsFramework.Windows.Forms.AdvancedGroupControl();
      this._ceShowHints = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      ((System.ComponentModel.ISupportInitialize)(this._pnlOpacityTrails)).BeginInit();
      this._pnlOpacityTrails.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._ceTrails.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._tbOpacity)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._tbOpacity.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._celSelectionGroup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._cbGroups.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcSelectionGroups)).BeginInit();
      this._gcSelectionGroups.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._celSelectionItems)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceSelectedGroupsOnly.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcSelectionItems)).BeginInit();
      this._gcSelectionItems.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._ceShowHints.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // _pnlOpacityTrails
      // 
      this._pnlOpacityTrails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
      this._pnlOpacityTrails.Controls.Add(this._btnClearTrails);
      this._pnlOpacityTrails.Controls.Add(this._ceTrails);
      this._pnlOpacityTrails.Controls.Add(this._tbOpacity);
      this._pnlOpacityTrails.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._pnlOpacityTrails.Location = new System.Drawing.Point(0, 419);
      this._pnlOpacityTrails.Name = "_pnlOpacityTrails";
      this._pnlOpacityTrails.Size = new System.Drawing.Size(176, 46);
      this._pnlOpacityTrails.TabIndex = 3;
      // 
      // _btnClearTrails
      // 
      this._btnClearTrails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._btnClearTrails.Enabled = false;
      this._btnClearTrails.IsResourceIDCustom = false;
      this._btnClearTrails.Location = new System.Drawing.Point(50, 23);
      this._btnClearTrails.Name = "_btnClearTrails";
      this._btnClearTrails.ResourceID = "ScatterSelectionUC_BtnClearTrails_Caption";
      this._btnClearTrails.Size = new System.Drawing.Size(122, 23);
      this._btnClearTrails.TabIndex = 2;
      this._btnClearTrails.Click += new System.EventHandler(this._btnClearTrails_Click);
      // 
      // _ceTrails
      // 
      this._ceTrails.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._ceTrails.EditValue = true;
      this._ceTrails.Enabled = false;
      this._ceTrails.Location = new System.Drawing.Point(0, 27);
      this._ceTrails.Name = "_ceTrails";
      this._ceTrails.ResourceID = "ScatterSelectionUC_CETrails_Text";
      this._ceTrails.Size = new System.Drawing.Size(176, 19);
      this._ceTrails.TabIndex = 0;
      this._ceTrails.CheckedChanged += new System.EventHandler(this._ceTrails_CheckedChanged);
      // 
      // _tbOpacity
      // 
      this._tbOpacity.Dock = System.Windows.Forms.DockStyle.Top;
      this._tbOpacity.EditValue = 75;
      this._tbOpacity.Enabled = false;
      this._tbOpacity.Location = new System.Drawing.Point(0, 0);
      this._tbOpacity.Name = "_tbOpacity";
      this._tbOpacity.Properties.AllowFocused = false;
      this._tbOpacity.Properties.LargeChange = 10;
      this._tbOpacity.Properties.Maximum = 255;
      this._tbOpacity.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
      this._tbOpacity.Size = new System.Drawing.Size(176, 45);
      this._tbOpacity.TabIndex = 1;
      this._tbOpacity.Value = 75;
      this._tbOpacity.EditValueChanged += new System.EventHandler(this._tbOpacity_EditValueChanged);
      this._tbOpacity.MouseUp += new System.Windows.Forms.MouseEventHandler(this._tbOpacity_MouseUp);
      this._tbOpacity.MouseDown += new System.Windows.Forms.MouseEventHandler(this._tbOpacity_MouseDown);
      // 
      // _scGroupsItems
      // 
      this._scGroupsItems.Dock = System.Windows.Forms.DockStyle.Top;
      this._scGroupsItems.Location = new System.Drawing.Point(0, 153);
      this._scGroupsItems.MinExtra = 110;
      this._scGroupsItems.MinSize = 150;
      this._scGroupsItems.Name = "_scGroupsItems";
      this._scGroupsItems.Size = new System.Drawing.Size(176, 6);
      this._scGroupsItems.TabIndex = 1;
      this._scGroupsItems.TabStop = false;
      // 
      // _celSelectionGroup
      // 
      this._celSelectionGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._celSelectionGroup.HotTrackItems = true;
      this._celSelectionGroup.LeftCoord = 0;
      this._celSelectionGroup.Location = new System.Drawing.Point(5, 50);
      this._celSelectionGroup.Name = "_celSelectionGroup";
      this._celSelectionGroup.Size = new System.Drawing.Size(166, 68);
      this._celSelectionGroup.TabIndex = 0;
      this._celSelectionGroup.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this._celSelectionGroup_ItemCheck);
      this._celSelectionGroup.MouseLeave += new System.EventHandler(this._AdvancedCheckedListBox_MouseLeave);
      this._celSelectionGroup.EventHotTrackIndexChanged += new System.EventHandler(this._celSelectionGroup_EventHotTrackIndexChanged);
      this._celSelectionGroup.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Skinned;
      // 
      // _cbGroups
      // 
      this._cbGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._cbGroups.Enabled = false;
      this._cbGroups.Location = new System.Drawing.Point(5, 24);
      this._cbGroups.Name = "_cbGroups";
      this._cbGroups.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this._cbGroups.Size = new System.Drawing.Size(166, 20);
      this._cbGroups.TabIndex = 1;
      this._cbGroups.SelectedIndexChanged += new System.EventHandler(this._cbGroups_SelectedIndexChanged);
      // 
      // _btnClearGroupSelection
      // 
      this._btnClearGroupSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._btnClearGroupSelection.Enabled = false;
      this._btnClearGroupSelection.IsResourceIDCustom = false;
      this._btnClearGroupSelection.Location = new System.Drawing.Point(4, 120);
      this._btnClearGroupSelection.Name = "_btnClearGroupSelection";
      this._btnClearGroupSelection.ResourceID = "ScatterSelectionUC_BtnClear_Caption";
      this._btnClearGroupSelection.Size = new System.Drawing.Size(168, 23);
      this._btnClearGroupSelection.TabIndex = 2;
      this._btnClearGroupSelection.Click += new System.EventHandler(this._btnClearGroupSelection_Click);
      // 
      // _gcSelectionGroups
      // 
      this._gcSelectionGroups.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
      this._gcSelectionGroups.Controls.Add(this._btnClearGroupSelection);
      this._gcSelectionGroups.Controls.Add(this._cbGroups);
      this._gcSelectionGroups.Controls.Add(this._celSelectionGroup);
      this._gcSelectionGroups.Dock = System.Windows.Forms.DockStyle.Top;
      this._gcSelectionGroups.IsResourceIDCustom = false;
      this._gcSelectionGroups.Location = new System.Drawing.Point(0, 0);
      this._gcSelectionGroups.MinimumSize = new System.Drawing.Size(81, 118);
      this._gcSelectionGroups.Name = "_gcSelectionGroups";
      this._gcSelectionGroups.ResourceID = "ScatterSelectionUC_GCGroups_Caption";
      this._gcSelectionGroups.Size = new System.Drawing.Size(176, 153);
      this._gcSelectionGroups.TabIndex = 5;
      // 
      // _celSelectionItems
      // 
      this._celSelectionItems.HotTrackItems = true;
      this._celSelectionItems.LeftCoord = 0;
      this._celSelectionItems.Location = new System.Drawing.Point(5, 23);
      this._celSelectionItems.Name = "_celSelectionItems";
      this._celSelectionItems.Size = new System.Drawing.Size(166, 167);
      this._celSelectionItems.TabIndex = 0;
      this._celSelectionItems.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this._celSelectionItems_ItemCheck);
      this._celSelectionItems.MouseLeave += new System.EventHandler(this._AdvancedCheckedListBox_MouseLeave);
      this._celSelectionItems.EventHotTrackIndexChanged += new System.EventHandler(this._celSelectionItems_EventHotTrackIndexChanged);
      this._celSelectionItems.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Skinned;
      // 
      // _ceSelectedGroupsOnly
      // 
      this._ceSelectedGroupsOnly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._ceSelectedGroupsOnly.Enabled = false;
      this._ceSelectedGroupsOnly.Location = new System.Drawing.Point(5, 217);
      this._ceSelectedGroupsOnly.Name = "_ceSelectedGroupsOnly";
      this._ceSelectedGroupsOnly.ResourceID = "ScatterSelectionUC_CEFromGroupsOnly_Text";
      this._ceSelectedGroupsOnly.Size = new System.Drawing.Size(166, 19);
      this._ceSelectedGroupsOnly.TabIndex = 1;
      this._ceSelectedGroupsOnly.CheckedChanged += new System.EventHandler(this._ceSelectedGroupsOnly_CheckedChanged);
      // 
      // _btnClearItemsSelection
      // 
      this._btnClearItemsSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._btnClearItemsSelection.Enabled = false;
      this._btnClearItemsSelection.IsResourceIDCustom = false;
      this._btnClearItemsSelection.Location = new System.Drawing.Point(4, 192);
      this._btnClearItemsSelection.Name = "_btnClearItemsSelection";
      this._btnClearItemsSelection.ResourceID = "ScatterSelectionUC_BtnClear_Caption";
      this._btnClearItemsSelection.Size = new System.Drawing.Size(168, 23);
      this._btnClearItemsSelection.TabIndex = 2;
      this._btnClearItemsSelection.Click += new System.EventHandler(this._btnClearItemsSelection_Click);
      // 
      // _gcSelectionItems
      // 
      this._gcSelectionItems.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
      this._gcSelectionItems.Controls.Add(this._ceShowHints);
      this._gcSelectionItems.Controls.Add(this._btnClearItemsSelection);
      this._gcSelectionItems.Controls.Add(this._ceSelectedGroupsOnly);
      this._gcSelectionItems.Controls.Add(this._celSelectionItems);
      this._gcSelectionItems.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gcSelectionItems.IsResourceIDCustom = false;
      this._gcSelectionItems.Location = new System.Drawing.Point(0, 159);
      this._gcSelectionItems.MinimumSize = new System.Drawing.Size(81, 115);
      this._gcSelectionItems.Name = "_gcSelectionItems";
      this._gcSelectionItems.ResourceID = "ScatterSelectionUC_GCItems_Caption";
      this._gcSelectionItems.Size = new System.Drawing.Size(176, 260);
      this._gcSelectionItems.TabIndex = 4;
      this._gcSelectionItems.SizeChanged += new System.EventHandler(this.advancedGroupControl2_SizeChanged);
      // 
      // _ceShowHints
      // 
      this._ceShowHints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._ceShowHints.Enabled = false;
      this._ceShowHints.Location = new System.Drawing.Point(5, 238);
      this._ceShowHints.Name = "_ceShowHints";
      this._ceShowHints.ResourceID = "ScatterSelectionUC_CEShowHints_Text";
      this._ceShowHints.Size = new System.Drawing.Size(166, 19);
      this._ceShowHints.TabIndex = 3;
      this._ceShowHints.CheckedChanged += new System.EventHandler(this._ceShowHints_CheckedChanged);
      // 
      // ScatterSelectionUC
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._gcSelectionItems);
      this.Controls.Add(this._pnlOpacityTrails);
      this.Controls.Add(this._scGroupsItems);
      this.Controls.Add(this._gcSelectionGroups);
      this.Name = "ScatterSelectionUC";
      this.Size = new System.Drawing.Size(176, 465);
      ((System.ComponentModel.ISupportInitialize)(this._pnlOpacityTrails)).EndInit();
      this._pnlOpacityTrails.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._ceTrails.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._tbOpacity.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._tbOpacity)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._celSelectionGroup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._cbGroups.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcSelectionGroups)).EndInit();
      this._gcSelectionGroups.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._celSelectionItems)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceSelectedGroupsOnly.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcSelectionItems)).EndInit();
      this._gcSelectionItems.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._ceShowHints.Properties)).EndInit();
      this.ResumeLayout(false);
    }

    private FormsFramework.Windows.Forms.AdvancedPanel _pnlOpacityTrails;
    private DevExpress.XtraEditors.TrackBarControl _tbOpacity;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceTrails;
    private DevExpress.XtraEditors.SplitterControl _scGroupsItems;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox _celSelectionGroup;
    private DevExpress.XtraEditors.ImageComboBoxEdit _cbGroups;
    private FormsFramework.Windows.Forms.AdvancedButton _btnClearGroupSelection;
    private FormsFramework.Windows.Forms.AdvancedGroupControl _gcSelectionGroups;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox _celSelectionItems;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceSelectedGroupsOnly;
    private FormsFramework.Windows.Forms.AdvancedButton _btnClearItemsSelection;
    private FormsFramework.Windows.Forms.AdvancedGroupControl _gcSelectionItems;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceShowHints;
    private FormsFramework.Windows.Forms.AdvancedButton _btnClearTrails;
  }
}
