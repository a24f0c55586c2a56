/*
 * Provides a drop-down editor for picking one dimension hierarchy of a destination cube from a
 * tree shown in a popup. Selecting a node in the tree only sets a pending value. The popup's OK
 * action, or a double-click on a node, commits that value as the selected item and shows it as
 * "Dimension/Hierarchy" text, while Cancel just closes the popup. DataInit binds the tree to a
 * cube and clears any selection. Setting SelectedItem from code updates both the pending and the
 * committed value at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.HierarchiesTree;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using DevExpress.XtraEditors.Controls;
using OlapFramework.Olap;
using DevExpress.XtraEditors;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms
{
	/// <summary>
	/// Hierarchy editing control
	/// </summary>
	public class HierarchyEdit : PopupContainerEdit
	{
		private ActionPanel _apButtons;
		/// <summary>
		/// Hierarchy highlighted in the tree but not yet accepted; it becomes the committed
		/// selection only through the OK action.
		/// </summary>
		private IDimensionHierarchy _selectedItemPending;
		private HierarchiesTree.HierarchiesTree _ctlTreeView;

		private IDimensionHierarchy _selectedItem;

		#region Constructors

		/// <summary>
		/// default constructor
		/// </summary>
		public HierarchyEdit()
		{
			Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

			// the first button
			ButtonClick += new ButtonPressedEventHandler(linkLookUp_ButtonClick);

			// initialize UI
			InitializeComponent();
		}

		#endregion

		#region Event Handlers

		private object ctlActionPanel_EventButtonClick(EventArgsCustomButtonClick e)
		{
			#region Ok

			// OK copies the pending hierarchy into the committed one and refreshes the caption.
			// Cancel leaves the committed selection untouched, so the pending value can differ
			// from it until the tree selection changes again.
			if (e.CommandKey.Equals(FixedCommand.OK))
			{
				// accept the selection
				_selectedItem = _selectedItemPending;

				SetText();
				ClosePopup();

				Invalidate();
			}
			
			#endregion
			#region Cancel

			else if (e.CommandKey.Equals(FixedCommand.Cancel))
			{
				ClosePopup();
			}

			#endregion

			return null;
		}

		private void SetText()
		{
			string caption = "";

			if (_selectedItem != null)
			{
				// For example, a hierarchy captioned Calendar in a dimension captioned Time gives
				// "Time/Calendar"; with no selection the text is empty.
				caption = string.Format("{0}/{1}", _selectedItem.ParentDimension.Caption, _selectedItem.Caption);
			}

			Text = caption;
		}

		private void linkLookUp_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// Only the combo-kind button clears the selection; clicks on any other button are
			// ignored.
			if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
			{
				return;
			}

			// clear the selection
			SelectedItem = null;
		}

		#endregion

		/// <summary>
		/// UI controls creating and initialization
		/// </summary>
		private void InitializeComponent()
		{
			// hierarchy edit
			_ctlTreeView = new HierarchiesTree.HierarchiesTree();

			// action panel
			_apButtons = new ActionPanel();

			// action panel setup
			((PanelControl)_apButtons).AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_apButtons.Border = new Rectangle(8,0,0,0);
			_apButtons.ConfigurationFile = "Modules.Wizards.LCGeneration.Config.HierarchyEdit.xml";
			_apButtons.Dock = DockStyle.Bottom;
			_apButtons.Name = "_apButtons";
			_apButtons.ResourceAssembly = GetType().Assembly;
			_apButtons.EventButtonClick += new EventHandlerCustomButtonClick(ctlActionPanel_EventButtonClick);

			// tree view
			_ctlTreeView.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | (AnchorStyles.Left | AnchorStyles.Right);
			_ctlTreeView.Size = new System.Drawing.Size(300, 267);
			_ctlTreeView.SelectionMode = TreeSelectionMode.Single;
			_ctlTreeView.SelectionChanged += new EventHandler(
				delegate(object sender, EventArgs e)
				{
					_selectedItemPending = _ctlTreeView.SelectedNode != null ? ((HierarchiesTreeNode)_ctlTreeView.SelectedNode.Tag).Object as IDimensionHierarchy : null;

					// action availability
					_apButtons.Actions.Enable(FixedCommand.OK, _selectedItemPending != null);
				}
				);
			_ctlTreeView.NodeMouseDoubleClick += new EventHandler<TreeNodeAdvMouseEventArgs>(_ctlTreeView_NodeMouseDoubleClick);

			// popup container control
			Properties.PopupControl = new PopupContainerControl();
			Properties.PopupControl.MinimumSize = new System.Drawing.Size(Width - 4, 150);
			Properties.PopupControl.Width = 300;
			Properties.PopupControl.Height = 300;
			Properties.PopupControl.Controls.Add(_ctlTreeView);
			Properties.PopupControl.Controls.Add(_apButtons);
			Properties.ShowPopupCloseButton = false;
			Properties.UsePopupControlMinSize = true;

			// initial action availability
			_apButtons.DataBind();
		}

		private void _ctlTreeView_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
		{
			// A double-click does nothing while no hierarchy node is pending; otherwise it runs
			// the same OK action as the panel button.
			if (_selectedItemPending == null)
			{
				return;
			}

			((IActionListener)_apButtons).ActionPerform(FixedCommand.OK, (object) null);
		}

		/// <summary>
		/// Resize event handling
		/// </summary>
		/// <param name="aEventArgs">event arguments</param>
		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			// Keeps the tree at least 4 pixels narrower than the editor; for example, a 200-pixel
			// editor gives a 196 x 150 minimum.
			_ctlTreeView.MinimumSize = new Size(Width - 4, 150);
			base.OnSizeChanged(aEventArgs);
		}

		/// <summary>
		/// Data binding
		/// </summary>
		/// <param name="aCube">data</param>
		public void DataInit(DestinationCubeItem aCube)
		{
			HierarchiesTree.HierarchiesTree tree = _ctlTreeView;
			{
				tree.DataSource = aCube;
			}
			_ctlTreeView.DataBind();

			// Clears both the pending and the committed selection and empties the text after the
			// tree is rebound.
			SelectedItem = null;
		}

		/// <summary>
		/// The selected item
		/// </summary>
		[Browsable(false)]
		public IDimensionHierarchy SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				_selectedItemPending = value;
				_selectedItem = value;

				SetText();
			}
		}
	}

}
