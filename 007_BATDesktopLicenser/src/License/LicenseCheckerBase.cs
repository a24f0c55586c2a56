/*
 * Base for application-specific license checkers, which supply the RSA key, application ID and
 * version, license file path and registry path. Most public entry points first require the nearest
 * caller outside this class hierarchy to come from an assembly passing a strong-name check against
 * this one. The state properties re-run a full check on each read. That check covers registry
 * trial data, the key file decrypted by KeyProvider, local validation by LicenseChecker, server
 * registration checks and logging through DesktopLicExecutor, and a UDP watcher limiting running
 * copies.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using BATDesktopLicenser.Exceptions;
using BATDesktopLicenser.License.Helpers;
using BATDesktopLicenser.Proxy;
using BATDesktopLicenser.Utils;
using Org.BouncyCastle.Crypto.Parameters;
using FrameworkBase.Utils;

namespace BATDesktopLicenser.License
{
  public abstract class LicenseCheckerBase
  {
    private int mDaysAfterInstallation;

    private bool mIsLicensed;

    private bool mIsTrial;

    /// <summary>
    /// Overwritten in both constructors; the parameterless constructor passes ltAllUsers.
    /// </summary>
    private LicenseType mLicenseType = LicenseType.ltCurrentUser;

    protected LicenseType LicenseType
    {
      get
      {
        return mLicenseType;
      }
      set
      {
        mLicenseType = value;
      }
    }

    private UdpWatcher mUdpWatcher;

    private readonly KeyProvider mKeyProvider;

    protected abstract Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters DecryptingKey { get; }

    /// <summary>
    /// licenser id
    /// </summary>
    protected abstract byte ApplicationID { get; }

    /// <summary>
    /// licenser version
    /// </summary>
    protected abstract byte ApplicationVersion { get; }

    /// <summary>
    /// path to license file
    /// </summary>
    protected abstract string LicenseFilePath { get; }

    /// <summary>
    /// registry path of the license
    /// </summary>
    protected abstract string LicenseRegPath { get; }

    protected LicenseCheckerBase()
      : this(LicenseType.ltAllUsers)
    {
    }

    /// <summary>
    /// DecryptingKey is read inside the base constructor, so the derived override runs before the
    /// derived constructor body and cannot rely on state that body sets.
    /// </summary>
    protected LicenseCheckerBase(LicenseType aLicenseType)
    {
      LicenseType = aLicenseType;
      mKeyProvider = new KeyProvider(DecryptingKey);
    }

    /// <summary>
    /// Creates the watcher at most once per checker, on fixed UDP port 32000, and disposes it on
    /// application exit; later calls keep the first key number and copy limit.
    /// </summary>
    private void WatchUdp(int aKeyNumber, int aCopiesMax)
    {
      if (mUdpWatcher == null)
      {
        var vUdpPort = 32000;
        mUdpWatcher = new UdpWatcher(vUdpPort, aKeyNumber, aCopiesMax, OnMaxCopiesOverflow);
        EventHandler vUdpRelease = (sender, e) =>
        {
          if (mUdpWatcher == null) return;
          mUdpWatcher.Dispose();
          mUdpWatcher = null;
        };
        Application.ApplicationExit += vUdpRelease;
      }
    }

    /// <summary>
    /// Any exception ends in the catch and leaves the application unlicensed, keeping whatever
    /// trial and day values were already set. This includes a null key from a license file that
    /// fails to decrypt, which faults at KeyNumber at the latest.
    /// </summary>
    private void LicenseCheckOnlineProceedNew()
    {
      try
      {
        VerifyCallerStack();
        using (var vRegistry = new LicenseManager(LicenseRegPath, LicenseType))
        {
          if (!vRegistry.IsValid())
          {
            mIsTrial = mIsLicensed = false;
            mDaysAfterInstallation = int.MaxValue;
          }
          else
          {
            // Trial holds only if the grace period applies both before and after PersistRecord;
            // the day count stored is GetRemainingDays, while an invalid registry stores
            // int.MaxValue.
            mIsTrial = vRegistry.IsInGracePeriod();
            vRegistry.PersistRecord();
            mIsTrial &= vRegistry.IsInGracePeriod();
            mDaysAfterInstallation = vRegistry.GetRemainingDays();
            if (File.Exists(LicenseFilePath))
            {
              var vKey = mKeyProvider.KeyGet(vRegistry.ReadLicenseFile(LicenseFilePath));
              var vDesktopInstanceRegistry = new LicenseChecker(vKey, ApplicationID, ApplicationVersion, LicenseRegPath);
              mIsLicensed = vDesktopInstanceRegistry.IsValid();
              bool? vRegisterInServerResult = RegistrationCheckount(vKey.KeyNumber);
              // A server rejection has already deleted the license via LicenseRemove, so the
              // recursive pass finds no file and sets unlicensed. Otherwise, including when the
              // server call fails, the registration is logged unless the stored license info
              // already verifies.
              if (vRegisterInServerResult.HasValue && !vRegisterInServerResult.Value)
                LicenseCheckOnlineProceedNew();
              else
                if (!vDesktopInstanceRegistry.VerifyStoredLicense())
                  vDesktopInstanceRegistry.StoreLicenseInfo(RegistrationLog(vKey.DataStr, vRegistry.GetInstanceId(vKey.DataStr)));
              // Passes VolumnsCount - 1 as the copy limit, for example 3 gives 2; after a
              // recursive pass mIsLicensed holds that pass's result.
              if (mIsLicensed)
                WatchUdp(vKey.KeyNumber, vKey.VolumnsCount - 1);
            }
            else
              mIsLicensed = false;
          }
        }
      }
      catch
      {
        mIsLicensed = false;
      }
    }

    /// <summary>
    /// Any exception counts as a pass, so a failed server call does not revoke the license; only an
    /// explicit negative answer removes it and returns false.
    /// </summary>
    private bool RegistrationCheckount(int aLicenseNumber)
    {
      try
      {
        var vLicenser = DesktopLicExecutor.Instance;
        if (!vLicenser.RegistrationCheck(aLicenseNumber))
        {
          LicenseRemove();
          return false;
        }
        return true;
      }
      catch
      {
        return true;
      }
    }

    /// <summary>
    /// Unlike RegistrationCheckount, lets exceptions propagate so KeyCheckFull can record them in
    /// its result.
    /// </summary>
    private bool RegistrationCheckExe(int aLicenseNumber)
    {
      var vLicenser = DesktopLicExecutor.Instance;
      if (!vLicenser.RegistrationCheck(aLicenseNumber))
      {
        LicenseRemove();
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reports false on any failure instead of throwing; callers hand that result to
    /// StoreLicenseInfo.
    /// </summary>
    private static bool RegistrationLog(string aKeyData, DesktopInstanceUniqueID aInstanceUid)
    {
      try
      {
        var vLicenser = DesktopLicExecutor.Instance;
        vLicenser.RegistrationLog(aKeyData, aInstanceUid.GetComputerUniqueId(), aInstanceUid.GetUserUniqueId(), aInstanceUid.GetInstallationUniqueId());
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Walks frames from the innermost, skipping those declared in LicenseCheckerBase or a
    /// subclass, and strong-name checks only the first other frame's assembly against this one. A
    /// stack made only of checker frames also throws eltBadStackTrace.
    /// </summary>
    internal static void VerifyCallerStack()
    {
      var vStackTrace = new StackTrace();
      var vStack = vStackTrace.GetFrames();
      for (var vIndex = 0; vIndex < vStack.Length; ++vIndex)
      {
        var vCallingClass = vStack[vIndex].GetMethod().DeclaringType;
        if (vCallingClass == typeof (LicenseCheckerBase) || vCallingClass.IsSubclassOf(typeof (LicenseCheckerBase)))
          continue;
        if (!SystemUtils.StrongNameCheck(vCallingClass.Assembly, typeof (LicenseCheckerBase).Assembly))
          throw new ExceptionLicense(ExceptionLicenseType.eltBadStackTrace);
        return;
      }
      throw new ExceptionLicense(ExceptionLicenseType.eltBadStackTrace);
    }

    /// <summary>
    /// Signals overflow - ie. application has exceeded RunsAllowed in license.
    /// </summary>
    protected virtual void OnMaxCopiesOverflow()
    {
    }

    /// <summary>
    /// Checks given key with the server and registers this instance.
    /// </summary>
    /// <param name="aKey">The key to check.</param>
    /// <returns>Operation result.</returns>
    public KeyCheckResult KeyCheckFull(string aKey)
    {
      var vResult = new KeyCheckResult();
      // Empty input reports keyInvalid without contacting the server.
      if (string.IsNullOrEmpty(aKey))
      {
        vResult.SetIsValid(false);
        return vResult;
      }
      try
      {
        VerifyCallerStack();
        var vKey = mKeyProvider.KeyGet(aKey);
        var vDesktopInstanceRegistry = new LicenseChecker(vKey, ApplicationID, ApplicationVersion, LicenseRegPath);
        if (!vDesktopInstanceRegistry.IsValid())
        {
          vResult = new KeyCheckResult();
          vResult.SetIsValid(false);
          return vResult;
        }
        // A server rejection both removes the stored license, inside RegistrationCheckExe, and
        // yields keyIsBad. Any thrown error becomes the result's exception, for example a
        // WebException mapping to keyDataCorrupted.
        if (RegistrationCheckExe(vKey.KeyNumber))
        {
          if (vDesktopInstanceRegistry.VerifyStoredLicense()) return new KeyCheckResult();
          using (var vRegistry = LicenseManager.CreateLicense(LicenseRegPath, LicenseType))
          {
            var vLogged = RegistrationLog(vKey.DataStr, vRegistry.GetInstanceId(aKey));
            vDesktopInstanceRegistry.StoreLicenseInfo(vLogged);
            // If logging fails, that failure is still stored, and the result clears the server
            // flag, which reports keyDataCorrupted.
            if (vLogged) return new KeyCheckResult();
            vResult = new KeyCheckResult();
            vResult.SetIsServerAvailable(false);
            return vResult;
          }
        }
        vResult = new KeyCheckResult();
        vResult.SetIsKeyBad(true);
        return vResult;
      }
      catch (Exception vException)
      {
        vResult = new KeyCheckResult();
        vResult.SetException(vException);
        return vResult;
      }
    }

    /// <summary>
    /// Checks given key locally (no server contact)
    /// </summary>
    /// <param name="aKey">The key to check.</param>
    /// <returns>Operation result.</returns>
    public bool KeyCheck(string aKey)
    {
      // Local only: decryption, CRC and LicenseChecker validity; any exception yields false.
      if (string.IsNullOrEmpty(aKey)) return false;
      Key vKey;
      bool vReturn;
      try
      {
        VerifyCallerStack();
        vKey = mKeyProvider.KeyGet(aKey);
        vReturn = new LicenseChecker(vKey, ApplicationID, ApplicationVersion, LicenseRegPath).IsValid();
      }
      catch
      {
        vReturn = false;
      }
      return vReturn;
    }

    /// <summary>
    /// Saves given key as license.
    /// </summary>
    /// <param name="aKey">Key to save as license.</param>
    /// <returns>Operation result.</returns>
    public bool LicenseSave(string aKey)
    {
      // The key file is written only after KeyCheck passes. The method returns true even when
      // registration logging fails; that failure is only recorded through StoreLicenseInfo.
      try
      {
        VerifyCallerStack();
        using (var vRegistry = LicenseManager.CreateLicense(LicenseRegPath, LicenseType))
        {
          // check key locally
          if (KeyCheck(aKey))
          {
            // if ok, store
            vRegistry.WriteLicenseFile(LicenseFilePath, Convert.FromBase64String(aKey));
            // verify key by server and register this instance in license
            var vKey = mKeyProvider.KeyGet(aKey);
            var vDesktopInstanceRegistry = new LicenseChecker(vKey, ApplicationID, ApplicationVersion, LicenseRegPath);
            if (!vDesktopInstanceRegistry.VerifyStoredLicense())
              vDesktopInstanceRegistry.StoreLicenseInfo(RegistrationLog(vKey.DataStr, vRegistry.GetInstanceId(aKey)));

            return true;
          }
        }
      }
      catch
      {
        return false;
      }
      return false;
    }

    /// <summary>
    /// Removes (deletes) existing license, if present.
    /// </summary>
    public void LicenseRemove()
    {
      try
      {
        // Errors from deleting the file or from the license record are swallowed, so removal never
        // reports failure.
        File.Delete(LicenseFilePath);
        ((IDisposable)LicenseManager.CreateLicense(LicenseRegPath, LicenseType)).Dispose();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Re-reads the license state.
    /// </summary>
    public virtual void Reanalyse()
    {
      LicenseCheckOnlineProceedNew();
    }

    /// <summary>
    /// Number of days after license checker regiser the first usage of the application.
    /// </summary>
    public int DaysAfterInstallation
    {
      get
      {
        VerifyCallerStack();
        // Each read of this or the other state properties repeats the full check, including the
        // server registration check when a key file exists, so reading several properties repeats
        // it that many times.
        LicenseCheckOnlineProceedNew();
        return mDaysAfterInstallation;
      }
    }

    /// <summary>
    /// Gets a value indicating whether there is a valid license for current application instance.
    /// </summary>
    public bool IsLicensed
    {
      get
      {
        VerifyCallerStack();
        LicenseCheckOnlineProceedNew();
        return mIsLicensed;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the application runs as a trial.
    /// </summary>
    public bool IsTrial
    {
      get
      {
        VerifyCallerStack();
        LicenseCheckOnlineProceedNew();
        return mIsTrial;
      }
    }
  }
}
