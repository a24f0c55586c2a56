/*
 * Discount wizard page (ID 2, next page 3) that shows a read-only message and, when accepted,
 * requests a discount license and mails the message to three contacts. ShowProcess loads the text
 * from DesktopLicExecutor. AcceptProcess sends that text, together with the personal and contact
 * data from the shared wizard state, to LicenseDiscountGet and stores the returned Guid as
 * DiscountGuid. Only after that does it send one personalized mail per contact, with
 * _ProcessMessage filling the <%WORD%> placeholders for each mail.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BATDesktopLicenser.Proxy;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;
using FrameworkBase.Mail.MAPI;

public sealed class MailMessageStep : EmailCheckPage
{
    /// <summary>
    /// Matches placeholders of the form &lt;%WORD%&gt; and captures WORD (letters, digits,
    /// underscores) in the group named repl.
    /// </summary>
    private static readonly Regex _regexRepl;
    private IContainer components;
    private AdvancedMemoEdit _memoMessage;

    static MailMessageStep()
    {
        _regexRepl = new Regex(String.Format(@"\<\%(?<{0}>\w+)\%\>", "repl"), RegexOptions.Compiled);
    }

    public MailMessageStep()
    {
        _InitializeComponent();
    }

    #region Properties

    protected override Int32 ID
    {
        get { return 2; }
    }

    protected override String PageTitle
    {
        get { return LocalizedStrings.WizardDiscountStepMailMessageText(); }
    }

    protected override String PageDescription
    {
        get { return LocalizedStrings.WizardDiscountStepMailMessageDescription(); }
    }

    protected override Int32 PageNext
    {
        get { return 3; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Replaces YOUR_NAME with the sender's name and PERSON_NAME with the recipient's; any other
    /// placeholder is left as written. Example: "Dear &lt;%PERSON_NAME%&gt;, &lt;%OTHER%&gt;" with
    /// recipient "R" becomes "Dear R, &lt;%OTHER%&gt;".
    /// </summary>
    private static String _ProcessMessage(String mess, String sendersName, String recipientsName)
    {
        return _regexRepl.Replace(mess, delegate(Match m)
            {
                Group match;

                if ((match = m.Groups["repl"]).Success)
                {
                    switch (match.Value)
                    {
                        case "YOUR_NAME":
                            return sendersName;
                        case "PERSON_NAME":
                            return recipientsName;
                        default:
                            break;
                    }
                }

                return m.Value;
            });
    }

    /// <summary>
    /// Builds one MAPI message with a single To recipient and an optional CC recipient, and hands
    /// it to MailSendPopup.
    /// </summary>
    private void _DoSendMail(String to, String cc, String subject, String message)
    {
        MAPI32MailSender mapi;

        mapi = new MAPI32MailSender();

        mapi.RecipientToAdd(to);

        if (!String.IsNullOrEmpty(cc))
        {
            mapi.RecipientCCAdd(cc);
        }

        mapi.MailSendPopup(subject, message);
    }

    private void _SendMail()
    {
        String subject;
        String mess;
        String cc;

        subject = ResourceUtils.StringGet("Wizard_Discount_StepMailMessage_LicenseMailMessage_Subject", typeof(AppPaths).Assembly);
        mess = _memoMessage.Text;
        // Because _DoSendMail skips a null cc, no CC recipient is added.
        cc = null;

        // The sender name comes from PersonalInfo and each mail carries its own contact's name;
        // the mails go out in the order Contact1, Contact2, Contact3.
        _DoSendMail(this.GetWizardState().Contact1.Email, cc, subject, _ProcessMessage(mess, this.GetWizardState().PersonalInfo.Name, this.GetWizardState().Contact1.Name));
        _DoSendMail(this.GetWizardState().Contact2.Email, cc, subject, _ProcessMessage(mess, this.GetWizardState().PersonalInfo.Name, this.GetWizardState().Contact2.Name));
        _DoSendMail(this.GetWizardState().Contact3.Email, cc, subject, _ProcessMessage(mess, this.GetWizardState().PersonalInfo.Name, this.GetWizardState().Contact3.Name));
    }

    protected override Boolean AcceptProcess()
    {
        Guid licenseGuid;
        String error;

        if (!base.AcceptProcess())
        {
            return false;
        }

        error = null;
        licenseGuid = Guid.Empty;

        // The delegate writes error and licenseGuid, which are read after ThreadExecute returns.
        ThreadExecute(delegate(BackgroundWorkerEx bw, DoWorkEventArgs e)
            {
                try
                {
                    licenseGuid = DesktopLicExecutor.Instance.LicenseDiscountGet(this.GetWizardState().PersonalInfo.Email, this.GetWizardState().PersonalInfo.Name, _memoMessage.Text, this.GetWizardState().Contact1.Email, this.GetWizardState().Contact1.Name, this.GetWizardState().Contact2.Email, this.GetWizardState().Contact2.Name, this.GetWizardState().Contact3.Email, this.GetWizardState().Contact3.Name, Thread.CurrentThread.CurrentUICulture.LCID);
                }
                catch (Exception ex)
                {
                    // On failure only the message text is kept, and the Guid is reset so the page
                    // is not accepted.
                    error = ex.Message;
                    licenseGuid = Guid.Empty;
                }
            }, null, false);

        // The error is shown to the user; the empty Guid below then keeps the page from being
        // accepted.
        if (!String.IsNullOrEmpty(error))
        {
            AdvancedMessageBox.Show(this, LocalizedStrings.WizardDiscountStepMailMessageSentFailed(), null, MessageBoxButtons.OK, MessageBoxIcon.Error, error);
        }

        // The Guid is stored in the wizard state even when empty, replacing any earlier
        // DiscountGuid.
        if((this.GetWizardState().DiscountGuid = licenseGuid) == Guid.Empty) {
            return false;
        }

        // Mails are sent only after a non-empty discount Guid has been obtained.
        ThreadExecute(delegate(BackgroundWorkerEx bw, DoWorkEventArgs e)
            {
                _SendMail();
            }, null, false);

        return true;
    }

    protected override void ShowProcess()
    {
        base.ShowProcess();
        // Reloaded on every show, replacing the memo text; because the memo is read-only, this is
        // the text that both the server request and the mails use.
        _memoMessage.Text = DesktopLicExecutor.Instance.LicenseMailMessageGet();
    }

    #endregion

    #region Dispose

    protected override void Dispose(Boolean disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    private void _InitializeComponent()
    {
        this._memoMessage = new AdvancedMemoEdit();
        ((System.ComponentModel.ISupportInitialize)(this._memoMessage.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // _memoMessage
        // 
        this._memoMessage.Dock = DockStyle.Fill;
        this._memoMessage.Location = new System.Drawing.Point(0, 0);
        this._memoMessage.Name = "_memoMessage";
        this._memoMessage.Properties.ReadOnly = true;
        this._memoMessage.Size = new System.Drawing.Size(331, 197);
        this._memoMessage.TabIndex = 0;
        // 
        // StepMailMessage
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._memoMessage);
        this.Name = "StepMailMessage";
        this.Size = new System.Drawing.Size(331, 197);
        ((System.ComponentModel.ISupportInitialize)(this._memoMessage.Properties)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion
}
