using System;
using System.IO;
using BATDesktopLicenser;
using BATDesktopLicenser.Exceptions;
using BATDesktop.AppSettings;

/// <summary>
/// Licence checks of the jobs that need a licence in force, on the state of <see cref="DesktopLicenseChecker"/>.
/// </summary>
internal static class Verifier
{
    /// <summary>
    /// Throws when a licence file is present but holds no valid licence for this copy.
    /// </summary>
    public static void VerifyLicenseValid()
    {
        if (File.Exists(Path.Combine(BATDesktopRegSettings.Instance.LicenseDirectory, "desktop.license")) && !DesktopLicenseChecker.GetInstance().IsLicensed)
            throw new ExceptionLicense(ExceptionLicenseType.eltBadLicInfo);
    }

    /// <summary>
    /// Throws when the copy is neither licensed nor in its trial period, also when no trial record can be kept.
    /// </summary>
    public static void VerifyCubeCreationAllowed()
    {
        DesktopLicenseChecker checker = DesktopLicenseChecker.GetInstance();
        if (!checker.IsLicensed && !checker.IsTrial)
            throw new ExceptionLicense(ExceptionLicenseType.eltTrialPeriodEnd);
    }
}
