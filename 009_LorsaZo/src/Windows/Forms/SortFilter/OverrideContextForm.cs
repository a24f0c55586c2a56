/*
 * Modal dialog that asks the user to choose one hierarchy from a set of OLAP dimensions and
 * exposes the choice as HierarchyID. The hierarchy editor is marked mandatory, so Save closes the
 * form with OK only after the mandatory check passes. Cancel closes it with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using OlapFormsFramework.Windows.Forms;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms.SortFilter
{
	/// <summary>
	/// Summary description for OverrideContextForm.
	/// </summary>
	public class OverrideContextForm : AdvancedForm
	{
		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;
		private ActionPanel _apButtons;
		private AdvancedLabel _lblHierarchy;
		private OlapEdit _oeHierarchy;

		/// <summary>Освободить все используемые ресурсы</summary>
		[System.Diagnostics.DebuggerStepThrough()] 
		protected override void Dispose(bool disposing)
		{
			// Only managed resources are released, and only when disposing is true. The base class
			// then does its own cleanup.
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>Initializes the form components</summary>
		private void InitializeComponent()
		{
			this._apButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
			this._lblHierarchy = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._oeHierarchy = new OlapFormsFramework.Windows.Forms.OlapEdit();
			((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeHierarchy.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _apButtons
			// 
			this._apButtons.Border = new System.Drawing.Rectangle(13, 10, 0, 0);
			this._apButtons.ConfigurationFile = "Windows.Forms.SortFilter.Config.OverrideContextForm.xml";
			this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._apButtons.Name = "_apButtons";
			this._apButtons.Size = new System.Drawing.Size(272, 40);
			this._apButtons.TabIndex = 0;
			this._apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(this.OnDmcButtonClick);
			// 
			// _lblHierarchy
			// 
			this._lblHierarchy.AutoSize = true;
			this._lblHierarchy.Location = new System.Drawing.Point(16, 12);
			this._lblHierarchy.Name = "_lblHierarchy";
			this._lblHierarchy.Size = new System.Drawing.Size(200, 13);
			this._lblHierarchy.TabIndex = 1;
			this._lblHierarchy.ResourceID = "OverrideContextForm_lblHierarchy_Text";
			// 
			// _oeHierarchy
			// 
			this._oeHierarchy.Location = new System.Drawing.Point(16, 31);
			this._oeHierarchy.Name = "_oeHierarchy";
			this._oeHierarchy.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._oeHierarchy.Properties.ReadOnly = false;
			this._oeHierarchy.Size = new System.Drawing.Size(240, 20);
			this._oeHierarchy.TabIndex = 2;
			// 
			// OverrideContextForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(272, 97);
			this.Controls.Add(this._lblHierarchy);
			this.Controls.Add(this._oeHierarchy);
			this.Controls.Add(this._apButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OverrideContextForm";
			this.ResourceID = "OverrideContextForm_FormCaption_Text";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeHierarchy.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>Конструктор</summary>
		public OverrideContextForm(OlapDimensionCollectionBase aDimensions)
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			// Registers the hierarchy editor for the mandatory check run on Save.
			this.MandatoryControlsPrepare(new Control[] { this._oeHierarchy });
			this._apButtons.ResourceAssembly = this.ResourceAssembly;
			this._apButtons.DataBind();
			// Fills the editor with the hierarchies of the given dimensions.
			this._oeHierarchy.DataInit(aDimensions, OlapEditMode.oemHierarchies);
			
			// Enter and Escape map to the action panel's own accept and cancel buttons.
			this.AcceptButton = this._apButtons.AcceptButton;
			this.CancelButton = this._apButtons.CancelButton;
		}

		/// <summary>Id иерархии, по границам которой был выполнен выбор</summary>
		public string HierarchyID
		{
			get
			{
				// Reads the ID straight from the editor's current selection.
				return this._oeHierarchy.SelectedItem.ID;
			}
		}

		/// <summary>Обработчик нажатия кнопки дмц-панели</summary>
		private object OnDmcButtonClick(EventArgsCustomButtonClick aEvArgs)
		{
			if (aEvArgs.CommandKey.Equals(FormsFramework.FixedCommand.Save))
			{
				this.ErrorsHide();
				// A failed check returns early and leaves the form open with no dialog result set.
				if (!this.MandatoryControlsCheck())
					return null;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else if (aEvArgs.CommandKey.Equals(FormsFramework.FixedCommand.Cancel))
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
			return null;
		}
	}
}
