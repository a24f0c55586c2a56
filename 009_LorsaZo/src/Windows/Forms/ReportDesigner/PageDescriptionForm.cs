/*
 * Shows a page description as read-only rich text in a dialog. The action panel's buttons either
 * copy the RTF to the clipboard or close the dialog with DialogResult.OK.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner
{
    using FormsFramework.Common.EventArguments;
    using FormsFramework.Windows.Forms;
    using FormsFramework.Windows.Forms.DMC;
    using FrameworkBase.Utils;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class PageDescriptionForm : AdvancedForm
    {
        private System.ComponentModel.IContainer components;
        private ActionPanel apPageDescription;
        private RichTextBox rtbDescription;

        /// <summary>
        /// Applies the RTF only after InitializeComponent has created the box. The panel needs the
        /// form's resource assembly before DataBind, and its accept and cancel buttons exist only
        /// after that call.
        /// </summary>
        public PageDescriptionForm(string aDescription)
        {
            this.InitializeComponent();
            this.rtbDescription.Rtf = aDescription;
            this.apPageDescription.ResourceAssembly = base.ResourceAssembly;
            this.apPageDescription.DataBind();
            base.AcceptButton = this.apPageDescription.AcceptButton;
            base.CancelButton = this.apPageDescription.CancelButton;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// If the clipboard is busy, the copy fails with an ExternalException. The message then
        /// names the process holding the clipboard when one can be found, or uses a generic text
        /// when none can.
        /// </summary>
        private void InitializeComponent()
        {
            this.apPageDescription = new ActionPanel();
            this.rtbDescription = new RichTextBox();
            this.apPageDescription.BeginInit();
            base.SuspendLayout();
            this.apPageDescription.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.apPageDescription.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.PageDescriptionForm.xml";
            this.apPageDescription.Dock = DockStyle.Bottom;
            this.apPageDescription.Location = new Point(0, 0x16c);
            this.apPageDescription.Name = "_apPageDescription";
            this.apPageDescription.Size = new Size(0x318, 0x27);
            this.apPageDescription.TabIndex = 0;
            this.apPageDescription.Text = "_apPageDescription";
            this.apPageDescription.EventButtonClick += e => {
                if (e.CommandKey.Equals("CopyToClipboard"))
                {
                    try
                    {
                        Clipboard.SetData(DataFormats.Rtf, this.rtbDescription.Rtf);
                    }
                    catch (ExternalException)
                    {
                        string usingClipboardProcessName = ClipboardUtils.GetUsingClipboardProcessName();
                        if (usingClipboardProcessName == null)
                        {
                            AdvancedMessageBox.Show(this, ResourceUtils.StringGet("PageDescriptionForm_MSG_CouldNotCopyToClipboard", this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Hand, ResourceUtils.StringGet("PageDescriptionForm_MSG_ClipboardUsedByUnknownProcess", this.ResourceAssembly));
                        }
                        else
                        {
                            AdvancedMessageBox.Show(this, ResourceUtils.StringGet("PageDescriptionForm_MSG_CouldNotCopyToClipboard", this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Hand, string.Format(ResourceUtils.StringGet("PageDescriptionForm_MSG_ClipboardUsedByKnownProcess", this.ResourceAssembly), usingClipboardProcessName));
                        }
                    }
                }
                else if (e.CommandKey.Equals("Close"))
                {
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
                return null;
            };
            this.rtbDescription.BackColor = SystemColors.Window;
            this.rtbDescription.Dock = DockStyle.Fill;
            this.rtbDescription.Location = new Point(0, 0);
            this.rtbDescription.Name = "_rtbDescription";
            this.rtbDescription.ReadOnly = true;
            this.rtbDescription.ScrollBars = RichTextBoxScrollBars.ForcedBoth;
            this.rtbDescription.Size = new Size(0x2fa, 414);
            this.rtbDescription.TabIndex = 1;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.ClientSize = new Size(0x318, 0x193);
            base.Controls.Add(this.rtbDescription);
            base.Controls.Add(this.apPageDescription);
            base.MinimizeBox = false;
            this.MinimumSize = new Size(320, 200);
            base.Name = "PageDescriptionForm";
            base.ResourceID = "PageDescriptionForm_Text";
            base.StartPosition = FormStartPosition.CenterParent;
            this.apPageDescription.EndInit();
            base.ResumeLayout(false);
        }
    }
}
