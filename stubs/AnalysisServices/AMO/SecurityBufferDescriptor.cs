// Stand-in for the AMO core (Microsoft.AnalysisServices): SecurityBufferDescriptor, the SSPI SecBufferDesc.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>The SSPI SecBufferDesc: version, buffer count and a pointer to the SecBuffer array.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SecurityBufferDescriptor
    {
        public int Version;
        public int Count;
        public IntPtr UnmanagedPointer;

        /// <summary>Creates the descriptor for the count of buffers.</summary>
        public SecurityBufferDescriptor(int count)
        {
            Version = 0;
            Count = count;
            UnmanagedPointer = IntPtr.Zero;
        }
    }
}
