/*
 * Declares the license scope values and the error kinds used to classify licensing failures.
 */
namespace BATDesktopLicenser {
    public enum LicenseType {
        ltAllUsers,
        ltCurrentUser,
    }

    public enum ExceptionLicenseType {
        eltTrialPeriodEnd,
        eltEncryptionError,
        eltDecryptionError,
        eltMissingRegInfo,
        eltMissingLicFile,
        eltBadRegGuid,
        eltBadLicInfo,
        eltWriteRegKeyError,
        eltUnknown,
        eltBadStackTrace,
        eltErrorServerComunication,
        eltBadTicket,
    }
}
