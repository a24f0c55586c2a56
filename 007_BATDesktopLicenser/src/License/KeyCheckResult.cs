/*
 * Records the outcome of a key check as validity, bad-key and server-availability flags plus an
 * optional exception, and reduces them to one KeyCheckCode for callers. A fresh instance means
 * success; checkers flip one flag or attach an exception. GetResultCode ranks the flags before the
 * exception. InfoGet turns the code into a message from the LicenseCheckerBase assembly resources,
 * and the implicit conversions give a bool verdict and that message as text.
 */
using System;
using System.Net;
using BATDesktopLicenser.Exceptions;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace BATDesktopLicenser.License
{
  public partial class KeyCheckResult
  {
    private bool mKeyIsBad;
    private bool mServerAvailable;
    private bool mOk;
    private Exception mResultException;

    public KeyCheckResult()
    {
      SetIsValid(true);
      SetIsKeyBad(false);
      SetIsServerAvailable(true);
    }

    internal bool IsValid()
    {
      return mOk;
    }

    internal void SetIsValid(bool aResult)
    {
      mOk = aResult;
    }

    internal bool IsKeyBad()
    {
      return mKeyIsBad;
    }

    internal void SetIsKeyBad(bool aResult)
    {
      mKeyIsBad = aResult;
    }

    internal bool IsServerAvailable()
    {
      return mServerAvailable;
    }

    internal void SetIsServerAvailable(bool aResult)
    {
      mServerAvailable = aResult;
    }

    internal bool HasException()
    {
      return (GetException()) != null;
    }

    internal Exception GetException()
    {
      return mResultException;
    }

    internal void SetException(Exception aResultException)
    {
      mResultException = aResultException;
    }

    /// <summary>
    /// Flags are checked in priority order, so an invalid key wins over a bad key even if both are
    /// set; a cleared server flag maps to keyDataCorrupted, the same code as a web error.
    /// </summary>
    internal KeyCheckCode GetResultCode()
    {
      if (!IsValid())                             return KeyCheckCode.keyInvalid;
      if (IsKeyBad())                             return KeyCheckCode.keyIsBad;
      if (!IsServerAvailable())                   return KeyCheckCode.keyDataCorrupted;
      if (!HasException())                        return KeyCheckCode.noProblem;
      // Only the exception returned by InnerAnyOfFind for the three listed types is classified; a
      // null result or any other type falls through to unknownException, as do ExceptionLicense
      // types other than the two handled.
      var vException = ExceptionUtils.InnerAnyOfFind(GetException(), typeof (WebException), typeof (ExceptionCryptUtils), typeof (ExceptionLicense));
      if (vException is WebException)             return KeyCheckCode.keyDataCorrupted;
      if (vException is ExceptionCryptUtils)      return KeyCheckCode.cryptoApiBufferFailure;
      var vExceptionLicense = vException as ExceptionLicense;
      if (vExceptionLicense != null)
        switch (vExceptionLicense.Type)
        {
          case ExceptionLicenseType.eltErrorServerComunication:
            return KeyCheckCode.keyDataCorrupted;
          case ExceptionLicenseType.eltBadTicket:
            return KeyCheckCode.corruptedTicket;
        }
      return KeyCheckCode.unknownException;
    }

    public KeyCheckResultInfo InfoGet()
    {
      var vResult = new KeyCheckResultInfo();
      {
        // The code is shown as its integer value; for keyDataCorrupted and unknownException with
        // an exception, this text is replaced by a new line plus the exception message. For
        // noProblem no case matches, so Message stays null.
        vResult.AdditionalMessage = string.Format("Error code [{0}]", (int)GetResultCode());
        switch (GetResultCode())
        {
          case KeyCheckCode.keyIsBad:
            vResult.Message = ResourceUtils.StringGet("KeyCheckResult_KeyIsBad", typeof(LicenseCheckerBase).Assembly);
            break;
          case KeyCheckCode.keyInvalid:
            vResult.Message = ResourceUtils.StringGet("KeyCheckResult_KeyNotValid", typeof(LicenseCheckerBase).Assembly);
            break;
          case KeyCheckCode.cryptoApiBufferFailure:
          case KeyCheckCode.corruptedTicket:
            vResult.Message = ResourceUtils.StringGet("KeyCheckResult_CommunicationError", typeof(LicenseCheckerBase).Assembly);
            break;
          case KeyCheckCode.keyDataCorrupted:
            vResult.Message = ResourceUtils.StringGet("KeyCheckResult_CommunicationError", typeof(LicenseCheckerBase).Assembly);
            if (GetException() != null)
              vResult.AdditionalMessage = System.Environment.NewLine + GetException().Message;
            break;
          case KeyCheckCode.unknownException:
            vResult.Message = ResourceUtils.StringGet("KeyCheckResult_UnknownError", typeof(LicenseCheckerBase).Assembly);
            if (GetException() != null)
              vResult.AdditionalMessage = System.Environment.NewLine + GetException().Message;
            break;
        }
      }
      return vResult;
    }

    public override string ToString()
    {
      return InfoGet().Message;
    }

    public static implicit operator bool(KeyCheckResult aResult)
    {
      // True only with all flags at their defaults and no exception, which matches GetResultCode
      // returning noProblem; a null result converts to false.
      return aResult != null && !aResult.HasException() && aResult.IsValid() && !aResult.IsKeyBad() && aResult.IsServerAvailable();
    }

    public static implicit operator string(KeyCheckResult aResult)
    {
      return aResult == null ? string.Empty : aResult.ToString();
    }
  }
}
