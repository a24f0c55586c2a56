/*
 * Declares P/Invoke entry points for Win32 thread, impersonation and SSPI (Security Support
 * Provider Interface) calls, grouping the SSPI ones in a nested class. SSPI expects a fixed order:
 * acquire a credentials handle, then call InitializeSecurityContextW once with no context and
 * again for each token from the peer until the handshake ends. After that, the established context
 * protects messages with EncryptMessage/DecryptMessage or MakeSignature/VerifySignature. The
 * context is then released with DeleteSecurityContext and the credentials with
 * FreeCredentialsHandle. Neither class can be instantiated, since both have only a private
 * constructor.
 */
using Microsoft.AnalysisServices;
using System;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Hides the type from COM even if the assembly itself is COM-visible.
    /// </summary>
    [ComVisible(false)]
	internal class UnsafeNclNativeMethods
	{
		/// <summary>
		/// Returns a pseudo-handle that always means the calling thread, so it needs no closing; it
		/// suits ImpersonateAnonymousToken below.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern IntPtr GetCurrentThread();

		[DllImport("kernel32.dll")]
		public static extern uint GetLastError();

        /// <summary>
        /// Makes the given thread impersonate the anonymous logon; RevertToSelf ends that
        /// impersonation. SetLastError lets Marshal.GetLastWin32Error read the failure code when
        /// false is returned.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool ImpersonateAnonymousToken([In] IntPtr handle);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool RevertToSelf();

        private UnsafeNclNativeMethods()
        {
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        internal sealed class SafeNativeMethods
        {
            /// <summary>
            /// Builds a service principal name such as "HTTP/host:80" from its parts. spnLength
            /// carries the builder's capacity in characters on input and the length needed or
            /// written on output; a nonzero return means failure, including a too-small buffer.
            /// </summary>
            [DllImport("ntdsapi.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int DsMakeSpnW
            (
            [In]string serviceClass,
            [In]string serviceName,
            [In]string instanceName, // DNS name and an optional port
            [In]UInt16 instancePort,
            [In]string referrer,
            [In, Out]ref UInt32 spnLength,
            [Out]System.Text.StringBuilder spn
            );
            
            /// <summary>
            /// On success the handle is filled in and must later be released with
            /// FreeCredentialsHandle; credentialUse selects inbound or outbound use.
            /// </summary>
            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int AcquireCredentialsHandleW(
            [In] string principalName,
            [In] string packageName,
            [In] int credentialUse,
            [In] IntPtr logonID,
            [In] IntPtr authData,
            [In] IntPtr keyCallback,
            [In] IntPtr callerData,
            [In, Out]ref SecurityHandle credentialHandle,
            [In, Out]ref long expiry
            );
            

            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int FreeCredentialsHandle([In]ref SecurityHandle handlePtr);

            /// <summary>
            /// Continuation form, which passes the context from the previous call and the peer's
            /// token in inputBuffer. Return codes tell whether another round is needed.
            /// </summary>
            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int InitializeSecurityContextW(
            [In, Out]ref SecurityHandle credentialHandle,
            [In, Out]ref SecurityHandle context,
            [In]string serviceTarget,
            [In] int contextReq,
            [In] int reserved1,
            [In] int endianness,
            [In, Out]ref SecurityBufferDescriptor inputBuffer,
            [In] int reserved2,
            [In, Out]ref SecurityHandle newContext,
            [In, Out] ref SecurityBufferDescriptor outputBuffer,
            [In, Out]ref int contextAttributes,
            [In, Out]ref long expiry
            );

            /// <summary>
            /// First-call form: a ref struct cannot be null, so IntPtr parameters let IntPtr.Zero
            /// stand for the absent context and input buffer.
            /// </summary>
            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int InitializeSecurityContextW(
            [In, Out]ref SecurityHandle credentialHandle,
            [In]IntPtr zero,
            [In]string serviceTarget,
            [In] int contextReq,
            [In] int reserved1,
            [In] int endianness,
            [In] IntPtr zero2,
            [In] int reserved2,
            [In, Out]ref SecurityHandle newContext,
            [In, Out]ref SecurityBufferDescriptor outputBuffer,
            [In, Out]ref int contextAttributes,
            [In, Out]ref long expiry
            );
            
            /// <summary>
            /// SSPI allocates the returned package array; it must be released with
            /// FreeContextBuffer.
            /// </summary>
            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int EnumerateSecurityPackagesW(out int pkgnum, out IntPtr handle);
            
            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int FreeContextBuffer([In]IntPtr handle);

            /// <summary>
            /// The layout of what is written to buffer depends on attribute, so the caller must
            /// supply memory large enough for that attribute's structure.
            /// </summary>
            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int QueryContextAttributes(
            [In]ref SecurityHandle contextHandle,
            [In] int attribute, 
            [In]IntPtr buffer);

            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int DeleteSecurityContext([In]ref SecurityHandle handlePtr);
            
            /// <summary>
            /// Encrypts the described buffers in place; the peer must decrypt them in the same
            /// sequence.
            /// </summary>
            [DllImport("secur32.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int EncryptMessage(
            [In]ref SecurityHandle contextHandle,
            [In] int qualityOfProtection,
            [In, Out]ref SecurityBufferDescriptor inputOutput,
            [In]  int sequenceNumber);

            [DllImport("secur32.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int DecryptMessage(
            [In]ref SecurityHandle contextHandle,
            [In, Out]ref SecurityBufferDescriptor inputOutput,
            [In] int sequenceNumber,
            [In, Out]ref int qualityOfProtection);

            /// <summary>
            /// Signs without encrypting: the peer checks integrity with VerifySignature using the
            /// same context and sequence number.
            /// </summary>
            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int MakeSignature(
            [In]ref SecurityHandle contextHandle,
            [In] int qualityOfProtection,
            [In, Out]ref SecurityBufferDescriptor inputOutput,
            [In] int sequenceNumber);

            [DllImport("security.dll", CharSet = CharSet.Unicode, ExactSpelling = false, SetLastError = true)]
            internal static extern int VerifySignature(
            [In]ref SecurityHandle contextHandle,
            [In, Out]ref SecurityBufferDescriptor inputOutput,
            [In] int sequenceNumber,
            [In] int qualityOfProtection);

            /// <summary>
            /// Blocks instantiation, so every member is reached statically.
            /// </summary>
            private SafeNativeMethods()
            {
            }

        } // class SafeNativeMethods
    }
}
