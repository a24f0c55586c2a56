namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms
{
  partial class SliceSelectionForm
  {
    #region From DMC

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this._pnlSlice = new FormsFramework.Windows.Forms.AdvancedPanel();
      this._appButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
      this._dateRangeUC = new OlapFormsFramework.Modules.Wizards.LCGeneration.Controls.DateRangeUC();
      this._pnlKind = new FormsFramework.Windows.Forms.AdvancedPanel();
      this._rgKind = new DevExpress.XtraEditors.RadioGroup();
      this._tpMembers = new DevExpress.XtraTab.XtraTabPage();
      this._tcMain = new FormsFramework.Windows.Forms.AdvancedTabControl();
      this._treeSlice = new OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTree();
      ((System.ComponentModel.ISupportInitialize)(this._tcMain)).BeginInit();
      this._tcMain.SuspendLayout();
      this._tpMembers.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pnlSlice)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._pnlKind)).BeginInit();
      this._pnlKind.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._rgKind.Properties)).BeginInit();
      this._pnlSlice.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._appButtons)).BeginInit();
      this._dateRangeUC.SuspendLayout();
      this.SuspendLayout();
      // 
      // _pnlSlice
      // 
      this._pnlSlice.Controls.Add(this._treeSlice);
      this._pnlSlice.Dock = System.Windows.Forms.DockStyle.Fill;
      this._pnlSlice.Location = new System.Drawing.Point(0, 0);
      this._pnlSlice.Name = "_pnlSlice";
      this._pnlSlice.Size = new System.Drawing.Size(527, 321);
      this._pnlSlice.TabIndex = 0;
      // 
      // _appButtons
      // 
      this._appButtons.Align = System.Windows.Forms.HorizontalAlignment.Right;
      this._appButtons.Border = new System.Drawing.Rectangle(13, 10, 0, 0);
      this._appButtons.ConfigurationFile = "Modules.Wizards.LCGeneration.Config.SliceSelectionForm.xml";
      this._appButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._appButtons.Location = new System.Drawing.Point(0, 321);
      this._appButtons.Name = "_appButtons";
      this._appButtons.ResourceAssembly = this.GetType().Assembly;
      this._appButtons.Size = new System.Drawing.Size(527, 36);
      this._appButtons.TabIndex = 1;
      this._appButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(this.OnToolBarCustomButtonClick);
      // 
      // _dateRangeUC
      // 
      this._dateRangeUC.Name = "_dateRangeUC";
      this._dateRangeUC.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dateRangeUC.Visible = false;
      this._dateRangeUC.EventEditValueChanged += new System.EventHandler((_s, _e) => _appButtons.Actions.Enable(FormsFramework.FixedCommand.Save, this._dateRangeUC.ActionSaveEnable()));
      // 
      // _tcMain
      // 
      this._tcMain.AutoSize = true;
      this._tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tcMain.Location = new System.Drawing.Point(0, 0);
      this._tcMain.Name = "_tcMain";
      this._tcMain.SelectedTabPage = this._tpMembers;
      this._tcMain.TabIndex = 0;
      this._tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._tpMembers});
      this._tcMain.ShowTabHeader = FormsFramework.TabHeaderShow.False;
      // 
      // _tcMain._tpMembers
      // 
      this._tpMembers.AutoSize = true;
      this._tpMembers.Text = StringGet("SliceSelectionForm_Tab_Members_Text");
      this._tpMembers.Controls.Add(this._pnlSlice);
      this._tpMembers.Controls.Add(this._dateRangeUC);
      this._tpMembers.Controls.Add(this._pnlKind);
      this._tpMembers.Name = "_tpMembers";
      // 
      // _pnlKind
      // 
      this._pnlKind.BorderStyle = FormsFramework.AdvancedBorderStyle.Simple;
      this._pnlKind.Controls.Add(this._rgKind);
      this._pnlKind.Location = new System.Drawing.Point(0, 0);
      this._pnlKind.Name = "_pnlKind";
      this._pnlKind.Size = new System.Drawing.Size(350, 28);
      this._pnlKind.TabIndex = 0;
      this._pnlKind.Dock = System.Windows.Forms.DockStyle.Top;
      this._pnlKind.Appearance.BackColor = System.Drawing.Color.Transparent;
      // 
      // _rgKind
      // 
      this._rgKind.Dock = System.Windows.Forms.DockStyle.Fill;
      this._rgKind.Location = new System.Drawing.Point(2, 2);
      this._rgKind.Name = "_rgKind";
      this._rgKind.Size = new System.Drawing.Size(256, 24);
      this._rgKind.TabIndex = 1;
      this._rgKind.Properties.Appearance.BackColor = System.Drawing.Color.White;
      this._rgKind.Properties.Appearance.Options.UseBackColor = true;
      this._rgKind.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this._rgKind.SelectedIndexChanged += new System.EventHandler((_s, _e) =>
      { if (this._rgKind.SelectedIndex == (int)HierarchySelectionKindEnum.skKeyRange) SetVisibleSelectionPanel(HierarchySelectionKindEnum.skKeyRange); else SetVisibleSelectionPanel(HierarchySelectionKindEnum.skTree); });
      // 
      // _treeSlice
      // 
      this._treeSlice.AsyncExpanding = true;
      this._treeSlice.BackColor = System.Drawing.SystemColors.Window;
      this._treeSlice.CurrentNode = null;
      this._treeSlice.DataSource = null;
      this._treeSlice.DefaultToolTipProvider = null;
      this._treeSlice.Dock = System.Windows.Forms.DockStyle.Fill;
      this._treeSlice.DragDropMarkColor = System.Drawing.Color.Black;
      this._treeSlice.LineColor = System.Drawing.SystemColors.ControlDark;
      this._treeSlice.LoadOnDemand = true;
      this._treeSlice.Location = new System.Drawing.Point(0, 0);
      this._treeSlice.Model = null;
      this._treeSlice.Name = "_treeSlice";
      this._treeSlice.SelectedNode = null;
      this._treeSlice.ShowLines = false;
      this._treeSlice.Size = new System.Drawing.Size(527, 321);
      this._treeSlice.TabIndex = 0;
      this._treeSlice.Text = "sliceTree1";
      // 
      // SliceSelectionForm
      // 
      StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(335, 350);
      this.ShowInTaskbar = false;
      this.Controls.Add(this._tcMain);
      this.Controls.Add(this._appButtons);
      this.Name = "SliceSelectionForm";
      this.ResourceID = "SliceSelectionForm_Caption";
      ((System.ComponentModel.ISupportInitialize)(this._pnlSlice)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._tcMain)).EndInit();
      this._pnlSlice.ResumeLayout(false);
      this._tcMain.ResumeLayout(false);
      this._tpMembers.ResumeLayout(false);
      this._tpMembers.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._appButtons)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._pnlKind)).EndInit();
      this._pnlKind.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._rgKind.Properties)).EndInit();
      this._dateRangeUC.ResumeLayout(false);      
      this.ResumeLayout(false);
    }

    #endregion
    #endregion From DMC

    #region declarations

    private System.ComponentModel.IContainer components = null;
    private FormsFramework.Windows.Forms.AdvancedPanel _pnlSlice;
    private SliceTree.SliceTree _treeSlice;    
    private FormsFramework.Windows.Forms.DMC.ActionPanel _appButtons;
    private FormsFramework.Windows.Forms.AdvancedTabControl _tcMain;

    private DevExpress.XtraTab.XtraTabPage _tpMembers;
    private OlapFormsFramework.Modules.Wizards.LCGeneration.Controls.DateRangeUC _dateRangeUC;
    private FormsFramework.Windows.Forms.AdvancedPanel _pnlKind;
    private DevExpress.XtraEditors.RadioGroup _rgKind;

    
    #endregion declarations
  }
}
