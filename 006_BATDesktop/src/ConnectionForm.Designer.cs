using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;

using FrameworkBase.Exceptions;

using BATDesktop.Business;

/// <summary>
/// Documented by Dev08, 2008-09-02
/// </summary>
/// <remarks>Documented by Dev08, 2008-04-25</remarks>
partial class ConnectionForm {
	/// <summary>
	/// Required designer variable.
	/// </summary>
	/// <remarks>Documented by Dev08, 2008-04-25</remarks>
	private System.ComponentModel.IContainer components = null;

	#region Windows Form Designer generated code

	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionForm));
		this._advancedPanel1 = new FormsFramework.Windows.Forms.AdvancedPanel();
		this._advancedPanel2 = new FormsFramework.Windows.Forms.AdvancedPanel();
		this._alPreviousConnections = new FormsFramework.Windows.Forms.AdvancedLabel();
		this._lbPreviousConnections = new System.Windows.Forms.ListBox();
		this._apButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
		this._apRightButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
		((System.ComponentModel.ISupportInitialize)(this._advancedPanel1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this._advancedPanel2)).BeginInit();
		this._advancedPanel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this._apRightButtons)).BeginInit();
		this.SuspendLayout();
		// 
		// _advancedPanel1
		// 
		this._advancedPanel1.Controls.Add(this._advancedPanel2);
		this._advancedPanel1.Controls.Add(this._alPreviousConnections);
		this._advancedPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
		this._advancedPanel1.Location = new System.Drawing.Point(0, 0);
		this._advancedPanel1.Name = "advancedPanel1";
		this._advancedPanel1.Size = new System.Drawing.Size(418, 237);
		this._advancedPanel1.TabIndex = 1;
		//
		// _alPreviousConnections
		//
		this._alPreviousConnections.Cursor = System.Windows.Forms.Cursors.Default;
		this._alPreviousConnections.IsResourceIDCustom = false;
		this._alPreviousConnections.Dock = System.Windows.Forms.DockStyle.Top;
		this._alPreviousConnections.Padding = new System.Windows.Forms.Padding(13, 10, 0, 0);
		this._alPreviousConnections.Name = "advancedLabel1";
		this._alPreviousConnections.Reference = null;
		this._alPreviousConnections.ResourceID = "ConnectionForm_lblRememberedConnections";
		this._alPreviousConnections.Size = new System.Drawing.Size(394, 23);
		this._alPreviousConnections.TabIndex = 1;
		// 
		// _advancedPanel2
		// 
		this._advancedPanel2.Controls.Add(this._lbPreviousConnections);
		this._advancedPanel2.Controls.Add(this._apRightButtons);
		this._advancedPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
		this._advancedPanel2.Location = new System.Drawing.Point(0, 0);
		this._advancedPanel2.Padding = new System.Windows.Forms.Padding(15, 5, 0, 0);
		this._advancedPanel2.Name = "advancedPanel2";
		this._advancedPanel2.TabIndex = 1;
		//
		// _lbPreviousConnections
		// 
		this._lbPreviousConnections.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this._lbPreviousConnections.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this._lbPreviousConnections.FormattingEnabled = true;
		this._lbPreviousConnections.Dock = System.Windows.Forms.DockStyle.Fill;
		this._lbPreviousConnections.Name = "_lbPreviousConnections";
		this._lbPreviousConnections.Size = new System.Drawing.Size(394, 132);
		this._lbPreviousConnections.Sorted = true;
		this._lbPreviousConnections.TabIndex = 0;
		this._lbPreviousConnections.SelectedValueChanged += new System.EventHandler(delegate {
			bool en = (this._lbPreviousConnections.SelectedItem != null);
			this._apButtons.Actions.Enable("Connect", en);
			this._apRightButtons.Actions.Enable("Delete", en);
			this._apRightButtons.Actions.Enable("Edit", en);
		});
		this._lbPreviousConnections.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(delegate(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Doubleclick on a connection in the connection list
			ListBox lb = this._lbPreviousConnections;

			if (lb.IndexFromPoint(e.Location) != -1) {
				// execute the "Connect" Action. It will check what connection was clicked
				((IActionListener)this._apButtons).ActionPerform("Connect", null);
			}
		});
		this._lbPreviousConnections.HorizontalScrollbar = true;
		// 
		// _apButtons
		// 
		this._apButtons.ConfigurationFile = "Config.ConnectionForm.FormButtons.xml";
		this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
		this._apButtons.Location = new System.Drawing.Point(0, 209);
		this._apButtons.Name = "_apButtons";
		this._apButtons.Size = new System.Drawing.Size(418, 38);
		this._apButtons.TabIndex = 2;
		this._apButtons.Border = new System.Drawing.Rectangle(15, 10, 0, 5);
		this._apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(delegate(EventArgsCustomButtonClick e) {
			switch (e.CommandName) {
				case "Cancel":
					this.DialogResult = DialogResult.Cancel;
					this.Close();
					break;

				case "Connect":
					// if the connect action is called the user hit the connect button
					cube = (CubeInfoXBO)this._lbPreviousConnections.SelectedItem;
					this.DialogResult = DialogResult.OK;
					this.Close();
					break;
			}
			return null;
		});
		// 
		// _apRightButtons
		// 
		this._apRightButtons.Border = new System.Drawing.Rectangle(13, 0, 0, 0);
		this._apRightButtons.ConfigurationFile = "Config.ConnectionForm.RightPanelButtons.xml";
		this._apRightButtons.Dock = System.Windows.Forms.DockStyle.Right;
		this._apRightButtons.Location = new System.Drawing.Point(0, 209);
		this._apRightButtons.Name = "_apRightButtons";
		this._apRightButtons.Size = new System.Drawing.Size(418, 28);
		this._apRightButtons.TabIndex = 2;
		this._apRightButtons.Width = 90;
		this._apRightButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(delegate(EventArgsCustomButtonClick e) {
			switch (e.CommandName) {
				case "Delete":
					try {
						((CubeInfoXBO)this._lbPreviousConnections.SelectedItem).Delete();
					} catch (ExceptionXmlBusinessObject ex1) {
						if (ex1.IsUnknown) {
							// rethrow
							throw;
						}

						AdvancedMessageBox.Show(this, ex1.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					} catch (ExceptionXmlFileProvider ex2) {
						if (ex2.IsUnknown) {
							// rethrow
							throw;
						}

						AdvancedMessageBox.Show(this, ex2.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					}

					this._lbPreviousConnections.Items.RemoveAt(this._lbPreviousConnections.SelectedIndex);
					break;

				case "New":
					if (ConnectionForm.CreateConnection(this, out this.cube)) {
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					break;

				case "Edit":
					CubeInfoXBO editedCube = (CubeInfoXBO)this._lbPreviousConnections.SelectedItem;
					ConnectionForm.EditConnection(this, ref editedCube);
					this._lbPreviousConnections.Items[this._lbPreviousConnections.SelectedIndex] = editedCube;
					break;
			}

			return null;
		});
		// 
		// ConnectionForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(550, 250);
		this.Controls.Add(this._advancedPanel1);
		this.Controls.Add(this._apButtons);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ConnectionForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.ResourceID = "ConnectionForm_Caption";
		((System.ComponentModel.ISupportInitialize)(this._advancedPanel1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this._advancedPanel2)).EndInit();
		this._advancedPanel1.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this._apRightButtons)).EndInit();
		this.ResumeLayout(false);
	}
	#endregion
	#region Members

	private AdvancedPanel _advancedPanel1;

	private AdvancedPanel _advancedPanel2;

	private ListBox _lbPreviousConnections;

	private ActionPanel _apButtons;

	private ActionPanel _apRightButtons;

	private AdvancedLabel _alPreviousConnections;
	#endregion
}
