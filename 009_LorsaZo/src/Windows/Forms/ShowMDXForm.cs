/*
 * Dialog that shows an MDX query read-only in an editor above an action panel, whose buttons copy
 * the text or close the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.MDXEditor;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Common.EventArguments;
using FrameworkBase.Utils;

namespace LorsaZo.Windows.Forms
{
    public class ShowMDXForm : FormsFramework.Windows.Forms.AdvancedForm
    {
        private System.ComponentModel.IContainer components;
        private FormsFramework.Windows.Forms.DMC.ActionPanel _aplShowMDX;
        private OlapFormsFramework.Windows.Forms.MDXEditor.MDXEditor _richMDX;

        public ShowMDXForm(string aMDX)
        {
            InitializeComponent();
            _richMDX.Text = aMDX;
            _aplShowMDX.ResourceAssembly = ResourceAssembly;
            _aplShowMDX.DataBind();
            AcceptButton = _aplShowMDX.AcceptButton;
            CancelButton = _aplShowMDX.CancelButton;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Copy puts both RTF and plain text on the clipboard. If the clipboard is locked, an
        /// ExternalException shows a message naming the process holding it when that process can be
        /// found.
        /// </summary>
        private void InitializeComponent()
        {
            this._aplShowMDX = new FormsFramework.Windows.Forms.DMC.ActionPanel();
            this._richMDX = new OlapFormsFramework.Windows.Forms.MDXEditor.MDXEditor();
            ((System.ComponentModel.ISupportInitialize)(this._aplShowMDX)).BeginInit();

            this.SuspendLayout();

            // 
            // _aplShowMDX
            // 
            this._aplShowMDX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._aplShowMDX.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.ShowMDXForm.xml";
            this._aplShowMDX.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._aplShowMDX.Location = new Point(0, 134);
            this._aplShowMDX.Name = "_aplShowMDX";
            this._aplShowMDX.Size = new Size(792, 39);
            this._aplShowMDX.TabIndex = 0;
            this._aplShowMDX.Text = "_aplShowMDX";
            this._aplShowMDX.EventButtonClick += delegate(EventArgsCustomButtonClick e)
                                    {
                                        if (e.CommandKey.Equals("CopyToClipboard"))
                                        {
                                            try
                                            {
                                                DataObject dataObject = new DataObject();
                                                dataObject.SetData(DataFormats.Rtf, this._richMDX.Rtf);
                                                dataObject.SetData(DataFormats.Text, _richMDX.Text);
                                                Clipboard.Clear();
                                                Clipboard.SetDataObject(dataObject, true);
                                            }
                                            catch (System.Runtime.InteropServices.ExternalException)
                                            {
                                                string usingClipboardProcessName = ClipboardUtils.GetUsingClipboardProcessName();
                                                if (usingClipboardProcessName == null)
                                                {
                                                    AdvancedMessageBox.Show(this,
                                                        ResourceUtils.StringGet("ShowMDXForm_MSG_CouldNotCopyToClipboard", ResourceAssembly),
                                                        null, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                                                        ResourceUtils.StringGet("ShowMDXForm_MSG_ClipboardUsedByUnknownProcess", ResourceAssembly));
                                                }
                                                else
                                                {
                                                    AdvancedMessageBox.Show(this,
                                                        ResourceUtils.StringGet("ShowMDXForm_MSG_CouldNotCopyToClipboard", ResourceAssembly),
                                                        null, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                                                        string.Format(ResourceUtils.StringGet("ShowMDXForm_MSG_ClipboardUsedByKnownProcess", ResourceAssembly), usingClipboardProcessName));
                                                }
                                            }
                                        }
                                        else if (e.CommandKey.Equals("Close"))
                                        {
                                            DialogResult = DialogResult.OK;
                                            Close();
                                        }
                                        return null;
                                     };
            // 
            // _richMDX
            // 
            this._richMDX.BackColor = SystemColors.Window;
            this._richMDX.Dock = DockStyle.Fill;
            this._richMDX.Location = new System.Drawing.Point(0, 0);
            this._richMDX.Name = "_richMDX";
            this._richMDX.ReadOnly = true;
            this._richMDX.ScrollBars = RichTextBoxScrollBars.ForcedBoth;
            this._richMDX.Size = new System.Drawing.Size(762, 534);
            this._richMDX.TabIndex = 1;
            // 
            // ShowMDXForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this._richMDX);
            this.Controls.Add(this._aplShowMDX);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 200);
            this.Name = "ShowMDXForm";
            this.ResourceID = "ShowMDXForm_Text";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

            ((System.ComponentModel.ISupportInitialize)(this._aplShowMDX)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
