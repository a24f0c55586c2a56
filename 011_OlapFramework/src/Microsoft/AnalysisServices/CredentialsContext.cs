/*
 * Acquires an SSPI credentials handle for a security package and releases it through Close or the
 * finalizer.
 */
using System;
using System.ComponentModel;
using System.Net.Security;
namespace Microsoft.AnalysisServices {
    internal class CredentialsContext {
        public SecurityHandle Handle;
        public long TimeStamp;
        public CredentialsContext(string package, CredentialUse intent) {
            // Reset first so that, if acquisition throws, the finalizer's Close finds no
            // initialized handle to free.
            Handle.Reset();
            int errorCode =  UnsafeNclNativeMethods.SafeNativeMethods.AcquireCredentialsHandleW(null/*principal*/, package, (int)intent, /*LUID*/IntPtr.Zero, /*AuthIdentity*/IntPtr.Zero, /*Reserved*/IntPtr.Zero, /*Reserved*/IntPtr.Zero, ref Handle, ref TimeStamp);
            if (errorCode != 0) {
                throw new Win32Exception(errorCode);
            }
        }
        public void Close() {
            if (Handle.Initialized) {
                int errorCode = Microsoft.AnalysisServices.UnsafeNclNativeMethods.SafeNativeMethods.FreeCredentialsHandle(ref Handle);
                if (errorCode != 0) {
                    throw new Win32Exception(errorCode);
                }
                // After a successful free, later Close calls do nothing; a failed free throws
                // before this line, leaving the handle still initialized.
                Handle.Reset();
            }
        }
        ~CredentialsContext() {
            try {
                // Errors are swallowed because an exception escaping a finalizer ends the process.
                Close();
            } catch (Win32Exception) {
            }
        }
    }
}
