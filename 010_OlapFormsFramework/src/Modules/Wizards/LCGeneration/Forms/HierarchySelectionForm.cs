/*
 * Shows a small modal dialog that wraps a HierarchyEdit and returns the hierarchy the user
 * accepted. The OK action stays disabled until the editor holds a committed selection. This is
 * tracked through the editor's TextChanged event, because the editor rewrites its text whenever
 * its selection is committed or cleared. Clicking OK copies the editor's selection into
 * SelectedItem and closes with DialogResult.OK; Cancel closes without updating it. DataInit fills
 * the editor's tree and is called before the dialog is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using OlapFramework.Olap;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms
{
	/// <summary>
	/// Hierarchy selecting dialog
	/// </summary>
	public class HierarchySelectionForm : AdvancedForm
	{
		private IDimensionHierarchy _selectedItem;
		// UI controls
		private System.ComponentModel.IContainer components;
		private HierarchyEdit _ctlHierarchyEdit;
		private ActionPanel _ctlActionPanel;
		private AdvancedLabel _ctlLabel;
		private AdvancedPanel _ctrlContainer;

		#region Constructors

		/// <summary>
		/// default constructor
		/// </summary>
		public HierarchySelectionForm()
		{
			// initialize UI
			InitializeComponent();

			// initialize actions availability
			_ctlActionPanel.DataBind();
			// OK starts disabled because the editor has no selection before DataInit.
			_ctlActionPanel.Actions.Enable(FixedCommand.OK, false);

			// selection changing event handling
			_ctlHierarchyEdit.TextChanged += delegate(object sender, EventArgs e)
			{
				// Re-evaluated on every text change of the editor, which follows its committed
				// selection rather than the pending tree highlight.
				this._ctlActionPanel.Actions.Enable(FixedCommand.OK, this._ctlHierarchyEdit.SelectedItem != null);
			};
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// ActionPanel button click handling
		/// </summary>
		/// <param name="e"></param> event arguments
		/// <returns>always returns null</returns>
		private object _ctlActionPanel_EventButtonClick(EventArgsCustomButtonClick e)
		{
			#region Ok

			if (e.CommandKey.Equals(FixedCommand.OK))
			{
				// The selection is captured before DialogResult is set, and setting DialogResult
				// closes the modal dialog, so the caller reads it from SelectedItem afterwards.
				_selectedItem = _ctlHierarchyEdit.SelectedItem;
				DialogResult = DialogResult.OK;
			}

			#endregion
			#region Cancel

			else if (e.CommandKey.Equals(FixedCommand.Cancel))
			{
				// Cancel leaves SelectedItem as it was.
				DialogResult = DialogResult.Cancel;
			}
			#endregion

			return null;
		}

		#endregion

		/// <summary>
		/// Data binding
		/// </summary>
		/// <param name="aCube">Data</param>
		public void DataInit(DestinationCubeItem aCube)
		{
			_ctlHierarchyEdit.DataInit(aCube);
		}


		/// <summary>
		/// The selected item
		/// </summary>
		public IDimensionHierarchy SelectedItem
		{
			get
			{
				return _selectedItem;
			}
		}

		/// <summary>
		/// Dispose the controls that need
		/// </summary>
		/// <param name="disposing">flag</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// UI creating
		/// </summary>
		private void InitializeComponent()
		{
			// hierarchy edit
			_ctlHierarchyEdit = new HierarchyEdit();

			// action panel
			_ctlActionPanel = new ActionPanel();

			// label
			_ctlLabel = new AdvancedLabel();

			// container panel
			_ctrlContainer = new AdvancedPanel();

			SuspendLayout();
			this._ctlHierarchyEdit.SuspendLayout();
			this._ctlActionPanel.SuspendLayout();
			this._ctrlContainer.SuspendLayout();

			// label
			_ctlLabel.Name = "_lblCaption";
			_ctlLabel.ResourceID = "HierarchySelectionForm_Label";
			_ctlLabel.Location = new System.Drawing.Point(10, 8);
			_ctlLabel.Size = new System.Drawing.Size(280, 20);

			// hierarchy edit
			_ctlHierarchyEdit.Name = "_hierarchyEdit";
			_ctlHierarchyEdit.Location = new System.Drawing.Point(20, 30);
			_ctlHierarchyEdit.Size = new System.Drawing.Size(270, 20);

			// container panel
			_ctrlContainer.Name = "_pnlContent";
			_ctrlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			_ctrlContainer.Controls.Add(_ctlLabel);
			_ctrlContainer.Controls.Add(_ctlHierarchyEdit);

			// action panel
			_ctlActionPanel.Align = HorizontalAlignment.Right;
			_ctlActionPanel.Border = new Rectangle(13,10,0,0);
			_ctlActionPanel.ConfigurationFile = "Modules.Wizards.LCGeneration.Config.HierarchySelectionForm.xml";
			_ctlActionPanel.ResourceAssembly = GetType().Assembly;
			_ctlActionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			_ctlActionPanel.Location = new System.Drawing.Point(0, 321);
			_ctlActionPanel.Name = "_apButtons";
			_ctlActionPanel.Size = new System.Drawing.Size(527, 36);
			_ctlActionPanel.TabIndex = 1;
			_ctlActionPanel.EventButtonClick += new EventHandlerCustomButtonClick(_ctlActionPanel_EventButtonClick);

			// container
			Controls.Add(_ctrlContainer);
			Controls.Add(_ctlActionPanel);

			// form's properties
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(300, 100);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			Name = "HierarchySelectionForm";
			ResourceID = "HierarchySelectionForm_Caption";

            _ctlActionPanel.ResumeLayout(false);
			_ctlHierarchyEdit.ResumeLayout(false);
			_ctrlContainer.ResumeLayout(false);
			ResumeLayout(false);
		}

	}
}
