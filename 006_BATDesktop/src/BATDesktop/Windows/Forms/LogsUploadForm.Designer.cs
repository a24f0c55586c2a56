using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

namespace BATDesktop.Windows.Forms
{
	partial class LogsUploadForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager m_ComponentResourceManager= new System.ComponentModel.ComponentResourceManager(typeof(LogsUploadForm));
			m_pnlTop = new AdvancedPanel();
			m_lblErrorMessage = new AdvancedLabel();
			m_pbIcon = new PictureBox();
			m_pnlButtons = new AdvancedPanel();
			m_pnlItemActions = new AdvancedPanel();
			m_pnlAttachments = new AdvancedPanel();
			m_btnCancel = new AdvancedButton();
			m_btnSelectAll = new AdvancedButton();
			m_btnSelectNone = new AdvancedButton();
			m_btnUpload = new AdvancedButton();
			m_btnView = new AdvancedButton();
			advancedPanel1 = new AdvancedPanel();
			m_tabControl = new AdvancedTabControl();
			m_tpDetails = new DevExpress.XtraTab.XtraTabPage();
			m_pnlTellUs = new AdvancedPanel();
			m_lblTellUs = new AdvancedLabel();
			m_tbTellUs = new AdvancedMemoEdit();
			m_pnlContactInfo = new AdvancedPanel();
			m_lblWarranty = new AdvancedLabel();
			m_tbPhone = new AdvancedTextEdit();
			m_lblPhone = new AdvancedLabel();
			m_tbEmail = new AdvancedTextEdit();
			m_lblEmail = new AdvancedLabel();
			m_tbName = new AdvancedTextEdit();
			m_lblName = new AdvancedLabel();
			m_cheAllowContact = new AdvancedCheckEdit();
			m_tpAttachments = new DevExpress.XtraTab.XtraTabPage();
			m_clbAttachments = new AdvancedCheckedListBox();
			m_lblAttachments = new AdvancedLabel();
			((System.ComponentModel.ISupportInitialize)(m_pnlTop)).BeginInit();
			m_pnlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_pbIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(m_pnlButtons)).BeginInit();
			m_pnlButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_pnlItemActions)).BeginInit();
			m_pnlItemActions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_pnlAttachments)).BeginInit();
			m_pnlAttachments.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(advancedPanel1)).BeginInit();
			advancedPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_tabControl)).BeginInit();
			m_tabControl.SuspendLayout();
			m_tpDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_pnlTellUs)).BeginInit();
			m_pnlTellUs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_tbTellUs.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(m_pnlContactInfo)).BeginInit();
			m_pnlContactInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_tbPhone.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(m_tbEmail.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(m_tbName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(m_cheAllowContact.Properties)).BeginInit();
			m_tpAttachments.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_clbAttachments)).BeginInit();
			m_clbAttachments.SuspendLayout();
			base.SuspendLayout();

			m_pnlTop.Controls.Add(m_lblErrorMessage);
			m_pnlTop.Controls.Add(m_pbIcon);
            m_pnlTop.Dock = DockStyle.Top;
            m_pnlTop.Location = new Point(0, 0);
			m_pnlTop.Name = "_pnlTop";
			m_pnlTop.Padding = new Padding(6, 7, 12, 0);
            m_pnlTop.Size = new Size(0x221, 0x38);
            m_pnlTop.TabIndex = 0;

			m_lblErrorMessage.Cursor = Cursors.Default;
			m_lblErrorMessage.Dock = DockStyle.Fill;
			m_lblErrorMessage.IsResourceIDCustom = false;
			m_lblErrorMessage.IsRotated90CounterClockwise = false;
			m_lblErrorMessage.Location = new Point(0x2e, 7);
			m_lblErrorMessage.Name = "_lblErrorMessage";
			m_lblErrorMessage.Padding = new Padding(5);
			m_lblErrorMessage.Reference = null;
			m_lblErrorMessage.ResourceID = null;
			m_lblErrorMessage.Size = new Size(0x1e7, 0x31);
			m_lblErrorMessage.TabIndex = 0;
            m_lblErrorMessage.Text = "advancedLabel1";

            m_pbIcon.Dock = DockStyle.Left;
			m_pbIcon.Location = new Point(6, 7);
			m_pbIcon.Margin = new Padding(0);
			m_pbIcon.Name = "_pbIcon";
			m_pbIcon.Padding = new Padding(4);
			m_pbIcon.Size = new Size(40, 0x31);
            m_pbIcon.TabIndex = 1;
            m_pbIcon.TabStop = false;

			m_pnlButtons.Controls.Add(m_btnCancel);
			m_pnlButtons.Controls.Add(m_btnUpload);
			m_pnlButtons.Dock = DockStyle.Bottom;
			m_pnlButtons.Location = new Point(0, 0x217);
			m_pnlButtons.Name = "_pnlButtons";
            m_pnlButtons.Size = new Size(0x221, 0x23);
			m_pnlButtons.TabIndex = 5;

			m_pnlItemActions.Controls.Add(m_btnSelectAll);
			m_pnlItemActions.Controls.Add(m_btnSelectNone);
			m_pnlItemActions.Controls.Add(m_btnView);
			m_pnlItemActions.Dock = DockStyle.Bottom;
			m_pnlItemActions.Location = new Point(0, 0x19f);
			m_pnlItemActions.Name = "_pnlItemActions";
            m_pnlItemActions.Size = new Size(0x215, 0x23);
            m_pnlItemActions.TabIndex = 3;

            m_pnlAttachments.Controls.Add(m_clbAttachments);
            m_pnlAttachments.Controls.Add(m_lblAttachments);
            m_pnlAttachments.Dock = DockStyle.Fill;
            m_pnlAttachments.Location = new Point(0, 0);
			m_pnlAttachments.Name = "_pnlItemActions";
			m_pnlAttachments.Size = new Size(0x215, 0x19e);
			m_pnlAttachments.TabIndex = 3;

			m_btnCancel.DialogResult = DialogResult.Cancel;
			m_btnCancel.IsResourceIDCustom= false;
			m_btnCancel.Location = new Point(0x72, 6);
			m_btnCancel.Name = "_btnCancel";
			m_btnCancel.ResourceID = null;
			m_btnCancel.Size = new Size(90, 0x17);
            m_btnCancel.TabIndex = 9;
            m_btnCancel.Text = "Cancel";

			m_btnSelectAll.IsResourceIDCustom= false;
			m_btnSelectAll.Location = new Point(12, 6);
			m_btnSelectAll.Name = "_btnSelectAll";
			m_btnSelectAll.ResourceID = null;
			m_btnSelectAll.Size = new Size(90, 0x17);
            m_btnSelectAll.TabIndex = 4;
            m_btnSelectAll.Text = "SelectAll";
			m_btnSelectAll.Click += delegate(object sender, EventArgs e)
			{
				m_clbAttachments.AllCheck();
			};

			m_btnSelectNone.IsResourceIDCustom= false;
			m_btnSelectNone.Location = new Point(0x6c, 6);
			m_btnSelectNone.Name = "_btnSelectNone";
			m_btnSelectNone.ResourceID = null;
			m_btnSelectNone.Size = new Size(90, 0x17);
			m_btnSelectNone.TabIndex = 5;
			m_btnSelectNone.Text = "SelectNone";
			m_btnSelectNone.Click+= SelectNoneClickHandler;

			m_btnUpload.IsResourceIDCustom= false;
			m_btnUpload.Location = new Point(0x12, 6);
			m_btnUpload.Name = "_btnUpload";
			m_btnUpload.ResourceID = null;
			m_btnUpload.Size = new Size(90, 0x17);
            m_btnUpload.TabIndex = 8;
            m_btnUpload.Text = "Upload";
            m_btnUpload.Click+= UploadClickHandler;

			m_btnView.IsResourceIDCustom= false;
			m_btnView.Location = new Point(0xcc, 6);
			m_btnView.Name = "_btnView";
			m_btnView.ResourceID = null;
			m_btnView.Size = new Size(90, 0x17);
			m_btnView.TabIndex = 6;
			m_btnView.Text = "View";
			m_btnView.Click+= ItemViewClickHandler;

            advancedPanel1.Controls.Add(m_tabControl);
			advancedPanel1.Dock = DockStyle.Fill;
			advancedPanel1.Location = new Point(0, 0x38);
			advancedPanel1.Name = "advancedPanel1";
			advancedPanel1.Padding = new Padding(3, 0, 0, 0);
			advancedPanel1.Size = new Size(0x221, 0x1df);
			advancedPanel1.TabIndex = 6;

			m_tabControl.Dock = DockStyle.Fill;
			m_tabControl.Location = new Point(3, 0);
            m_tabControl.Name = "advancedTabControl1";
			m_tabControl.SelectedTabPage = m_tpDetails;
			m_tabControl.ShowTabHeader = TabHeaderShow.True;
            m_tabControl.Size = new Size(0x21e, 0x1df);
            m_tabControl.TabIndex = 7;
			m_tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { m_tpDetails, m_tpAttachments });

			m_tpDetails.Controls.Add(m_pnlTellUs);
			m_tpDetails.Controls.Add(m_pnlContactInfo);
			m_tpDetails.Name = "_tpDetails";
			m_tpDetails.Size = new Size(0x215, 0x1c0);
            m_tpDetails.Text = "xtraTabPage1";

			m_pnlTellUs.Controls.Add(m_lblTellUs);
			m_pnlTellUs.Controls.Add(m_tbTellUs);
			m_pnlTellUs.Dock = DockStyle.Fill;
			m_pnlTellUs.Location = new Point(0, 0);
			m_pnlTellUs.Name = "_pnlTellUs";
			m_pnlTellUs.Size = new Size(0x215, 0x130);
			m_pnlTellUs.TabIndex = 2;

			m_lblTellUs.AutoSize = true;
			m_lblTellUs.Cursor = Cursors.Default;
			m_lblTellUs.IsResourceIDCustom= false;
			m_lblTellUs.IsRotated90CounterClockwise = false;
			m_lblTellUs.Location = new Point(12, 6);
			m_lblTellUs.Name = "_lblTellUs";
			m_lblTellUs.Reference = null;
			m_lblTellUs.ResourceID = null;
			m_lblTellUs.Size = new Size(0x25, 13);
            m_lblTellUs.TabIndex = 0;
            m_lblTellUs.Text = "Tell us";

            m_tbTellUs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			m_tbTellUs.Location = new Point(12, 0x17);
			m_tbTellUs.Name = "_tbTellUs";
            m_tbTellUs.Size = new Size(0x1fd, 280);
			m_tbTellUs.TabIndex = 0;

			m_pnlContactInfo.Controls.Add(m_lblWarranty);
			m_pnlContactInfo.Controls.Add(m_tbPhone);
			m_pnlContactInfo.Controls.Add(m_lblPhone);
			m_pnlContactInfo.Controls.Add(m_tbEmail);
			m_pnlContactInfo.Controls.Add(m_lblEmail);
			m_pnlContactInfo.Controls.Add(m_tbName);
			m_pnlContactInfo.Controls.Add(m_lblName);
			m_pnlContactInfo.Controls.Add(m_cheAllowContact);
			m_pnlContactInfo.Dock = DockStyle.Bottom;
			m_pnlContactInfo.Location = new Point(0, 0x130);
			m_pnlContactInfo.Name = "_pnlContactInfo";
			m_pnlContactInfo.Size = new Size(0x215, 0x90);
			m_pnlContactInfo.TabIndex = 5;

			m_lblWarranty.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_lblWarranty.Cursor = Cursors.Default;
			m_lblWarranty.IsResourceIDCustom= false;
			m_lblWarranty.IsRotated90CounterClockwise = false;
			m_lblWarranty.Location = new Point(9, 100);
			m_lblWarranty.Name = "_lblWarranty";
			m_lblWarranty.Reference = null;
			m_lblWarranty.ResourceID = null;
			m_lblWarranty.Size = new Size(0x200, 0x29);
			m_lblWarranty.TabIndex = 7;
			m_lblWarranty.Text = "_lblWarranty";

			m_tbPhone.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_tbPhone.Location = new Point(0x4f, 0x4d);
			m_tbPhone.Name = "_tbPhone";
			m_tbPhone.CausesValidation = false;
			m_tbPhone.Properties.Mask.EditMask = "\\+\\d{3}\\(\\d{3}\\)\\d{3}-\\d\\d-\\d\\d ext\\. \\d{4}";
			m_tbPhone.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Regular;
			m_tbPhone.Properties.Mask.UseMaskAsDisplayFormat = true;
			m_tbPhone.Properties.Mask.BeepOnError = false;
			m_tbPhone.Size = new Size(0x1ba, 20);
			m_tbPhone.TabIndex = 7;

			m_lblPhone.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			m_lblPhone.AutoSize = true;
			m_lblPhone.Cursor = Cursors.Default;
			m_lblPhone.IsResourceIDCustom= false;
			m_lblPhone.IsRotated90CounterClockwise = false;
			m_lblPhone.Location = new Point(9, 80);
			m_lblPhone.Name = "_lblPhone";
			m_lblPhone.Reference = null;
			m_lblPhone.ResourceID = null;
			m_lblPhone.Size = new Size(0x29, 13);
			m_lblPhone.TabIndex = 5;
			m_lblPhone.Text = "Phone:";
			m_tbEmail.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_tbEmail.Location = new Point(0x4f, 0x35);
			m_tbEmail.Name = "_tbEmail";
			m_tbEmail.Size = new Size(0x1ba, 20);
			m_tbEmail.TabIndex = 6;

			m_lblEmail.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			m_lblEmail.AutoSize = true;
			m_lblEmail.Cursor = Cursors.Default;
			m_lblEmail.IsResourceIDCustom= false;
			m_lblEmail.IsRotated90CounterClockwise = false;
			m_lblEmail.Location = new Point(9, 0x38);
			m_lblEmail.Name = "_lblEmail";
			m_lblEmail.Reference = null;
			m_lblEmail.ResourceID = null;
			m_lblEmail.Size = new Size(0x23, 13);
			m_lblEmail.TabIndex = 3;
			m_lblEmail.Text = "Email:";

			m_tbName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_tbName.Location = new Point(0x4f, 0x1d);
			m_tbName.Name = "_tbName";
			m_tbName.Size = new Size(0x1ba, 20);
			m_tbName.TabIndex = 5;

			m_lblName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			m_lblName.AutoSize = true;
			m_lblName.Cursor = Cursors.Default;
			m_lblName.IsResourceIDCustom= false;
			m_lblName.IsRotated90CounterClockwise = false;
			m_lblName.Location = new Point(9, 0x20);
			m_lblName.Name = "_lblName";
			m_lblName.Reference = null;
			m_lblName.ResourceID = null;
			m_lblName.Size = new Size(0x3e, 13);
			m_lblName.TabIndex = 1;
			m_lblName.Text = "Your name:";

			m_cheAllowContact.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_cheAllowContact.EditValue = true;
			m_cheAllowContact.IsRotated90CounterClockwise = false;
			m_cheAllowContact.Location = new Point(10, 6);
			m_cheAllowContact.Name = "_cheAllowContact";
			m_cheAllowContact.ResourceID = null;
			m_cheAllowContact.Size = new Size(0x1fd, 0x13);
			m_cheAllowContact.TabIndex = 4;
			m_cheAllowContact.CheckedChanged += delegate(object sender, EventArgs e)
			{
				m_tbName.Enabled = m_tbEmail.Enabled = m_tbPhone.Enabled = m_cheAllowContact.Checked;
			};

			m_tpAttachments.Controls.Add(m_pnlAttachments);
			m_tpAttachments.Controls.Add(m_pnlItemActions);
			m_tpAttachments.Name = "_tpAttachments";
			m_tpAttachments.Size = new Size(0x20b, 0x1c0);
            m_tpAttachments.Text = "xtraTabPage2";

            m_clbAttachments.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right) | AnchorStyles.Top;
			m_clbAttachments.CheckOnClick = false;
			m_clbAttachments.HighlightedItemStyle = HighlightStyle.Skinned;
			m_clbAttachments.Location = new Point(12, 0x17);
			m_clbAttachments.Name = "_clbAttachments";
			m_clbAttachments.Size = new Size(0x1f3, 380);
			m_clbAttachments.TabIndex = 2;
			m_clbAttachments.DoubleClick += delegate(object sender, EventArgs e)
			{
				ItemView((CheckedListBoxItem) m_clbAttachments.SelectedItem);
			};

			m_lblAttachments.AutoSize = true;
			m_lblAttachments.Cursor = Cursors.Default;
			m_lblAttachments.IsResourceIDCustom= false;
			m_lblAttachments.IsRotated90CounterClockwise = false;
			m_lblAttachments.Location = new Point(12, 6);
			m_lblAttachments.Name = "_lblAttachments";
			m_lblAttachments.Reference = null;
			m_lblAttachments.ResourceID = null;
			m_lblAttachments.Size = new Size(0xb7, 13);
            m_lblAttachments.TabIndex = 1;
            m_lblAttachments.Text = "System information and stack trace :";

            AcceptButton = m_btnUpload;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = m_btnCancel;
			base.ClientSize = new Size(0x221, 0x23a);
			base.Controls.Add(advancedPanel1);
			base.Controls.Add(m_pnlButtons);
			base.Controls.Add(m_pnlTop);
			base.FormBorderStyle = FormBorderStyle.Sizable;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
            MinimumSize = new Size(400, 450);
            base.Name = "LogsUploadForm";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			base.Closed+= delegate(object sender, EventArgs e) 
			{
				try
				{
					if (Directory.Exists(m_temporary))
						Directory.Delete(m_temporary, true);
				}
				catch (IOException)
				{
				}
				catch (UnauthorizedAccessException)
				{
				}
			};
			((System.ComponentModel.ISupportInitialize)(m_pnlTop)).EndInit();
			m_pnlTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(m_pbIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(m_pnlButtons)).EndInit();
			m_pnlButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(m_pnlItemActions)).EndInit();
			m_pnlItemActions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(m_pnlAttachments)).EndInit();
			m_pnlAttachments.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(advancedPanel1)).EndInit();
			advancedPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(m_tabControl)).EndInit();
			m_tabControl.ResumeLayout(false);
			m_tpDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(m_pnlTellUs)).EndInit();
			m_pnlTellUs.ResumeLayout(false);
			m_pnlTellUs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(m_tbTellUs.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(m_pnlContactInfo)).EndInit();
			m_pnlContactInfo.ResumeLayout(false);
			m_pnlContactInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(m_tbPhone.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(m_tbEmail.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(m_tbName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(m_cheAllowContact.Properties)).EndInit();
			m_tpAttachments.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(m_clbAttachments)).EndInit();
			m_clbAttachments.ResumeLayout(false);
			m_clbAttachments.PerformLayout();
			base.ResumeLayout(false);

		}
		#endregion

		private FormsFramework.Windows.Forms.AdvancedPanel m_pnlTop;
		private FormsFramework.Windows.Forms.AdvancedPanel m_pnlButtons;
		private FormsFramework.Windows.Forms.AdvancedPanel m_pnlItemActions;
		private FormsFramework.Windows.Forms.AdvancedPanel m_pnlAttachments;
		private FormsFramework.Windows.Forms.AdvancedLabel m_lblErrorMessage;
		private FormsFramework.Windows.Forms.AdvancedButton m_btnCancel;
		private FormsFramework.Windows.Forms.AdvancedButton m_btnSelectAll;
		private FormsFramework.Windows.Forms.AdvancedButton m_btnSelectNone;
		private FormsFramework.Windows.Forms.AdvancedButton m_btnUpload;
		private PictureBox m_pbIcon;
		private AdvancedPanel advancedPanel1;
		private AdvancedTabControl m_tabControl;
		private DevExpress.XtraTab.XtraTabPage m_tpDetails;
		private AdvancedPanel m_pnlTellUs;
		private AdvancedLabel m_lblTellUs;
		private AdvancedMemoEdit m_tbTellUs;
		private DevExpress.XtraTab.XtraTabPage m_tpAttachments;
		private AdvancedButton m_btnView;
		private AdvancedCheckedListBox m_clbAttachments;
		private AdvancedLabel m_lblAttachments;
		private AdvancedPanel m_pnlContactInfo;
		private AdvancedLabel m_lblWarranty;
		private AdvancedTextEdit m_tbPhone;
		private AdvancedLabel m_lblPhone;
		private AdvancedTextEdit m_tbEmail;
		private AdvancedLabel m_lblEmail;
		private AdvancedTextEdit m_tbName;
		private AdvancedLabel m_lblName;
		private AdvancedCheckEdit m_cheAllowContact;
	}
}
