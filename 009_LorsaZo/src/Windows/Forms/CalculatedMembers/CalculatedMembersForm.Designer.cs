#region Using region
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FrameworkBase.Utils;
using FormsFramework.Common;
using OlapFramework;
using OlapFramework.Common;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using OlapFormsFramework;
using LorsaZo.Olap.Selector;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
#endregion
namespace LorsaZo.Windows.Forms.CalculatedMembers
{
	public class CalculatedMembersForm : AdvancedForm
	{
		#region Static region
		static CalculatedMembersForm()
		{
			_buttonImages = AdvancedImageCollection.ImageCollectionGet(typeof(MemberSelectorForm), "CalculatedMemberButtons.png", new Size(16, 16)).Images;
		}
		#endregion

		#region Constructor region
		public CalculatedMembersForm(
			OlapHierarchyObjectBase aHierarchy,
			OlapMemberCollectionBase aCalculatedMembers,
			EventHandlerOlapTreeAction aHandlerCalculatedMemberAction)
		{
			_hierarchy = aHierarchy;
			InitializeComponent();
			this.Text = base.StringGet(base.ResourceID, new object[] {
				aHierarchy.ParentObject.Caption == aHierarchy.Caption
					? aHierarchy.Caption
					: aHierarchy.ParentObject.Caption + "/" + aHierarchy.Caption });
			EventCalculatedMemberInitiator(aCalculatedMembers, aHandlerCalculatedMemberAction, aHierarchy);
			_apButtons.ResourceAssembly = ResourceAssembly;
			_apButtons.DataBind();
			base.AcceptButton = _apButtons.AcceptButton;
			base.CancelButton = _apButtons.CancelButton;
		}
		#endregion

		#region Private methods region
		private object ButtonClick(EventArgsCustomButtonClick e)
		{
			if (object.Equals(e.CommandKey, FixedCommand.Save))
			{
				base.DialogResult = DialogResult.OK;
			}
			return null;
		}

		private void CalculatedMemberAdd(SelectorCalculatedMemberObject e)
		{
			int index = 0;
			bool searchPosition = true;
			foreach (SelectorCalculatedMemberObject member in _hierarchyMembers.Values)
			{
				if (searchPosition)
				{
					if (e.MemberType < member.MemberType
						|| e.MemberType == member.MemberType && string.Compare(e.Caption, member.Caption, StringComparison.InvariantCultureIgnoreCase) < 0)
					{
						searchPosition = false;
					}
					else
					{
						index++;
					}
				}
				if (member.ID == e.ID)
				{
					if (member.MemberType <= e.MemberType)
					{
						member.Enabled = false;
					}
					else
					{
						e.Enabled = false;
					}
				}
			}
			_hierarchyMembers.Insert(index, e.UniqueID, e);
			e.OwnerSelectorCollection = _hierarchyMembers;
		}

		private void CalculatedMemberNew(object sender, ItemClickEventArgs e)
		{
			base.CursorSwitch(Cursors.WaitCursor);
			try
			{
				_dtCalculatedMembers.ActionPerform(e.Item.Tag);
			}
			finally
			{
				base.CursorRestore();
			}
		}

		private void DataBind(OlapMetadataObjectBase aSelectTreeObject)
		{
			_hierarchyMembers = new SelectorCalculatedMemberCollection(_hierarchy.ConnectionInfo, _hierarchy.Database, _hierarchy.Cube, _hierarchy.Dimension, _hierarchy.ID, null);
			foreach (SelectorCalculatedMemberObject member in _calculatedMembers.Values)
			{
				if (member.Hierarchy == _hierarchy.ID)
				{
					CalculatedMemberAdd(member);
				}
			}
			_dtCalculatedMembers.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(FormCalculatedMembers_FocusedNodeChanged);
			_dtCalculatedMembers.DataSource = _hierarchyMembers;
			_dtCalculatedMembers.DataBind();
			_dtCalculatedMembers.FocusedNodeChanged += new FocusedNodeChangedEventHandler(FormCalculatedMembers_FocusedNodeChanged);
			_bbiCopy.Enabled = _bbiEdit.Enabled = _bbiDelete.Enabled = _bbiMoveToReport.Enabled = _bbiMoveToCube.Enabled = false;
			_dtCalculatedMembers.SelectNode((OlapMetadataObjectBase)null);
			if (aSelectTreeObject != null)
			{
				_dtCalculatedMembers.SelectNode(aSelectTreeObject);
				return;
			}
			if (_hierarchyMembers.Count > 0)
			{
				_dtCalculatedMembers.SelectNode((SelectorCalculatedMemberObject)((System.Collections.IList)_hierarchyMembers)[0]);
			}
		}

