// Stand-in for the AMO core (Microsoft.AnalysisServices): SecurityHandle, an SSPI credential or context handle.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>An SSPI handle (two pointers), as the security.dll calls take it.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SecurityHandle
    {
        public IntPtr HandleHi;
        public IntPtr HandleLo;

        /// <summary>Tells whether the handle has been set.</summary>
        public bool Initialized
        {
            get { return HandleHi != IntPtr.Zero || HandleLo != IntPtr.Zero; }
        }

        /// <summary>Clears the handle.</summary>
        public void Reset()
        {
            HandleHi = IntPtr.Zero;
            HandleLo = IntPtr.Zero;
        }
    }
}
