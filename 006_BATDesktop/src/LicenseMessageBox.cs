/*
 * Shows a modal license prompt with three radio-style choices: open the payment page for a normal
 * license, start a discount request wizard, or enter and activate a serial key. The radio handler
 * stores the current choice in _licenseType, and the OK button handler acts on it. In countdown
 * mode, OnShown starts a one-second timer that keeps the close button disabled, and OnClosing
 * cancels any close until the timer ends or a key is activated; both of those paths set
 * _readyToClose. Slow license calls run inside ThreadExecute from the base form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using FormsFramework.Windows.Forms;

using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Utils;

using LorsaZo.Business;
using LorsaZo.Utils;
using BATDesktop.Business;
using FormsFramework;
using LorsaZo.Windows.Forms;
using BATDesktop.Windows.Forms.License.Wizard.State;
using BATDesktopLicenser.License;
using BATDesktopLicenser.Proxy;

using PageType = FormsFramework.Windows.Forms.Wizards.PageType;

/// <summary>
/// Summary description for LicenseMessageBox.
/// </summary>
public sealed class LicenseMessageBox : AdvancedForm
{
    /// <summary>
    /// Countdown mode flag, set once from the constructor argument. When true, the dialog cannot
    /// close until the countdown ends or activation succeeds; when false, OnShown enables the close
    /// button at once.
    /// </summary>
    private readonly bool data = true;

    #region Private fields

    /// <summary>
    /// Set by the timer when the countdown ends and by a successful activation just before Close.
    /// In countdown mode, OnClosing lets the form close only once this is true.
    /// </summary>
    private bool _readyToClose;
    /// <summary>
    /// Seconds left in the countdown; OnShown sets it to 9 and each tick decrements it before
    /// testing it.
    /// </summary>
    private int _counter;
    private System.Windows.Forms.Timer _timer;
    
    /// <summary>
    /// Current choice from the radio group. It starts as ltNormal, matching the radio checked
    /// during initialization, and selects the branch taken by NextButtonClick.
    /// </summary>
    LicenseType _licenseType = LicenseType.ltNormal;

    private System.ComponentModel.IContainer components;
    private AdvancedPanel _pnlMain;
    private AdvancedPanel _pnlButtons;
    private AdvancedButton _btnClose;
    private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _tbSerialKey;
    private DevExpress.XtraEditors.CheckEdit _cbtnLtNormal;
    private DevExpress.XtraEditors.CheckEdit _cbtnLtDiscount;
    private DevExpress.XtraEditors.CheckEdit _cbtnLtSerialKey;
    private AdvancedButton _btnOk;
    private AdvancedLabel _lblDiscountInfo;

    #endregion
	
    #region Constructors

    /// <summary>
    /// Creates <see cref="LicenseMessageBox"/> instance.
    /// </summary>
    public LicenseMessageBox(bool showTimeOut)
	{
		// The controls must exist before their ResourceID and Text are assigned below, otherwise
		// these fields would still be null.
		InitializeControls();
        ResourceID = "LicenseMessageBox_Text";

        _btnClose.ResourceID = "LicenseMessageBox_btnClose";
        _btnOk.ResourceID = "LicenseMessageBox_btnOk";
        _lblDiscountInfo.ResourceID = "LicenseMessageBox_lblDiscountInfo";

        // Radio captions are looked up in the resource assembly, using the enum values as keys.
        _cbtnLtNormal.Text = ResourceUtils.StringGet(LicenseType.ltNormal, ResourceAssembly);
        _cbtnLtDiscount.Text = ResourceUtils.StringGet(LicenseType.ltDiscount, ResourceAssembly);
        _cbtnLtSerialKey.Text = ResourceUtils.StringGet(LicenseType.ltSerialKey, ResourceAssembly);

        data = showTimeOut;
    }

    /// <summary>
    /// Creates <see cref="LicenseMessageBox"/> instance.
    /// </summary>
    public LicenseMessageBox()
        : this(true)
    {
    }

    #endregion

    #region Event handlers

    private void CancelButtonClick(object sender, System.EventArgs e)
    {
        Close();
    }

    private void NextButtonClick(object sender, EventArgs e)
    {
        // Dispatches on the choice last recorded by LicenseTypeRadioSelectionChange; ltDiscount
        // has no case of its own and is handled by the default branch.
        switch (_licenseType)
            {
            case LicenseType.ltNormal:
                {
                    string commandLine = string.Empty;
                    // The payment URL for the current UI culture's LCID is fetched inside
                    // ThreadExecute. commandLine is read right after the call, so this relies on
                    // the work having finished when ThreadExecute returns.
                    ThreadExecute(new DoWorkEventHandlerEx(delegate(BackgroundWorkerEx worker, System.ComponentModel.DoWorkEventArgs args)
                        {
                            commandLine = DesktopLicExecutor.Instance.ProductPaymentUrlGet
                                (System.Threading.Thread.CurrentThread.CurrentUICulture.LCID);
                        }), null, false);
                    // Starting a process with a URL hands it to the shell to open; the dialog
                    // itself stays open.
                    System.Diagnostics.Process.Start(commandLine);

                    break;
                }
            case LicenseType.ltSerialKey:
            {
                // The mask enforces eight groups of four word characters joined by hyphens, and
                // stripping the hyphens yields the bare key, e.g. AB12-CD34-… is checked as
                // AB12CD34….
                string serialNumber = _tbSerialKey.Text.Replace("-", string.Empty);


                KeyCheckResultInfo licenseInfo;
                bool licenseCheckFailed;

                // For a valid key, the license directory is probed first and the key is saved
                // next; the registry settings are persisted only when the save succeeds.
                if (TestLicense(serialNumber, out licenseInfo, out licenseCheckFailed))
                {
                    // May replace the LicenseDirectory setting with a per-user fallback path
                    // before the key is saved.
                    TestSerialDir();
                    if (DesktopLicenseChecker.GetInstance().LicenseSave(serialNumber))
                    {
                        AdvancedMessageBox.Show(this,
                            LocalizedStrings.LicenseMessageBoxActivationSuccess(),
                            null,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk
                            );
                        BATDesktop.AppSettings.BATDesktopRegSettings.Instance.Save();
                        // Set before Close so that OnClosing does not cancel this close in
                        // countdown mode.
                        _readyToClose = true;
                        Close();
                    }
                    else
                    {
                        // Clearing the directory after a failed save makes the next TestSerialDir
                        // probe fail on the null path and pick the fallback folder again.
                        BATDesktop.AppSettings.BATDesktopRegSettings.Instance.LicenseDirectory = null;
                    }
                }
                else
                {
                    // licenseCheckFailed means the background check did not complete; licenseInfo
                    // is then null and no message is shown here. Otherwise the key was checked and
                    // rejected, and its result messages are displayed.
                    if (!licenseCheckFailed)
                    {
                        AdvancedMessageBox.Show(this,
                            licenseInfo.Message,
                            null,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            licenseInfo.AdditionalMessage
                            );

                    }
                }
                break;
            }
            default:
                {

                    // Discount requests go through a four-page modal wizard owned by this dialog:
                    // personal info, discount contacts, mail message, and a final discount link
                    // page. Its outcome is not read here, and the dialog stays open afterwards.
                    BATWizardForm wizardForm = new BATWizardForm(this,
                        StringGet("DiscountWizard_Caption"),
                        null,
                        typeof(WizardState));

                    wizardForm.PageAdd(new PersonalInfoStep(), PageType.ptStart);
                    wizardForm.PageAdd(new DiscountContactsStep(), PageType.ptNormal);
                    wizardForm.PageAdd(new MailMessageStep(), PageType.ptNormal);
                    wizardForm.PageAdd(new DiscountLinkStep(), PageType.ptFinish);
                    wizardForm.ShowDialog(this);

                    break;
                }
            }
    }

    /// <summary>
    /// Checks the key on a worker and reports three outcomes: true for a valid key; false with
    /// licenseInfo filled for a rejected key; and false with licenseCheckFailed set when
    /// ThreadExecute returns false.
    /// </summary>
    private bool TestLicense(string serialNumber, out KeyCheckResultInfo licenseInfo, out bool licenseCheckFailed)
    {
        licenseInfo = null;
        licenseCheckFailed = false;

        var keyCheckResult = default(KeyCheckResult);

        if (!ThreadExecute(new DoWorkEventHandlerEx(delegate(BackgroundWorkerEx worker, System.ComponentModel.DoWorkEventArgs args)
            {
                // A fixed three-second delay runs on the worker before every key check, so each
                // activation attempt takes at least that long.
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(3));
                keyCheckResult = DesktopLicenseChecker.GetInstance().KeyCheckFull(serialNumber);

            }), null, true, true))
        {
            licenseCheckFailed = true;
            return false;
        }


        licenseInfo = keyCheckResult.InfoGet();
        // KeyCheckResult converts explicitly to bool to give the validity verdict.
        return (bool)keyCheckResult;
    }

    /// <summary>
    /// Makes the license directory setting point at a folder that can actually be written to.
    /// </summary>
    private void TestSerialDir()
    {
        string serialDirectory = BATDesktop.AppSettings.BATDesktopRegSettings.Instance.LicenseDirectory;

        bool flag;

        try
        {
            // Probes write access by creating a file in the directory, named after a temp file's
            // name, with a 4-byte buffer and DeleteOnClose. Closing it at once removes it again.
            System.IO.File.Create(
               System.IO.Path.Combine(serialDirectory, System.IO.Path.GetFileName(FileTemp.Get())),
               4,
               System.IO.FileOptions.DeleteOnClose
               ).Close();
            flag = true;
        }
        catch { flag = false; }

        // Any failure, including a null or missing directory, switches the setting to
        // LocalApplicationData combined with the product group name, license version and product
        // short name.
        if (!flag)
        {
            BATDesktop.AppSettings.BATDesktopRegSettings.Instance.LicenseDirectory =
                PathEx.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    DesktopLicenseChecker.GetProductGroupName(),
                    DesktopLicenseChecker.GetLicenseVersion(),
                    DesktopLicenseChecker.GetProductShortName()
                    );
        }
    }

    /// <summary>
    /// Wired to CheckedChanged of all three radios. It reads the whole group rather than the
    /// sender, so it yields the same state whichever radio raised it, and the serial key box is
    /// enabled only for the serial key choice.
    /// </summary>
    private void LicenseTypeRadioSelectionChange(object sender, System.EventArgs e)
    {
        if (_cbtnLtNormal.Checked == true)
        {
            _licenseType = LicenseType.ltNormal;
            _tbSerialKey.Enabled = false;
        }
        else 
            if (_cbtnLtDiscount.Checked == true)
            {
                _licenseType = LicenseType.ltDiscount;
                _tbSerialKey.Enabled = false;
            }
            else
            {
                _licenseType = LicenseType.ltSerialKey;
                _tbSerialKey.Enabled = true;
            }
            
    }

    private void TimerProgress(object sender, System.EventArgs e)
    {
        // Pre-decrement: starting from 9, the first eight ticks show 8 down to 1 on the button. On
        // the ninth tick, about nine seconds in, the counter reaches 0 and the branch below runs.
        if(--_counter > 0)
        {
            _btnClose.Text = ResourceUtils.StringFormat(ResourceAssembly, "LicenseMessageBox_btnCloseTemplate", _counter);
        }
        else
        {
            // Stopping the timer, restoring the plain caption, enabling the button and setting
            // _readyToClose together end the countdown and allow the dialog to close.
            _timer.Stop();
            _btnClose.Text = ResourceUtils.StringGet("LicenseMessageBox_btnClose", ResourceAssembly);
            _btnClose.Enabled = true;
            _readyToClose = true;
        }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// <see cref="Form.OnClosing"/> method override.
    /// </summary>
    /// <param name="e"><see cref="CancelEventArgs"/> instance.</param>
    /// <remarks>
    /// Prevents closing form using system close button.
    /// </remarks>
    protected override void OnClosing(CancelEventArgs e)
    {
        // Cancel is assigned after the base call, so it replaces whatever Closing handlers set;
        // with countdown off it is always false.
        base.OnClosing(e);
        e.Cancel = this.data && !_readyToClose;
        // Resets the flag turned on in OnShown on every close attempt, whether or not the close is
        // cancelled above.
        ProxyHelper.EnsureProxySet = false;
    }

    /// <summary>
    /// <see cref="Form.OnShown"/> method override. 
    /// </summary>
    /// <param name="e">EventArgs instance.</param>
    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        // Turned on while the dialog is shown and reset in OnClosing.
        ProxyHelper.EnsureProxySet = true;

        if (this.data)
        {
            // Starting the countdown here rather than in the constructor makes the nine seconds
            // count from the moment the dialog appears.
            _counter = 9;
            _readyToClose = false;
            _timer = new System.Windows.Forms.Timer();
            _timer.Interval = 1000; //one second per timer tick
            _timer.Tick += new EventHandler(TimerProgress);
            _timer.Start();
        }
        else
        {
            // Without a countdown, the close button, which InitializeControls leaves disabled, is
            // enabled right away.
            _btnClose.Enabled = true;
        }
    }

    /// <summary>
    /// <see cref="Form.Dispose"/> method override. 
    /// </summary>
    /// <param name="disposing">True if call is doing by user, not Garbage Collector.</param>
    protected override void Dispose(bool disposing)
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

    #region Controls initialization

    /// <summary>
    /// Builds and lays out all controls. The panels and the text edit properties stay in BeginInit,
    /// and layout stays suspended, until every control is configured; both are ended at the bottom.
    /// </summary>
    private void InitializeControls()
    {
        _cbtnLtNormal = new DevExpress.XtraEditors.CheckEdit();
        _cbtnLtDiscount = new DevExpress.XtraEditors.CheckEdit();
        _cbtnLtSerialKey = new DevExpress.XtraEditors.CheckEdit();
        _lblDiscountInfo = new AdvancedLabel();
        _pnlMain = new AdvancedPanel();
        _pnlButtons = new AdvancedPanel();
        _btnClose = new AdvancedButton();
        _tbSerialKey = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
        _btnOk = new AdvancedButton();
        ((ISupportInitialize)_pnlMain).BeginInit();
        _pnlMain.SuspendLayout();
        ((ISupportInitialize)_pnlButtons).BeginInit();
        _pnlButtons.SuspendLayout();
        ((ISupportInitialize)_tbSerialKey.Properties).BeginInit();
        SuspendLayout();
        // 
        // _pnlMain
        // 
        _pnlMain.Controls.Add(_tbSerialKey);
        _pnlMain.Controls.Add(_cbtnLtNormal);
        _pnlMain.Controls.Add(_cbtnLtDiscount);
        _pnlMain.Controls.Add(_lblDiscountInfo);
        _pnlMain.Controls.Add(_cbtnLtSerialKey);
        // The main panel fills the space above the button strip, which is docked to the bottom.
        _pnlMain.Dock = DockStyle.Fill;
        _pnlMain.Location = new System.Drawing.Point(0, 0);
        _pnlMain.Name = "_pnlMain";
        _pnlMain.Size = new System.Drawing.Size(413, 174);
        _pnlMain.TabIndex = 0;
        // 
        // _pnlButtons
        // 
        _pnlButtons.Controls.Add(_btnOk);
        _pnlButtons.Controls.Add(_btnClose);
        _pnlButtons.Dock = DockStyle.Bottom;
        _pnlButtons.Location = new System.Drawing.Point(0, 174);
        _pnlButtons.Name = "_pnlButtons";
        _pnlButtons.Size = new System.Drawing.Size(413, 31);
        _pnlButtons.TabIndex = 1;
        // 
        // _btnClose
        // 
        _btnClose.IsResourceIDCustom = false;
        _btnClose.Location = new System.Drawing.Point(305, 3);
        _btnClose.Name = "_btnClose";
        _btnClose.Size = new System.Drawing.Size(75, 23);
        _btnClose.TabIndex = 0;
        _btnClose.Click += new EventHandler(CancelButtonClick);
        // Starts disabled; it is enabled only when the countdown ends, or in OnShown when there is
        // no countdown.
        _btnClose.Enabled = false;
        // 
        // _cbtnLtNormal
        // 
        _cbtnLtNormal.Location = new System.Drawing.Point(13, 15);
        _cbtnLtNormal.Name = "_cbtnLtNormal";
        _cbtnLtNormal.Size = new System.Drawing.Size(200, 25);
        _cbtnLtNormal.TabIndex = 0;
        // The radio check style, plus the shared RadioGroupIndex 0, makes the three check edits
        // act as a single radio group.
        _cbtnLtNormal.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
        _cbtnLtNormal.Properties.RadioGroupIndex = 0;
        _cbtnLtNormal.CheckedChanged += new EventHandler(LicenseTypeRadioSelectionChange);
        // Checked is set after the handler is attached, so the initial selection goes through
        // LicenseTypeRadioSelectionChange like a user click.
        _cbtnLtNormal.Checked = true;
        // 
        // _cbtnLtDiscount
        // 
        _cbtnLtDiscount.Location = new System.Drawing.Point(13, 50);
        _cbtnLtDiscount.Name = "_cbtnLtDiscount";
        _cbtnLtDiscount.Size = new System.Drawing.Size(200, 25);
        _cbtnLtDiscount.TabIndex = 0;
        _cbtnLtDiscount.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
        _cbtnLtDiscount.Properties.RadioGroupIndex = 0;
        _cbtnLtDiscount.CheckedChanged += new EventHandler(LicenseTypeRadioSelectionChange);
        // 
        // _cbtnLtSerialKey
        // 
        _cbtnLtSerialKey.Location = new System.Drawing.Point(13, 105);
        _cbtnLtSerialKey.Name = "_cbtnLtSerialKey";
        _cbtnLtSerialKey.Size = new System.Drawing.Size(200, 25);
        _cbtnLtSerialKey.TabIndex = 0;
        _cbtnLtSerialKey.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
        _cbtnLtSerialKey.Properties.RadioGroupIndex = 0;
        _cbtnLtSerialKey.CheckedChanged += new EventHandler(LicenseTypeRadioSelectionChange);
        // 
        // _lblDiscountInfo
        // 
        _lblDiscountInfo.Location = new System.Drawing.Point(28, 67);
        _lblDiscountInfo.Name = "_cbtnLtSerialKey";
        _lblDiscountInfo.Size = new System.Drawing.Size(360, 26);
        // 
        // _tbSerialKey
        // 
        _tbSerialKey.Location = new System.Drawing.Point(30, 125);
        _tbSerialKey.Name = "_tbSerialKey";
        _tbSerialKey.Size = new System.Drawing.Size(290, 20);
        _tbSerialKey.TabIndex = 1;
        // Regex mask for eight four-character word groups separated by hyphens; ShowPlaceHolders
        // false hides the placeholder characters while typing.
        _tbSerialKey.Properties.Mask.EditMask = @"\w{4}-\w{4}-\w{4}-\w{4}-\w{4}-\w{4}-\w{4}-\w{4}";
        _tbSerialKey.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
        _tbSerialKey.Properties.Mask.ShowPlaceHolders = false;
        // 
        // _btnOk
        // 
        _btnOk.IsResourceIDCustom = false;
        _btnOk.Location = new System.Drawing.Point(225, 3);
        _btnOk.Name = "_btnNext";
        _btnOk.ResourceID = null;
        _btnOk.Size = new System.Drawing.Size(75, 23);
        _btnOk.TabIndex = 1;
        _btnOk.Click += new EventHandler(NextButtonClick);
        // 
        // LicenseMessageBox
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        // Enter triggers the OK handler and Escape maps to the close button.
        AcceptButton = _btnOk;
        CancelButton = _btnClose;
        Size = new System.Drawing.Size(400, 220);
        Controls.Add(_pnlMain);
        Controls.Add(_pnlButtons);
        FormBorderStyle = FormBorderStyle.Fixed3D;
        MaximizeBox = false;
        Name = "ActivationMessageBox";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        // With the control box hidden, the title bar has no close button; other close requests
        // still pass through OnClosing.
        ControlBox = false;
        Text = "ActivationMessageBox";
        ((ISupportInitialize)_pnlMain).EndInit();
        _pnlMain.ResumeLayout(false);
        ((ISupportInitialize)_pnlButtons).EndInit();
        _pnlButtons.ResumeLayout(false);
        ((ISupportInitialize)_tbSerialKey.Properties).EndInit();
        ResumeLayout(false);
    }

    #endregion
    
    #region Nested types definition

    /// <summary>
    /// Choices offered by the radio group; NextButtonClick handles ltDiscount in its default
    /// branch.
    /// </summary>
    private enum LicenseType
    {
        ltNormal,
        ltDiscount,
        ltSerialKey
    }

    #endregion
}