		private void EventCalculatedMemberInitiator(OlapMemberCollectionBase aCalculatedMembers, EventHandlerOlapTreeAction aHandlerCalculatedMemberAction, OlapHierarchyObjectBase aHierarchy)
		{
			if (MideLia.CalculationsAllowed)
			{
				_bbiNewOnReport.Enabled = true;
				_bbiNewOnCube.Enabled = true;
				bool cubeActionsAllowed = MideLia.ModuleType == ModuleType.mtAdmin && MideLia.IsAdminUser;
				_bbiNewOnReport.Hint = ResourceUtils.StringGet(cubeActionsAllowed ? "DimensionsTree_PopUpMenu_NewOnReport" : "DimensionsTree_PopUpMenu_New", typeof(DimensionsTree).Assembly);
				_bbiNewOnCube.Hint = ResourceUtils.StringGet("DimensionsTree_PopUpMenu_NewOnCube", typeof(DimensionsTree).Assembly);
				_bbiCopy.Hint = ResourceUtils.StringGet("DimensionsTree_PopUpMenu_Copy", typeof(DimensionsTree).Assembly);
				_bbiEdit.Hint = ResourceUtils.StringGet("DimensionsTree_PopUpMenu_Edit", typeof(DimensionsTree).Assembly);
				_bbiDelete.Hint = ResourceUtils.StringGet("DimensionsTree_PopUpMenu_Delete", typeof(DimensionsTree).Assembly);
				_bbiMoveToReport.Hint = ResourceUtils.StringGet("DimensionsTree_PopUpMenu_MoveToReport", typeof(DimensionsTree).Assembly);
				_bbiMoveToCube.Hint = ResourceUtils.StringGet("DimensionsTree_PopUpMenu_MoveToCube", typeof(DimensionsTree).Assembly);
				_bbiNewOnReport.Glyph = _buttonImages[MideLia.IsAdminUser ? 1 : 2];
				if (cubeActionsAllowed)
				{
					this.BarManager.Items.AddRange(new BarItem[] {
						_bbiNewOnReport, _bbiNewOnCube, _bbiCopy, _bbiEdit, _bbiDelete, _bbiMoveToReport, _bbiMoveToCube });
				}
				else
				{
					this.BarManager.Items.AddRange(new BarItem[] {
						_bbiNewOnReport, _bbiCopy, _bbiEdit, _bbiDelete });
				}
				if (cubeActionsAllowed)
				{
					_barFormat.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
						new LinkPersistInfo(_bbiNewOnReport),
						new LinkPersistInfo(_bbiNewOnCube),
						new LinkPersistInfo(_bbiCopy),
						new LinkPersistInfo(_bbiEdit),
						new LinkPersistInfo(_bbiDelete),
						new LinkPersistInfo(_bbiMoveToReport),
						new LinkPersistInfo(_bbiMoveToCube) });
				}
				else
				{
					_barFormat.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
						new LinkPersistInfo(_bbiNewOnReport),
						new LinkPersistInfo(_bbiCopy),
						new LinkPersistInfo(_bbiEdit),
						new LinkPersistInfo(_bbiDelete) });
				}
			}
			_calculatedMembers = (SelectorCalculatedMemberCollection)(object)aCalculatedMembers;
			_dtCalculatedMembers.CanCalculatedMembers = MideLia.CalculationsAllowed;
			if (aHandlerCalculatedMemberAction != null)
			{
				_dtCalculatedMembers.EventAction += aHandlerCalculatedMemberAction;
			}
			_dtCalculatedMembers.EventAction += new EventHandlerOlapTreeAction(pEventCalculatedMemberActionNewEdit);
			DataBind(null);
		}

		private void FormCalculatedMembers_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			DimensionsTree tree = (DimensionsTree)sender;
			if (!tree.CanCalculatedMembers)
			{
				return;
			}
			TreeListNode node = e.Node;
			if (node != null && node.Tag is SelectorCalculatedMemberObject)
			{
				SelectorCalculatedMemberObject member = (SelectorCalculatedMemberObject)node.Tag;
				bool modifyAllowed = MideLia.IsAdminUser || member.MemberType == OlapMemberTypeEnum.CalculatedMemberUserReport;
				_bbiCopy.Enabled = true;
				_bbiEdit.Enabled = true;
				_bbiEdit.Hint = ResourceUtils.StringGet(modifyAllowed ? "DimensionsTree_PopUpMenu_Edit" : "DimensionsTree_PopUpMenu_View", typeof(DimensionsTree).Assembly);
				_bbiDelete.Enabled = modifyAllowed;
				_bbiMoveToReport.Enabled = member.IsOnCube;
				_bbiMoveToCube.Enabled = !member.IsOnCube;
				return;
			}
			_bbiCopy.Enabled = _bbiEdit.Enabled = _bbiDelete.Enabled = _bbiMoveToReport.Enabled = _bbiMoveToCube.Enabled = false;
		}

		private void FormCalculatedMembers_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (_dtCalculatedMembers.IsMemberEditAllowed(new Point(e.X, e.Y)))
			{
				base.CursorSwitch(Cursors.WaitCursor);
				try
				{
					_dtCalculatedMembers.ActionPerform("MemberEdit");
				}
				finally
				{
					base.CursorRestore();
				}
			}
		}

		private void pEventCalculatedMemberActionNewEdit(OlapMetadataObjectBase e, object aActionKey, ref object aParams)
		{
			SelectorCalculatedMemberObject selectMember = null;
			if (aActionKey.Equals("MemberCopy"))
			{
				if ((bool)aParams)
				{
					foreach (SelectorCalculatedMemberObject member in _calculatedMembers.Values)
					{
						if (member.Hierarchy == _hierarchyMembers.Hierarchy && !_hierarchyMembers.Contains(member.UniqueID))
						{
							selectMember = member;
							break;
						}
					}
					DataBind(selectMember);
				}
			}
			else if (aActionKey.Equals("MemberDelete"))
			{
				DataBind(null);
			}
			else if (aActionKey.Equals("MemberEdit"))
			{
				if ((bool)aParams)
				{
					foreach (SelectorCalculatedMemberObject member in _calculatedMembers.Values)
					{
						if (member.Hierarchy == _hierarchyMembers.Hierarchy && member.UniqueID == e.UniqueID)
						{
							selectMember = member;
							break;
						}
					}
					DataBind(selectMember);
				}
			}
			else if (aActionKey.Equals("MemberMoveToCube") || aActionKey.Equals("MemberMoveToReport"))
			{
				DataBind(e);
			}
			else if (aActionKey.Equals("MemberNewOnCube") || aActionKey.Equals("MemberNewOnReport"))
			{
				Triplet<string, bool, object> result = (Triplet<string, bool, object>)aParams;
				if ((bool)result.Third)
				{
					foreach (SelectorCalculatedMemberObject member in _calculatedMembers.Values)
					{
						if (member.Hierarchy == _hierarchyMembers.Hierarchy && !_hierarchyMembers.Contains(member.UniqueID))
						{
							selectMember = member;
							break;
						}
					}
					DataBind(selectMember);
				}
			}
		}
		#endregion

		#region IDisposable methods
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._apButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
			this.BarManager = new DevExpress.XtraBars.BarManager();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._bbiNewOnReport = base.BarManagerHolder.AdvancedBarButtonItemCreate();
			this._bbiNewOnCube = base.BarManagerHolder.AdvancedBarButtonItemCreate();
			this._bbiCopy = base.BarManagerHolder.AdvancedBarButtonItemCreate();
			this._bbiEdit = base.BarManagerHolder.AdvancedBarButtonItemCreate();
			this._bbiDelete = base.BarManagerHolder.AdvancedBarButtonItemCreate();
			this._bbiMoveToReport = base.BarManagerHolder.AdvancedBarButtonItemCreate();
			this._bbiMoveToCube = base.BarManagerHolder.AdvancedBarButtonItemCreate();
			this._barFormat = new DevExpress.XtraBars.Bar();
			this._sbdcCalculatedMember = new DevExpress.XtraBars.StandaloneBarDockControl();
			this._dtCalculatedMembers = new LorsaZo.Windows.Forms.DimensionsTree();
			((System.ComponentModel.ISupportInitialize)(this.BarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dtCalculatedMembers)).BeginInit();
			this.SuspendLayout();
			// 
			// _apButtons
			//
			this._apButtons.Border = new System.Drawing.Rectangle(13, 10, 0, 0);
			this._apButtons.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config.CalculatedMembersForm.xml";
			this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._apButtons.Name = "_apButtons";
			this._apButtons.Size = new System.Drawing.Size(360, 40);
			this._apButtons.TabIndex = 10;
			this._apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(this.ButtonClick);
			// 
			// BarManager
			//
			this.BarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			this._barFormat});
			this.BarManager.DockControls.Add(this.barDockControlTop);
			this.BarManager.DockControls.Add(this.barDockControlBottom);
			this.BarManager.DockControls.Add(this.barDockControlLeft);
			this.BarManager.DockControls.Add(this.barDockControlRight);
			this.BarManager.DockControls.Add(this._sbdcCalculatedMember);
			this.BarManager.Form = this;
			this.BarManager.MaxItemId = 16;
			this.BarManager.AllowCustomization = false;
			this.BarManager.AllowMoveBarOnToolbar = false;
			this.BarManager.AllowQuickCustomization = false;
			this.BarManager.AllowShowToolbarsPopup = false;

			//
			// _bbiNewOnReport
			//
			this._bbiNewOnReport.Enabled = false;
			this._bbiNewOnReport.Glyph = CalculatedMembersForm._buttonImages[1];
			this._bbiNewOnReport.Id = 0;
			this._bbiNewOnReport.Name = "_bbiNewOnReport";
			this._bbiNewOnReport.Tag = "MemberNewOnReport";
			this._bbiNewOnReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CalculatedMemberNew);

			//
			// _bbiNewOnCube
			//
			this._bbiNewOnCube.Enabled = false;
			this._bbiNewOnCube.Glyph = CalculatedMembersForm._buttonImages[0];
			this._bbiNewOnCube.Id = 1;
			this._bbiNewOnCube.Name = "_bbiNewOnCube";
			this._bbiNewOnCube.Tag = "MemberNewOnCube";
			this._bbiNewOnCube.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CalculatedMemberNew);

			//
			// _bbiCopy
			//
			this._bbiCopy.Enabled = false;
			this._bbiCopy.Glyph = CalculatedMembersForm._buttonImages[7];
			this._bbiCopy.Id = 2;
			this._bbiCopy.Name = "_bbiCopy";
			this._bbiCopy.Tag = "MemberCopy";
			this._bbiCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CalculatedMemberNew);

			//
			// _bbiEdit
			//
			this._bbiEdit.Enabled = false;
			this._bbiEdit.Glyph = CalculatedMembersForm._buttonImages[3];
			this._bbiEdit.Id = 3;
			this._bbiEdit.Name = "_bbiEdit";
			this._bbiEdit.Tag = "MemberEdit";
			this._bbiEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CalculatedMemberNew);

			//
			// _bbiDelete
			//
			this._bbiDelete.Enabled = false;
			this._bbiDelete.Glyph = CalculatedMembersForm._buttonImages[4];
			this._bbiDelete.Id = 4;
			this._bbiDelete.Name = "_bbiDelete";
			this._bbiDelete.Tag = "MemberDelete";
			this._bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CalculatedMemberNew);

			//
			// _bbiMoveToReport
			//
			this._bbiMoveToReport.Enabled = false;
			this._bbiMoveToReport.Glyph = CalculatedMembersForm._buttonImages[5];
			this._bbiMoveToReport.Id = 5;
			this._bbiMoveToReport.Name = "_bbiMoveToReport";
			this._bbiMoveToReport.Tag = "MemberMoveToReport";
			this._bbiMoveToReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CalculatedMemberNew);

			//
			// _bbiMoveToCube
			//
			this._bbiMoveToCube.Enabled = false;
			this._bbiMoveToCube.Glyph = CalculatedMembersForm._buttonImages[6];
			this._bbiMoveToCube.Id = 6;
			this._bbiMoveToCube.Name = "_bbiMoveToCube";
			this._bbiMoveToCube.Tag = "MemberMoveToCube";
			this._bbiMoveToCube.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CalculatedMemberNew);

			//
			// _barFormat
			//
			this._barFormat.BarName = "Format";
			this._barFormat.DockCol = 0;
			this._barFormat.DockRow = 0;
			this._barFormat.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
			this._barFormat.FloatLocation = new System.Drawing.Point(61, 239);
			this._barFormat.FloatSize = new System.Drawing.Size(26, 23);
			this._barFormat.StandaloneBarDockControl = this._sbdcCalculatedMember;
			this._barFormat.Text = "Format";
			this._barFormat.OptionsBar.AllowQuickCustomization = false;
			this._barFormat.OptionsBar.DrawDragBorder = false;
			this._barFormat.OptionsBar.UseWholeRow = true;			
			// 
			// _sbdcCalculatedMember
			//
			this._sbdcCalculatedMember.AutoSize = true;
			this._sbdcCalculatedMember.Dock = System.Windows.Forms.DockStyle.Top;
			this._sbdcCalculatedMember.Location = new System.Drawing.Point(0, 0);
			this._sbdcCalculatedMember.Name = "_sbdcCalculatedMember";
			this._sbdcCalculatedMember.Size = new System.Drawing.Size(356, 24);
			this._sbdcCalculatedMember.Text = "_sbdcCalculatedMember";
			// 
			// _dtCalculatedMembers
			//
			this._dtCalculatedMembers.CanDrag = false;
			this._dtCalculatedMembers.DataSource = null;
			this._dtCalculatedMembers.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dtCalculatedMembers.IsCalculatedMembersTree = true;
			this._dtCalculatedMembers.Name = "_dtCalculatedMembers";
			this._dtCalculatedMembers.OptionsView.ShowRoot = false;
			this._dtCalculatedMembers.ShowPopupMenu = true;
			this._dtCalculatedMembers.TabIndex = 1;
			this._dtCalculatedMembers.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.FormCalculatedMembers_FocusedNodeChanged);
			this._dtCalculatedMembers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FormCalculatedMembers_MouseDoubleClick);
			// 
			// CalculatedMembersForm
			//
			this.ClientSize = new System.Drawing.Size(320, 400);
			this.Controls.Add(this._dtCalculatedMembers);
			this.Controls.Add(this._sbdcCalculatedMember);
			this.Controls.Add(this._apButtons);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 300);
			this.Name = "CalculatedMembersForm";
			this.ResourceID = "CalculatedMembersForm_FormCaption_Text";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dtCalculatedMembers)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

        #region Private support member variables
        private static readonly DevExpress.Utils.Images _buttonImages;

        private SelectorCalculatedMemberCollection _calculatedMembers;
        private SelectorCalculatedMemberCollection _hierarchyMembers;
        private readonly OlapHierarchyObjectBase _hierarchy;

        private System.ComponentModel.IContainer components;

        private ActionPanel _apButtons;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private AdvancedBarButtonItem _bbiNewOnReport;
        private AdvancedBarButtonItem _bbiNewOnCube;
        private AdvancedBarButtonItem _bbiCopy;
        private AdvancedBarButtonItem _bbiEdit;
        private AdvancedBarButtonItem _bbiDelete;
        private AdvancedBarButtonItem _bbiMoveToReport;
        private AdvancedBarButtonItem _bbiMoveToCube;
        private DevExpress.XtraBars.Bar _barFormat;
        private DevExpress.XtraBars.StandaloneBarDockControl _sbdcCalculatedMember;
        private DimensionsTree _dtCalculatedMembers;
        #endregion
    }
}
