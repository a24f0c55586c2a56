/*
 * Edits one axis sort definition: its name, an active flag, ascending or descending direction,
 * whether the hierarchy is kept, and the items chosen in the embedded RowsColumnsOtherUC. The
 * constructor fills these controls from an existing configuration node, if one is given.
 * ConfigurationGet then reads the controls back into a new sort order node built under the parent
 * node passed at construction. That node holds the selector's XML, a Kind attribute and a Method
 * attribute. The Save button closes with OK only after the mandatory name check passes.
 */
using LorsaZo.Olap.Designer;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Editors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace LorsaZo.Windows.Forms.SortFilter
{
	public class SortForm : AdvancedForm
	{
		#region Declarations

		/// <summary>
		/// Parent node from the constructor; ConfigurationGet builds its sort order node through
		/// it.
		/// </summary>
		private XmlNode fXmlContainerNode;
		private AdvancedPanel _pnlTop;
		private AdvancedTabControl _tcMain;
		private DevExpress.XtraTab.XtraTabPage _tpVisual;
		/// <summary>
		/// Holds the item selection; its ConfigurationGet output becomes the first child of the
		/// sort order node.
		/// </summary>
		private RowsColumnsOtherUC _rco;
		private DevExpress.XtraTab.XtraTabPage _tpMDX;
		private AdvancedSplitContainerControl advancedSplitContainerControl1;
		private AdvancedMemoEdit _memoMDX;
		private AdvancedSplitContainerControl advancedSplitContainerControl2;
		private OlapTree _otMetadata;
		private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _txtName;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblName;
		private DevExpress.XtraEditors.RadioGroup _rgAscDesc;
		private DevExpress.XtraEditors.CheckEdit _chSaveHierarchy;
		private DevExpress.XtraEditors.CheckEdit _chActive;
		private ActionPanel _pnlButtons;

		#endregion Declarations

		#region Constructor

		/// <summary>
		/// With a null aXmlConfiguration the direction and hierarchy controls keep their designer
		/// state, where the hierarchy box starts unchecked and the active box starts checked.
		/// </summary>
		public SortForm(XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions,
			OlapMeasureCollectionBase aMeasures, ICollection aRowsControls, ICollection aColumnControls, NameValueCollectionEx aHierarchies,
			OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, bool aIsColumns)
		{
			InitializeComponent();

			// The caption reads as a sort of columns or of rows, depending on aIsColumns.
			Text = base.StringGet("SortForm_FormCaption_Text_SortOf", aIsColumns ? base.StringGet("Common_CaptionCap_Columns") : base.StringGet("Common_CaptionCap_Rows"));
			_pnlButtons.ResourceAssembly = this.ResourceAssembly;
			fXmlContainerNode = aParentNode;
			// Registers the name box so the Save handler's MandatoryControlsCheck covers it.
			MandatoryControlsPrepare(new Control[] { _txtName });
			// The panel is bound before its AcceptButton and CancelButton are read.
			_pnlButtons.DataBind();
			AcceptButton = _pnlButtons.AcceptButton;
			CancelButton = _pnlButtons.CancelButton;
			// Only the hierarchies child of the configuration reaches the selector, or null when
			// there is no configuration.
			_rco.Initialize(aParentNode, aXmlConfiguration == null ? null : XmlUtils.ChildNodeFind(aXmlConfiguration, PageConfigurationBase.XML_HIERARCHIES), aDimensions, aMeasures,
				aRowsControls, aColumnControls, aHierarchies, aCalculatedMembers, aProperties, aIsColumns, false);
			if (aXmlConfiguration != null)
			{
				AxisSortOrderMethodEnum lMethodVal;

				// A missing Method reads as DESC, which loads as descending with the hierarchy box
				// checked.
				lMethodVal = (AxisSortOrderMethodEnum)XmlUtils.AttributeEnumGet(aXmlConfiguration, "Method", typeof(AxisSortOrderMethodEnum), AxisSortOrderMethodEnum.asomDESC );
				// ASC and BASC mean ascending (index 0), DESC and BDESC descending. This mapping
				// must stay the inverse of the one in ConfigurationGet.
				_rgAscDesc.SelectedIndex = lMethodVal == AxisSortOrderMethodEnum.asomASC || lMethodVal == AxisSortOrderMethodEnum.asomBASC ? 0 : 1;
				// The values without B keep the hierarchy. For example, DESC loads as descending
				// with the box checked.
				_chSaveHierarchy.Checked = lMethodVal == AxisSortOrderMethodEnum.asomASC || lMethodVal == AxisSortOrderMethodEnum.asomDESC;
			}
		}

		#endregion Constructor

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._pnlButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
			this._pnlTop = new FormsFramework.Windows.Forms.AdvancedPanel();
			this._rgAscDesc = new DevExpress.XtraEditors.RadioGroup();
			this._chSaveHierarchy = new DevExpress.XtraEditors.CheckEdit();
			this._txtName = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
			this._lblName = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._tcMain = new FormsFramework.Windows.Forms.AdvancedTabControl();
			this._tpVisual = new DevExpress.XtraTab.XtraTabPage();
			this._rco = new LorsaZo.Windows.Forms.SortFilter.RowsColumnsOtherUC();
			this._tpMDX = new DevExpress.XtraTab.XtraTabPage();
			this.advancedSplitContainerControl1 = new FormsFramework.Windows.Forms.AdvancedSplitContainerControl();
			this._memoMDX = new FormsFramework.Windows.Forms.Editors.AdvancedMemoEdit();
			this.advancedSplitContainerControl2 = new FormsFramework.Windows.Forms.AdvancedSplitContainerControl();
			this._otMetadata = new OlapFormsFramework.Windows.Forms.Editors.OlapTree();
			this._chActive = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlTop)).BeginInit();
			this._pnlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._rgAscDesc.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._chSaveHierarchy.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._txtName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._tcMain)).BeginInit();
			this._tcMain.SuspendLayout();
			this._tpVisual.SuspendLayout();
			this._tpMDX.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.advancedSplitContainerControl1)).BeginInit();
			this.advancedSplitContainerControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._memoMDX.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.advancedSplitContainerControl2)).BeginInit();
			this.advancedSplitContainerControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._otMetadata)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._chActive.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _pnlButtons
			// 
			this._pnlButtons.ConfigurationFile = "Windows.Forms.SortFilter.Config.SortForm.xml";
			this._pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._pnlButtons.Location = new System.Drawing.Point(0, 573);
			this._pnlButtons.Name = "_pnlButtons";
			this._pnlButtons.Size = new System.Drawing.Size(472, 40);
			this._pnlButtons.TabIndex = 2;
			this._pnlButtons.Text = "actionPanel1";
			this._pnlButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(_pnlButtons_EventButtonClick);
			// 
			// _pnlTop
			// 
			this._pnlTop.Controls.Add(this._chActive);
			this._pnlTop.Controls.Add(this._rgAscDesc);
			this._pnlTop.Controls.Add(this._chSaveHierarchy);
			this._pnlTop.Controls.Add(this._txtName);
			this._pnlTop.Controls.Add(this._lblName);
			this._pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlTop.Location = new System.Drawing.Point(0, 0);
			this._pnlTop.Name = "_pnlTop";
			this._pnlTop.Size = new System.Drawing.Size(472, 68);
			this._pnlTop.TabIndex = 0;
			this._pnlTop.Text = "advancedPanel1";
			// 
			// _rgAscDesc
			// 
			this._rgAscDesc.BackColor = System.Drawing.Color.Transparent;
			this._rgAscDesc.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._rgAscDesc.Location = new System.Drawing.Point(70, 32);
			this._rgAscDesc.Name = "_rgAscDesc";
			this._rgAscDesc.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, ResourceUtils.StringGet("SortForm_rgAscDesc_Asc", ResourceAssembly)),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, ResourceUtils.StringGet("SortForm_rgAscDesc_Desc", ResourceAssembly))});
			this._rgAscDesc.Size = new System.Drawing.Size(260, 28);
			this._rgAscDesc.TabIndex = 3;
			// 
			// _chSaveHierarchy
			// 
			this._chSaveHierarchy.EditValue = false;
			this._chSaveHierarchy.Location = new System.Drawing.Point(340, 36);
			this._chSaveHierarchy.Name = "_chSaveHierarchy";
			this._chSaveHierarchy.Properties.Caption = ResourceUtils.StringGet("SortForm_chSaveHierarchy_Text", ResourceAssembly);
			this._chSaveHierarchy.Size = new System.Drawing.Size(130, 18);
			this._chSaveHierarchy.TabIndex = 4;
			// 
			// _txtName
			// 
			this._txtName.EditValue = "";
			this._txtName.Location = new System.Drawing.Point(70, 4);
			this._txtName.Name = "_txtName";
			this._txtName.Properties.MaxLength = 255;
			this._txtName.Size = new System.Drawing.Size(260, 22);
			this._txtName.TabIndex = 1;
			// 
			// _lblName
			// 
			this._lblName.Location = new System.Drawing.Point(8, 8);
			this._lblName.Name = "_lblName";
			this._lblName.ResourceID = "Common_Caption_Name";
			this._lblName.Size = new System.Drawing.Size(58, 23);
			this._lblName.TabIndex = 0;
			// 
			// _tcMain
			// 
			this._tcMain.Controls.Add(this._tpVisual);
			this._tcMain.Controls.Add(this._tpMDX);
			this._tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tcMain.Location = new System.Drawing.Point(0, 68);
			this._tcMain.Name = "_tcMain";
			this._tcMain.SelectedTabPage = this._tpVisual;
			this._tcMain.ShowTabHeader = FormsFramework.TabHeaderShow.True;
			this._tcMain.Size = new System.Drawing.Size(472, 405);
			this._tcMain.TabIndex = 1;
			this._tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._tpVisual,
            this._tpMDX});
			// 
			// _tpVisual
			// 
			this._tpVisual.Controls.Add(this._rco);
			this._tpVisual.Name = "_tpVisual";
			this._tpVisual.Size = new System.Drawing.Size(468, 379);
			this._tpVisual.Text = ResourceUtils.StringGet("Common_CaptionCap_Visual", ResourceAssembly);
			// 
			// _rco
			// 
			this._rco.Dock = System.Windows.Forms.DockStyle.Fill;
			this._rco.Location = new System.Drawing.Point(0, 0);
			this._rco.Name = "_rco";
			this._rco.Size = new System.Drawing.Size(468, 279);
			this._rco.TabIndex = 0;
			// 
			// _tpMDX
			// 
			this._tpMDX.Controls.Add(this.advancedSplitContainerControl1);
			this._tpMDX.Name = "_tpMDX";
			this._tpMDX.PageVisible = false;
			this._tpMDX.Size = new System.Drawing.Size(468, 379);
			this._tpMDX.Text = ResourceUtils.StringGet("Common_CaptionCap_MDX", ResourceAssembly);
			// 
			// advancedSplitContainerControl1
			// 
			this.advancedSplitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advancedSplitContainerControl1.FixedPanel = FormsFramework.FixedPanelSplit.Panel2;
			this.advancedSplitContainerControl1.Horizontal = false;
			this.advancedSplitContainerControl1.Location = new System.Drawing.Point(0, 0);
			this.advancedSplitContainerControl1.Name = "advancedSplitContainerControl1";
			// 
			// advancedSplitContainerControl1.Panel1
			// 
			this.advancedSplitContainerControl1.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.advancedSplitContainerControl1.Panel1.Controls.Add(this._memoMDX);
			this.advancedSplitContainerControl1.Panel1.Text = "advancedSplitContainerControl1_Panel1";
			// 
			// advancedSplitContainerControl1.Panel2
			// 
			this.advancedSplitContainerControl1.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.advancedSplitContainerControl1.Panel2.Controls.Add(this.advancedSplitContainerControl2);
			this.advancedSplitContainerControl1.Panel2.Text = "advancedSplitContainerControl1_Panel2";
			this.advancedSplitContainerControl1.Size = new System.Drawing.Size(468, 379);
			this.advancedSplitContainerControl1.SplitterPosition = 275;
			this.advancedSplitContainerControl1.TabIndex = 0;
			this.advancedSplitContainerControl1.Text = "advancedSplitContainerControl1";
			// 
			// _memoMDX
			// 
			this._memoMDX.AllowDrop = true;
			this._memoMDX.Dock = System.Windows.Forms.DockStyle.Fill;
			this._memoMDX.EditValue = "";
			this._memoMDX.Location = new System.Drawing.Point(0, 0);
			this._memoMDX.Name = "_memoMDX";
			this._memoMDX.Properties.AcceptsTab = true;
			this._memoMDX.Properties.HideSelection = false;
			this._memoMDX.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this._memoMDX.Size = new System.Drawing.Size(468, 200);
			this._memoMDX.TabIndex = 0;
			// 
			// advancedSplitContainerControl2
			// 
			this.advancedSplitContainerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advancedSplitContainerControl2.FixedPanel = FormsFramework.FixedPanelSplit.Panel2;
			this.advancedSplitContainerControl2.Location = new System.Drawing.Point(0, 0);
			this.advancedSplitContainerControl2.Name = "advancedSplitContainerControl2";
			// 
			// advancedSplitContainerControl2.Panel1
			// 
			this.advancedSplitContainerControl2.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.advancedSplitContainerControl2.Panel1.Controls.Add(this._otMetadata);
			this.advancedSplitContainerControl2.Panel1.Text = "advancedSplitContainerControl2_Panel1";
			// 
			// advancedSplitContainerControl2.Panel2
			// 
			this.advancedSplitContainerControl2.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.advancedSplitContainerControl2.Panel2.Text = "advancedSplitContainerControl2_Panel2";
			this.advancedSplitContainerControl2.Size = new System.Drawing.Size(468, 275);
			this.advancedSplitContainerControl2.SplitterPosition = 234;
			this.advancedSplitContainerControl2.TabIndex = 0;
			this.advancedSplitContainerControl2.Text = "advancedSplitContainerControl2";
			// 
			// _otMetadata
			// 
			this._otMetadata.Dock = System.Windows.Forms.DockStyle.Fill;
			this._otMetadata.Location = new System.Drawing.Point(0, 0);
			this._otMetadata.Name = "_otMetadata";
			this._otMetadata.OptionsBehavior.Editable = false;
			this._otMetadata.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._otMetadata.OptionsView.ShowColumns = false;
			this._otMetadata.OptionsView.ShowIndicator = false;
			this._otMetadata.RootValue = -1;
			this._otMetadata.Size = new System.Drawing.Size(230, 275);
			this._otMetadata.TabIndex = 5;
			// 
			// _chActive
			// 
			this._chActive.EditValue = true;
			this._chActive.Location = new System.Drawing.Point(340, 4);
			this._chActive.Name = "_chActive";
			this._chActive.Properties.Caption = ResourceUtils.StringGet("Common_Caption_Active", ResourceAssembly);
			this._chActive.Size = new System.Drawing.Size(80, 18);
			this._chActive.TabIndex = 2;
			// 
			// SortForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(472, 413);
			this.Controls.Add(this._tcMain);
			this.Controls.Add(this._pnlTop);
			this.Controls.Add(this._pnlButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "SortForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResourceID = "SortForm_FormCaption_Text";
			((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlTop)).EndInit();
			this._pnlTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._rgAscDesc.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._chSaveHierarchy.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._txtName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._tcMain)).EndInit();
			this._tcMain.ResumeLayout(false);
			this._tpVisual.ResumeLayout(false);
			this._tpMDX.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.advancedSplitContainerControl1)).EndInit();
			this.advancedSplitContainerControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._memoMDX.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.advancedSplitContainerControl2)).EndInit();
			this.advancedSplitContainerControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._otMetadata)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._chActive.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// On Save, earlier error marks are cleared first, and a failed mandatory check returns
		/// early so the form stays open. Cancel closes without setting DialogResult, and other
		/// command keys do nothing. Every path returns null.
		/// </summary>
		private object _pnlButtons_EventButtonClick(EventArgsCustomButtonClick e)
		{
			if (Object.Equals(e.CommandKey, FixedCommand.Save))
			{
				ErrorsHide();
				if (!MandatoryControlsCheck()) { return null; }
				DialogResult = DialogResult.OK;
				this.Close();
			}
			else if (Object.Equals(e.CommandKey, FixedCommand.Cancel)) { this.Close(); }
			return null;
		}


		#endregion Windows Form Designer generated code

		#region Methods

		/// <summary>
		/// Index 0 means ascending, the same convention used by the constructor and
		/// ConfigurationGet.
		/// </summary>
		internal bool isAscendingChecked() { return _rgAscDesc.SelectedIndex == 0; }

		internal void isAscendingSet(bool pValue) { _rgAscDesc.SelectedIndex = pValue ? 0 : 1; }

		internal bool isSaveHierarchyChecked() { return _chSaveHierarchy.Checked; }

		internal void isSaveHierarchySet(bool pValue) { _chSaveHierarchy.Checked = pValue; }

		public XmlNode ConfigurationGet()
		{
			XmlNode lSortOrderNode = XmlUtils.ChildNodeCreate(fXmlContainerNode, PageConfigurationBase.XML_SORTORDER);

			lSortOrderNode.AppendChild(_rco.ConfigurationGet());
			// Kind is always written as the enum's zero value, whatever the controls show.
			XmlUtils.AttributeValueSet(lSortOrderNode, "Kind", default(AxisSortOrderKindEnum));
			// Direction picks the family and the box picks the variant. Ascending with the
			// hierarchy kept gives ASC, and descending with it broken gives BDESC.
			AxisSortOrderMethodEnum lMethodVal = _rgAscDesc.SelectedIndex == 0 ? (_chSaveHierarchy.Checked ? AxisSortOrderMethodEnum.asomASC : AxisSortOrderMethodEnum.asomBASC) : (_chSaveHierarchy.Checked ? AxisSortOrderMethodEnum.asomDESC : AxisSortOrderMethodEnum.asomBDESC);
			XmlUtils.AttributeValueSet(lSortOrderNode, "Method", lMethodVal);

			return lSortOrderNode;
		} 
		#endregion Methods

    #region Properties

    public bool Active
    {
      get
      {
        return _chActive.Checked;
      }
      set
      {
        _chActive.Checked = value;
      }
    }

    /// <summary>
    /// This declaration hides the control's own Name property. Through a SortForm reference it
    /// reads and writes the name text box, while base.Name in InitializeComponent still sets the
    /// control name.
    /// </summary>
    public string Name
    {
      get
      {
        return _txtName.Text;
      }
      set
      {
        _txtName.Text = value;
      }
    } 
    #endregion Properties
  }
}
