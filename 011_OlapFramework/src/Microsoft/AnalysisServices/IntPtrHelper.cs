/*
 * Offsets a pointer by a signed 32-bit amount, doing the addition in 64-bit arithmetic.
 */
using System;
using System.Runtime.CompilerServices;

namespace Microsoft.AnalysisServices
{
	internal class IntPtrHelper
	{
		private IntPtrHelper(){}

        internal static IntPtr Add(IntPtr a, Int32 b)
        {
            long ai = (long) a;
            Int32 bi = (Int32) b;
            return (IntPtr) (ai + bi);
        }		
	}
}
