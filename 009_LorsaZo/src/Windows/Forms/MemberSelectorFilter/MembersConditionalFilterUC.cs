/*
 * A WinForms user control, built on DevExpress editors, that edits a filter as an ordered set of
 * group tabs combined by a selectable join type. Initialize stores the OLAP metadata that every
 * group tab receives, and DataBind then rebuilds one GroupTabPageUC per group of DataSource. The
 * add, remove and move buttons reorder the tabs, and each one refreshes button states through
 * UpdateGUI and marks the control dirty. The selected tab must validate before the user can switch
 * tabs or add a group. ConfigurationBOGet reads the controls back into a new FilterClass, and
 * ConfigurationGet saves that object under an XML parent node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using LorsaZo.Olap.Designer;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using OlapFramework.Business.Filter;
using OlapFramework.Olap.Metadata;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;
using System.Xml.Xsl;

namespace LorsaZo.Windows.Forms.MemberSelectorFilter
{
	public class MembersConditionalFilterUC : FormsFramework.Windows.Forms.AdvancedUserControl
	{
		#region Fields
		/// <summary>
		/// Loaded once in the static constructor, before any InitializeComponent runs. Indices 0 to
		/// 3 supply the move-left, move-right, add and remove button images.
		/// </summary>
		private static Images DEFAULT_IMAGE_COLLECTION;

		private OlapMemberCollectionBase _calculatedMembers;
		private FilterClass _currentFilter;
		private OlapDimensionCollectionBase _dimensions;
		private bool _generateMode;
		private bool _isDataLoaded;
		private bool _isDirty;
		private bool _isFilterLevel;
		private List<OlapLevelObjectBase> _levels;
		private OlapMeasureCollectionBase _measures;
		private DesignerPropertyCollection _properties;

		private FormsFramework.Windows.Forms.AdvancedButton _btnGroupAdd;
		private FormsFramework.Windows.Forms.AdvancedTabControl _tcGroups;
		private FormsFramework.Windows.Forms.AdvancedButton _btnGroupRemove;
		private DevExpress.XtraEditors.RadioGroup _rgGroupsJoinType;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblGroupsJoinType;
		private FormsFramework.Windows.Forms.AdvancedButton _btnGroupMoveLeft;
		private FormsFramework.Windows.Forms.AdvancedButton _btnGroupMoveRight;
		#endregion

		#region Constructor
		static MembersConditionalFilterUC()
		{
			DEFAULT_IMAGE_COLLECTION = AdvancedImageCollection.ImageCollectionGet(typeof(MembersConditionalFilterUC), new Size(16, 16)).Images;
		}

		public MembersConditionalFilterUC()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Each item's value is the enum value itself, so DataBind can find an item by value
			// and ConfigurationBOGet can cast it back.
			foreach (FilterJoinType _type in Enum.GetValues(typeof(FilterJoinType)))
				_rgGroupsJoinType.Properties.Items.Add(new RadioGroupItem(_type, ResourceUtils.StringGet(_type, ResourceAssembly)));

			UpdateGUI();
		}
		#endregion

		#region Form Events
		private void _btnGroupMoveRight_Click(object sender, EventArgs e)
		{
			// The target is the selected index plus two, so a page at index 1 passes 3, while
			// moving left passes the index minus one. UpdateGUI disables this button on the last
			// page.
			_tcGroups.TabPages.Move(_tcGroups.SelectedTabPageIndex + 2, _tcGroups.SelectedTabPage);
			UpdateGUI();
			SetIsDirty();
		}

		private void _tcGroups_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
		{
			UpdateGUI();
		}

		#endregion

		#region Private Members
		private void UpdateGUI()
		{
			// The join type only applies when two or more groups exist.
			_lblGroupsJoinType.Enabled = _rgGroupsJoinType.Enabled = _tcGroups.TabPages.Count > 1;

			_btnGroupMoveLeft.Enabled = _tcGroups.SelectedTabPageIndex > 0;
			// With no tabs the selected index is -1 and Count - 1 is also -1, so both move buttons
			// end up disabled.
			_btnGroupMoveRight.Enabled = _tcGroups.SelectedTabPageIndex != _tcGroups.TabPages.Count - 1;

			_btnGroupAdd.Enabled = true;
			_btnGroupRemove.Enabled = _tcGroups.TabPages.Count != 0;
		}

		private void SetIsDirty()
		{
			_isDirty = true;
		}

		/// <summary>
		/// A new empty group is titled with the prefix plus the next free number. The true argument
		/// marks it as new, unlike the bound overload, which passes a null title and false.
		/// </summary>
		private void AddGroupTab()
		{
			string _newTitle = GetGroupBaseTitle() + GetNewIndexNumberForGroupTabPrefix();
			GroupTabPageUC _newGroupTab = new GroupTabPageUC(_newTitle, _measures, _dimensions, _calculatedMembers, _properties, _levels, true, _isFilterLevel, _generateMode);
			_newGroupTab.Dock = DockStyle.Fill;
			_tcGroups.TabPages.Add(_newGroupTab);
			UpdateGUI();
			SetIsDirty();
		}

		private void AddGroupTab(FilterGroupClass aGroup)
		{
			GroupTabPageUC _newGroupTab = new GroupTabPageUC(null, _measures, _dimensions, _calculatedMembers, _properties, _levels, false, _isFilterLevel, _generateMode);
			// The group is assigned and bound before the tab is added, so the tab shows its data
			// at once.
			_newGroupTab.DataSource = aGroup;
			_newGroupTab.DataBind();
			_newGroupTab.Dock = DockStyle.Fill;
			_tcGroups.TabPages.Add(_newGroupTab);
			UpdateGUI();
			SetIsDirty();
		}

		/// <summary>
		/// Cancelling here keeps the user on a tab whose data fails validation.
		/// </summary>
		private void _tcGroups_Deselecting(object sender, TabPageCancelEventArgs e)
		{
			if (!DataValidityCheck())
				e.Cancel = true;
		}

		private void _rgGroupsJoinType_EditValueChanged(object sender, EventArgs e)
		{
			SetIsDirty();
		}

		private string GetGroupBaseTitle()
		{
			return ResourceUtils.StringGet("MembersConditionalFilterUC_GroupDefaultNamePrefix", ResourceAssembly);
		}

		/// <summary>
		/// Only titles made of the prefix followed by an integer count, and the result is the
		/// highest such integer plus one. Titles prefix+1 and prefix+3 give 4, gaps are never
		/// reused, and with no matching tabs the result is 1.
		/// </summary>
		private int GetNewIndexNumberForGroupTabPrefix()
		{
			int _indexNumber = 0;
			string _prefixGroupTitle = GetGroupBaseTitle();

			foreach (GroupTabPageUC _tabPage in _tcGroups.TabPages)
			{
				int _i;
				if (_tabPage.Text.StartsWith(_prefixGroupTitle) && int.TryParse(_tabPage.Text.Substring(_prefixGroupTitle.Length), out _i) && _indexNumber < _i)
					_indexNumber = _i;
			}

			return ++_indexNumber;
		}

		private void _btnGroupAdd_Click(object sender, EventArgs e)
		{
			// Validates the current tab first, then adds the group and selects it as the last tab.
			if (DataValidityCheck())
			{
				AddGroupTab();
				_tcGroups.SelectedTabPageIndex = _tcGroups.TabPages.Count - 1;
				UpdateGUI();
				SetIsDirty();
			}
		}

		private void _btnGroupRemove_Click(object sender, EventArgs e)
		{
			// UpdateGUI disables this button when no tabs remain.
			_tcGroups.TabPages.RemoveAt(_tcGroups.SelectedTabPageIndex);
			UpdateGUI();
			SetIsDirty();
		}

		private void _btnGroupMoveLeft_Click(object sender, EventArgs e)
		{
			_tcGroups.TabPages.Move(_tcGroups.SelectedTabPageIndex - 1, _tcGroups.SelectedTabPage);
			UpdateGUI();
			SetIsDirty();
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			this._tcGroups = new FormsFramework.Windows.Forms.AdvancedTabControl();
			this._btnGroupRemove = new FormsFramework.Windows.Forms.AdvancedButton();
			this._btnGroupAdd = new FormsFramework.Windows.Forms.AdvancedButton();
			this._btnGroupMoveLeft = new FormsFramework.Windows.Forms.AdvancedButton();
			this._btnGroupMoveRight = new FormsFramework.Windows.Forms.AdvancedButton();
			this._rgGroupsJoinType = new DevExpress.XtraEditors.RadioGroup();
			this._lblGroupsJoinType = new FormsFramework.Windows.Forms.AdvancedLabel();
			((System.ComponentModel.ISupportInitialize)(this._rgGroupsJoinType.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _btnGroupRemove
			// 
			this._btnGroupRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnGroupRemove.Enabled = false;
			this._btnGroupRemove.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this._btnGroupRemove.Image = MembersConditionalFilterUC.DEFAULT_IMAGE_COLLECTION[3];
			this._btnGroupRemove.Location = new System.Drawing.Point(313, 23);
			this._btnGroupRemove.Name = "_btnGroupRemove";
			this._btnGroupRemove.Size = new System.Drawing.Size(20, 20);
			this._btnGroupRemove.TabIndex = 4;
			this._btnGroupRemove.Click += new System.EventHandler(this._btnGroupRemove_Click);
			// 
			// _btnGroupAdd
			// 
			this._btnGroupAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnGroupAdd.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this._btnGroupAdd.Image = MembersConditionalFilterUC.DEFAULT_IMAGE_COLLECTION[2];
			this._btnGroupAdd.Location = new System.Drawing.Point(291, 23);
			this._btnGroupAdd.Name = "_btnGroupAdd";
			this._btnGroupAdd.Size = new System.Drawing.Size(20, 20);
			this._btnGroupAdd.TabIndex = 3;
			this._btnGroupAdd.Click += new System.EventHandler(this._btnGroupAdd_Click);
			// 
			// _btnGroupMoveLeft
			// 
			this._btnGroupMoveLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnGroupMoveLeft.Enabled = false;
			this._btnGroupMoveLeft.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this._btnGroupMoveLeft.Image = MembersConditionalFilterUC.DEFAULT_IMAGE_COLLECTION[0];
			this._btnGroupMoveLeft.Location = new System.Drawing.Point(247, 23);
			this._btnGroupMoveLeft.Name = "_btnGroupMoveLeft";
			this._btnGroupMoveLeft.Size = new System.Drawing.Size(20, 20);
			this._btnGroupMoveLeft.TabIndex = 1;
			this._btnGroupMoveLeft.Click += new System.EventHandler(this._btnGroupMoveLeft_Click);
			// 
			// _btnGroupMoveRight
			// 
			this._btnGroupMoveRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnGroupMoveRight.Enabled = false;
			this._btnGroupMoveRight.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this._btnGroupMoveRight.Image = MembersConditionalFilterUC.DEFAULT_IMAGE_COLLECTION[1];
			this._btnGroupMoveRight.Location = new System.Drawing.Point(269, 23);
			this._btnGroupMoveRight.Name = "_btnGroupMoveRight";
			this._btnGroupMoveRight.Size = new System.Drawing.Size(20, 20);
			this._btnGroupMoveRight.TabIndex = 2;
			this._btnGroupMoveRight.Click += new System.EventHandler(this._btnGroupMoveRight_Click);
			// 
			// _tcGroups
			// 
			this._tcGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._tcGroups.Location = new System.Drawing.Point(4, 46);
			this._tcGroups.Name = "_tcGroups";
			this._tcGroups.Size = new System.Drawing.Size(331, 439);
			this._tcGroups.TabIndex = 5;
			this._tcGroups.Deselecting += new DevExpress.XtraTab.TabPageCancelEventHandler(this._tcGroups_Deselecting);
			this._tcGroups.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this._tcGroups_SelectedPageChanged);
			// 
			// _rgGroupsJoinType
			// 
			this._rgGroupsJoinType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._rgGroupsJoinType.Location = new System.Drawing.Point(4, 19);
			this._rgGroupsJoinType.Name = "_rgGroupsJoinType";
			this._rgGroupsJoinType.Enabled = false;
			this._rgGroupsJoinType.Size = new System.Drawing.Size(235, 23);
			this._rgGroupsJoinType.TabIndex = 0;
			this._rgGroupsJoinType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this._rgGroupsJoinType.Properties.Appearance.Options.UseBackColor = true;
			this._rgGroupsJoinType.Properties.BorderStyle = BorderStyles.NoBorder;
			this._rgGroupsJoinType.EditValueChanged += new System.EventHandler(this._rgGroupsJoinType_EditValueChanged);
			// 
			// _lblGroupsJoinType
			// 
			this._lblGroupsJoinType.AutoSize = true;
			this._lblGroupsJoinType.Location = new System.Drawing.Point(4, 3);
			this._lblGroupsJoinType.Name = "_lblGroupsJoinType";
			this._lblGroupsJoinType.Size = new System.Drawing.Size(73, 13);
			this._lblGroupsJoinType.ResourceID = "MembersConditionalFilterUC_lblGroupsJoinType_Text";
			this._lblGroupsJoinType.Enabled = false;
			// 
			// MembersConditionalFilterUC
			// 
			this.Controls.Add(this._btnGroupRemove);
			this.Controls.Add(this._btnGroupAdd);
			this.Controls.Add(this._tcGroups);
			this.Controls.Add(this._rgGroupsJoinType);
			this.Controls.Add(this._lblGroupsJoinType);
			this.Controls.Add(this._btnGroupMoveLeft);
			this.Controls.Add(this._btnGroupMoveRight);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "MembersConditionalFilterUC";
			this.MinimumSize = new System.Drawing.Size(339, 488);
			this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Appearance.Options.UseBackColor = true;
			this.BackColor = System.Drawing.Color.Transparent;
			((System.ComponentModel.ISupportInitialize)(this._rgGroupsJoinType.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#region Properties
		/// <summary>
		/// Setting this only stores the filter. DataBind must be called to display it.
		/// </summary>
		public FilterClass DataSource
		{
			get { return _currentFilter; }
			set { _currentFilter = value; }
		}

		/// <summary>
		/// Reports dirty if this control's own flag is set or any group tab is dirty. The setter
		/// pushes the value down to every tab.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				if (_isDirty)
					return true;

				foreach (GroupTabPageUC _tabPage in _tcGroups.TabPages)
					if (_tabPage.IsDirty)
						return true;

				return false;
			}
			set 
			{
				_isDirty = value;
				foreach (GroupTabPageUC _tabPage in _tcGroups.TabPages)
					_tabPage.IsDirty = value;
			}
		}
		#endregion

		#region Interface
		/// <summary>
		/// Returns the filter UI structure as a FilterClass object.
		/// </summary>
		public FilterClass ConfigurationBOGet()
		{
			FilterClass _configurationBO = new FilterClass();

			// Reads the selected item's stored enum value.
			_configurationBO.JoinType = (FilterJoinType)_rgGroupsJoinType.Properties.Items[_rgGroupsJoinType.SelectedIndex].Value;

			foreach (GroupTabPageUC _groupTab in _tcGroups.TabPages)
				_configurationBO.Groups.Add(_groupTab.ConfigurationBOGet());

			return _configurationBO;
		}


		/// <summary>
		/// Returns the filter UI structure as a XmlNode object.
		/// </summary>
		public XmlNode ConfigurationGet(XmlNode aParentNode)
		{
			FilterClass _configurationBO = ConfigurationBOGet();
			return _configurationBO.Save(aParentNode);
		}

		public void Initialize(OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, List<OlapLevelObjectBase> aLevels, bool aIsFilterLevel, bool aGenerateMode)
		{
			_measures = aMeasures;
			_dimensions = aDimensions;
			_calculatedMembers = aCalculatedMembers;
			_properties = aProperties;
			_levels = aLevels;
			_isFilterLevel = aIsFilterLevel;
			_generateMode = aGenerateMode;
			_isDataLoaded = true;
		}

		/// <summary>
		/// Does nothing until Initialize has run and DataSource is set. The dirty flag is reset at
		/// the end because AddGroupTab marks the control dirty for each group it loads.
		/// </summary>
		public void DataBind()
		{
			if (!_isDataLoaded || this._currentFilter == null)
				return;

			this._tcGroups.TabPages.Clear();
			// Selects the radio item whose value equals the filter's join type.
			_rgGroupsJoinType.SelectedIndex = _rgGroupsJoinType.Properties.Items.GetItemIndexByValue(_currentFilter.JoinType);

			foreach (FilterGroupClass _group in this._currentFilter.Groups.Values)
				AddGroupTab(_group);

			UpdateGUI();
			_isDirty = false;
		}

		public bool DataValidityCheck()
		{
			// With no tab selected there is nothing to validate, so the check passes.
			if (_tcGroups.SelectedTabPageIndex == -1)
				return true;

			return ((GroupTabPageUC)_tcGroups.SelectedTabPage).DataValidityCheck();
		}
		#endregion
	}
}
