// Stand-in for the AMO core (Microsoft.AnalysisServices): SSPIWrapper, the managed side of the SSPI message calls.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>Hands managed buffers to the SSPI message calls (pinned, as a SecBuffer array) and back.</summary>
    internal static class SSPIWrapper
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SecurityBufferStruct
        {
            public int count;
            public int type;
            public IntPtr token;
        }

        private delegate int Call(ref SecurityBufferDescriptor descriptor);

        internal static int EncryptMessage(ref SecurityHandle context, SecurityBufferClass[] buffers, int sequenceNumber)
        {
            SecurityHandle handle = context;
            return Run(buffers, delegate (ref SecurityBufferDescriptor d) { return UnsafeNclNativeMethods.SafeNativeMethods.EncryptMessage(ref handle, 0, ref d, sequenceNumber); });
        }

        internal static int DecryptMessage(ref SecurityHandle context, SecurityBufferClass[] buffers, int sequenceNumber)
        {
            SecurityHandle handle = context;
            int qop = 0;
            return Run(buffers, delegate (ref SecurityBufferDescriptor d) { return UnsafeNclNativeMethods.SafeNativeMethods.DecryptMessage(ref handle, ref d, sequenceNumber, ref qop); });
        }

        internal static int MakeSignature(ref SecurityHandle context, int qualityOfProtection, SecurityBufferClass[] buffers, int sequenceNumber)
        {
            SecurityHandle handle = context;
            return Run(buffers, delegate (ref SecurityBufferDescriptor d) { return UnsafeNclNativeMethods.SafeNativeMethods.MakeSignature(ref handle, qualityOfProtection, ref d, sequenceNumber); });
        }

        internal static int VerifySignature(ref SecurityHandle context, int qualityOfProtection, SecurityBufferClass[] buffers, int sequenceNumber)
        {
            SecurityHandle handle = context;
            return Run(buffers, delegate (ref SecurityBufferDescriptor d) { return UnsafeNclNativeMethods.SafeNativeMethods.VerifySignature(ref handle, ref d, sequenceNumber, qualityOfProtection); });
        }

        /// <summary>Pins the buffers, runs the call, and reads the sizes, types and offsets SSPI left.</summary>
        private static int Run(SecurityBufferClass[] buffers, Call call)
        {
            int size = Marshal.SizeOf(typeof(SecurityBufferStruct));
            GCHandle[] pins = new GCHandle[buffers.Length];
            IntPtr array = Marshal.AllocHGlobal(size * buffers.Length);
            try
            {
                for (int i = 0; i < buffers.Length; i++)
                {
                    pins[i] = GCHandle.Alloc(buffers[i].token, GCHandleType.Pinned);
                    SecurityBufferStruct item = new SecurityBufferStruct();
                    item.count = buffers[i].size;
                    item.type = (int)buffers[i].type;
                    item.token = Marshal.UnsafeAddrOfPinnedArrayElement(buffers[i].token, buffers[i].offset);
                    Marshal.StructureToPtr(item, IntPtrHelper.Add(array, i * size), false);
                }
                SecurityBufferDescriptor descriptor = new SecurityBufferDescriptor(buffers.Length);
                descriptor.UnmanagedPointer = array;
                int result = call(ref descriptor);
                for (int i = 0; i < buffers.Length; i++)
                {
                    SecurityBufferStruct item = (SecurityBufferStruct)Marshal.PtrToStructure(IntPtrHelper.Add(array, i * size), typeof(SecurityBufferStruct));
                    IntPtr start = pins[i].AddrOfPinnedObject();
                    buffers[i].size = item.count;
                    buffers[i].type = (SecurityBufferType)item.type;
                    buffers[i].offset = item.token == IntPtr.Zero ? 0 : (int)((long)item.token - (long)start);
                }
                return result;
            }
            finally
            {
                for (int i = 0; i < pins.Length; i++)
                {
                    if (pins[i].IsAllocated)
                    {
                        pins[i].Free();
                    }
                }
                Marshal.FreeHGlobal(array);
            }
        }
    }
}
