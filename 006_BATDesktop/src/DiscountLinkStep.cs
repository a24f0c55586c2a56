/*
 * Shows the payment link for the wizard's discount and lets the user copy it. On display the page
 * hides the Accept command and runs DoTheRefresh; going back shows Accept again. DoTheRefresh asks
 * the licensing executor for the URL on a background worker, stores the full URL as the link
 * label's Reference, opens it when it is http or https, and displays a shortened text. The copy
 * button always copies the stored Reference, not the shortened text. A failed fetch reveals the
 * Refresh button and rethrows, and a successful one hides it again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using BATDesktopLicenser.Proxy;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;

public sealed class DiscountLinkStep:EmailCheckPage
{
    public DiscountLinkStep()
    {
        InitializeComponent();

        // These assignments must come after InitializeComponent, because the designer code sets
        // the caption's ResourceID to null.
        _lblCaption.ResourceID = "Wizard_Discount_StepLink_lblCaption_Text";
        _btnCopyToClipboard.ResourceID = "Wizard_Discount_StepLink_btnCopyToClipboard_Text";
        _btnRefresh.ResourceID = "Wizard_Discount_StepLink_btnRefresh_Text";
    }

    private void _btnCopyToClipboard_Click(object sender, System.EventArgs e)
    {
        try
        {
            // Reference holds the full URL, so a link longer than 70 characters is copied whole
            // even though the label shows it shortened.
            Clipboard.SetData(DataFormats.Text, _lblLink.Reference);
        }
        catch (ExternalException)
        {
            // Clipboard.SetData throws ExternalException when the clipboard cannot be opened. The
            // holder's process name is looked up so the message can name it, and a null name
            // selects the unknown-process text.
            string processName = ClipboardUtils.GetUsingClipboardProcessName();
            
            if (processName == null)
            {
                AdvancedMessageBox.Show(this, ResourceUtils.StringGet("PageDescriptionForm_MSG_CouldNotCopyToClipboard", typeof(LorsaZo.LorsaZoDefs).Assembly), null, MessageBoxButtons.OK,
                    MessageBoxIcon.Error, ResourceUtils.StringGet("PageDescriptionForm_MSG_ClipboardUsedByUnknownProcess",
                    ResourceAssembly));
            }
            else
            {
                AdvancedMessageBox.Show(this, ResourceUtils.StringGet("PageDescriptionForm_MSG_CouldNotCopyToClipboard", typeof(LorsaZo.LorsaZoDefs).Assembly), null, MessageBoxButtons.OK,
                MessageBoxIcon.Error, string.Format(ResourceUtils.StringGet("PageDescriptionForm_MSG_ClipboardUsedByKnownProcess",
                    ResourceAssembly), processName));
            }
        }
    }

    private void _btnRefresh_Click(object sender, System.EventArgs e)
    {
        try
        {
            DoTheRefresh();
            _btnRefresh.Visible = false;
        }
        catch
        {
            _btnRefresh.Visible = true;
            throw;
        }
    }

    /// <summary>
    /// url is filled through the closure by the worker delegate and read after ThreadExecute
    /// returns. If it stays empty, the label keeps its previous text and Reference.
    /// </summary>
    private void DoTheRefresh()
    {
        string url = "";
        DoWorkEventHandlerEx myExec = delegate(BackgroundWorkerEx sender, DoWorkEventArgs ea)
        {
            DesktopLicExecutor exec = DesktopLicExecutor.Instance;
            int lcid = Thread.CurrentThread.CurrentUICulture.LCID;
            bool sales = true;
            // The sales flag is fixed to true, and the discount GUID comes from the wizard state
            // shared with the other pages.
            url = exec.ProductPaymentUrlGet(lcid,sales,GetWizardState().DiscountGuid);
        };
        base.ThreadExecute(myExec,null,false);
        if (!String.IsNullOrEmpty(url))
        {
            try
            {
                _lblLink.Reference = url;
                Uri uri;
                // Only absolute http or https URLs are opened. Any exception from setting the
                // Reference or starting the process is swallowed, so the label text below is still
                // updated.
                if (Uri.TryCreate(url, UriKind.Absolute, out uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    Process.Start(url);
            }
            catch{}
            // For example, a 100-character URL is shown as its first 67 characters plus "...",
            // which makes 70. A URL of exactly 70 characters is shown unchanged.
            _lblLink.Text = (url.Length > 70) ? url.Substring(0,67) + "..." : url;
        }
    }

    protected override void BackProcess()
    {
        base.BackProcess();
        // This restores the Accept command that ShowProcess hid while this page was active.
        Wizard.Actions.Visible(WizardCommand.Accept,true);
        Wizard.Actions.Visible(WizardCommand.Accept, true);
    }

    protected override void ShowProcess()
    {
        base.ShowProcess();
        Wizard.Actions.Visible(WizardCommand.Accept, false);
        Wizard.Actions.Visible(WizardCommand.Accept, false);
        // The Refresh button stays hidden while the fetch succeeds and appears only after a
        // failure, so the user can retry.
        try
        {
            DoTheRefresh();
            _btnRefresh.Visible = false;
        }
        catch
        {
            _btnRefresh.Visible = true;
            throw;
        }
     }

    protected override int ID
    {
        get { return 3; }
    }

    protected override string PageDescription
    {
        get { return LocalizedStrings.WizardDiscountStepLinkDescription(); }
    }

    protected override string PageTitle
    {
        get { return LocalizedStrings.WizardDiscountStepLinkText(); }
    }

    protected override void Dispose(bool disposing)
    {
        if ((disposing)&&(components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private AdvancedLabel _lblCaption;
    private AdvancedLabel _lblLink;
    private AdvancedButton _btnCopyToClipboard;
    private AdvancedButton _btnRefresh;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this._lblCaption = new AdvancedLabel();
        this._lblLink = new AdvancedLabel();
        this._btnCopyToClipboard = new AdvancedButton();
        this._btnRefresh = new AdvancedButton();
        this.SuspendLayout();
        // 
        // _lblCaption
        // 
        this._lblCaption.IsResourceIDCustom = false;
        this._lblCaption.IsRotated90CounterClockwise = false;
        this._lblCaption.Location = new System.Drawing.Point(18, 7);
        this._lblCaption.Name = "_lblCaption";
        this._lblCaption.Reference = null;
        this._lblCaption.ResourceID = null;
        this._lblCaption.Size = new System.Drawing.Size(460, 42);
        this._lblCaption.TabIndex = 0;
        this._lblCaption.Text = "_lblCaption";
        // 
        // _lblLink
        // 
        this._lblLink.IsResourceIDCustom = false;
        this._lblLink.IsRotated90CounterClockwise = false;
        this._lblLink.Location = new System.Drawing.Point(50, 50);
        this._lblLink.Name = "_lblLink";
        this._lblLink.Reference = null;
        this._lblLink.ResourceID = null;
        this._lblLink.Size = new System.Drawing.Size(450, 23);
        this._lblLink.TabIndex = 1;
        this._lblLink.ForeColor = System.Drawing.Color.Blue;
        // 
        // _btnCopyToClipboard
        // 
        this._btnCopyToClipboard.Location = new Point(19, 75);
        this._btnCopyToClipboard.Size = new System.Drawing.Size(130, 23);
        this._btnCopyToClipboard.Click += new System.EventHandler(this._btnCopyToClipboard_Click);
        // 
        // _btnRefresh
        // 
        this._btnRefresh.Location = new System.Drawing.Point(160, 75);
        this._btnRefresh.Size = new System.Drawing.Size(100, 23);
        this._btnRefresh.Click += new EventHandler(((sender, e) =>
        {
            try
            {
                DoTheRefresh();
                _btnRefresh.Visible = false;
            }
            catch
            {
                _btnRefresh.Visible = true;
                throw;
            }
        }));
        this._btnRefresh.Visible = false;
        // 
        // DiscountLinkStep
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._lblLink);
        this.Controls.Add(this._lblCaption);
        this.Controls.Add(this._btnCopyToClipboard);
        this.Controls.Add(this._btnRefresh);
        this.Name = "StepLink";
        this.Size = new System.Drawing.Size(491, 338);
        this.ResumeLayout(false);
    }


    #endregion
}
