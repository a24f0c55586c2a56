/*
 * Shows a dialog whose OlapTree lists the given dimensions with checkboxes, pre-checks the entries
 * named in the given string list, and returns the checked IDs through InitParams. The constructor
 * builds the controls, binds the tree and only then applies the selection. It also gives the
 * button panel its resource assembly before binding it. All button clicks reach one handler, which
 * closes the form with OK or Cancel, or clears every check and leaves the form open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LorsaZo.Olap.InitParams;
using LorsaZo.Windows;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using OlapFormsFramework.Windows.Forms.Editors;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	public class InitParamsSetForm : AdvancedForm
	{
		public InitParamsSetForm(InitParamsDimensionCollection aDimensions, List<string> aInitParams) : base()
		{
			InitComponents();
			_otHierarchies.CanCheck = true;
			_otHierarchies.DataSource = aDimensions;
			_otHierarchies.DataBind();
			// The selection is applied only after DataBind, so the items already exist in the
			// tree; saveFromList turns each entry into a caption/ID pair.
			_otHierarchies.SelectedItemsIDSet(saveFromList(aInitParams));
			_apButtons.ResourceAssembly = ResourceAssembly;
			_apButtons.DataBind();
			AcceptButton = _apButtons.AcceptButton;
			CancelButton = _apButtons.CancelButton;
		}

		/// <summary>
		/// Always returns null; a command key other than OK, Cancel or ClearAll does nothing.
		/// </summary>
		private object _apButtons_EventButtonClick(EventArgsCustomButtonClick e)
		{
			if (e.CommandKey.Equals(FixedCommand.OK))
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			else if (e.CommandKey.Equals(FixedCommand.Cancel))
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
			else if (e.CommandKey.Equals("ClearAll"))
			{
				// Only unchecks the items; the dialog stays open and DialogResult is not changed.
				_otHierarchies.SelectedItemsClear();
			}
			return null;
		}

		/// <summary>
		/// Splits each string at its first dot: "Date.Year" gives {"Date", "Date.Year"}, and
		/// "Date", which has no dot, gives {"Date", "Date"}. An empty list gives an empty array; a
		/// null list or a null element throws.
		/// </summary>
		private static string[][] saveFromList(List<string> aInitParams)
		{
			int indx = 0;
			string[][] result = new string[aInitParams.Count][];
			foreach (string hlStr in aInitParams)
			{
				int indxOf = hlStr.IndexOf('.');
				String caption = indxOf >= 0 ? hlStr.Substring(0, indxOf) : hlStr;
				result[indx++] = new string[] { caption, hlStr };
			}
			return result;
		}

		public List<string> InitParams
		{
			// Builds a new list on each read, so callers can change it without affecting the
			// tree's selection.
			get { return new List<string>((string[])_otHierarchies.SelectedItemsIDGet().ToArray(typeof(string))); }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitComponents()
		{
			this._apButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
			this._otHierarchies = new OlapFormsFramework.Windows.Forms.Editors.OlapTree();
			((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._otHierarchies)).BeginInit();
			this.SuspendLayout();
			// 
			// _apButtons
			// 
			this._apButtons.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.InitParamsSetForm.xml";
			this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._apButtons.Location = new System.Drawing.Point(0, 410);
			this._apButtons.Name = "_apButtons";
			this._apButtons.Size = new System.Drawing.Size(312, 43);
			this._apButtons.TabIndex = 2;
			this._apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(this._apButtons_EventButtonClick);
			// 
			// _otHierarchies
			// 
			this._otHierarchies.Dock = System.Windows.Forms.DockStyle.Fill;
			this._otHierarchies.Location = new System.Drawing.Point(0, 0);
			this._otHierarchies.Name = "_otHierarchies";
			this._otHierarchies.Size = new System.Drawing.Size(312, 410);
			this._otHierarchies.TabIndex = 1;
			// 
			// InitParamsSetForm
			// 
			this.ClientSize = new System.Drawing.Size(312, 453);
			// The fill-docked tree is added before the bottom-docked panel, so WinForms docks the
			// panel first and the tree fills the area above it.
			this.Controls.Add(this._otHierarchies);
			this.Controls.Add(this._apButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InitParamsSetForm";
			this.ResourceID = "InitParamsSetForm_FormCaption_Text";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._otHierarchies)).EndInit();
			this.ResumeLayout(false);

		}
		private IContainer components;
		private ActionPanel _apButtons;
		private OlapTree _otHierarchies;
	}
}
