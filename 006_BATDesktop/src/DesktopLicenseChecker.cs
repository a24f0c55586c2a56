/*
 * Desktop license checker that supplies the license file path, registry path, application ID,
 * version and public key to LicenseCheckerBase, and decides when to show LicenseMessageBox.
 * GetInstance lazily creates the single instance, whose constructor starts a timer that sets
 * _isCtcShow at once and again every ten minutes. For an unlicensed copy, Reanalyse reruns the
 * base check and shows the box in two cases: after RequestReanalyse once five days have passed
 * since installation, or after a timer tick for a copy that is not in trial. It marshals to the UI
 * thread of the last active form when needed.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Org.BouncyCastle.Crypto.Parameters;
using LorsaZo;
using BATDesktopLicenser.License;
using BATDesktop.AppSettings;
using FormsFramework.Windows.Forms;

internal sealed class DesktopLicenseChecker : LicenseCheckerBase
{
    private static readonly TimeSpan _licTimeout = TimeSpan.FromMinutes(10.0);

    /// <summary>
    /// Held in a field so the timer stays referenced for the lifetime of the instance.
    /// </summary>
    private readonly System.Threading.Timer _timer;

    private static DesktopLicenseChecker _instance;
    /// <summary>
    /// Set by RequestReanalyse and cleared only when the box is shown, so a request made before day
    /// 5 stays pending until a Reanalyse on day 5 or later.
    /// </summary>
    private Boolean _isLicShow;
    /// <summary>
    /// Starts true and is set again by the timer every ten minutes, which limits the box for
    /// non-trial copies to about once per period.
    /// </summary>
    private Boolean _isCtcShow = true;

    private DesktopLicenseChecker()
        : base(BATDesktopRegSettings.Instance.LicenseType)
    {
        _timer = new System.Threading.Timer(delegate
            {
                this._isCtcShow = true;
            }, null, TimeSpan.FromTicks(0), _licTimeout);
    }

    /// <summary>
    /// Runs after the base handler; the message goes through Invoke only when the last active form
    /// needs marshalling, and then the current process is killed.
    /// </summary>
    protected override void OnMaxCopiesOverflow()
    {
        Form currentForm;

        base.OnMaxCopiesOverflow();

        currentForm = AdvancedForm.LastActiveForm;

        if (currentForm != null && currentForm.InvokeRequired) {
            currentForm.Invoke((MethodInvoker)delegate
            {
                AdvancedMessageBox.Show(currentForm, "Your license doesn't allow so many copies started.");
            });
        }

        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    public void RequestReanalyse(Boolean check = true)
    {
        this._isLicShow = true;

        this.Reanalyse();
    }

    public override void Reanalyse()
    {
        base.Reanalyse();

        if (this.IsLicensed)
        {
            return;
        }

        // Example: an unlicensed trial copy on day 3 shows nothing after RequestReanalyse, and on
        // day 5 the pending request shows the box. A non-trial unlicensed copy shows it on the
        // first Reanalyse after each timer tick.
        if ((this._isLicShow && this.DaysAfterInstallation >= 5) || (this._isCtcShow && !this.IsTrial))
        {
            Form currentForm;

            // Both flags are cleared before showing, so one box satisfies a pending request and
            // the current timer period together.
            this._isLicShow = false;
            this._isCtcShow = false;

            currentForm = AdvancedForm.LastActiveForm;

            // Invoke runs the dialog on the form's UI thread and blocks this thread until the
            // dialog closes.
            if (currentForm != null && currentForm.InvokeRequired)
            {
                currentForm.Invoke((MethodInvoker)delegate
                {
                    using (LicenseMessageBox frm = new LicenseMessageBox())
                    {
                        frm.ShowDialog(currentForm);
                    }
                });
            }
            else
            {
                using (LicenseMessageBox frm = new LicenseMessageBox())
                {
                    frm.ShowDialog(currentForm);
                }
            }
        }
    }

    #region Static Methods

    public static String GetCompanyName()
    {
        return LorsaZoDefs.ASSEMBLY_COMPANY;
    }

    public static DesktopLicenseChecker GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DesktopLicenseChecker();
        }

        return _instance;
    }

    public static String GetProductGroupName()
    {
        return LorsaZoDefs.PRODUCT_GROUP_NAME;
    }

    public static String GetProductShortName()
    {
        return LorsaZoDefs.ProductShortName;
    }

    public static String GetLicenseVersion()
    {
        return "2.26.1.0";
    }

    #endregion

    #region Properties

    protected override string LicenseFilePath
    {
        get { return Path.Combine(BATDesktopRegSettings.Instance.LicenseDirectory, "desktop.license"); }
    }

    protected override string LicenseRegPath
    {
        // Builds a backslash-separated key from the LorsaZoDefs constants that ends in the license
        // version, e.g. ...\2.26.1.0.
        get { return String.Format("{0}\\{1}\\{2}\\{3}", GetCompanyName(), GetProductGroupName(), GetProductShortName(), GetLicenseVersion()); }
    }

    protected override Byte ApplicationID
    {
        get { return 3; }
    }

    protected override Byte ApplicationVersion
    {
        get { return (byte)new Version(GetLicenseVersion()).Major; }
    }

    protected override RsaKeyParameters DecryptingKey
    {
        get { return PublicKeyProvider.CreatePublicKey(); }
    }

    #endregion
}
