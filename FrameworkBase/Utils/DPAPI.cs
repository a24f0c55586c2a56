/*
 * Encrypts bytes through the Windows Data Protection API. The plain text and the entropy are
 * copied into unmanaged blobs, and CryptProtectData writes a new blob that is copied back into a
 * managed array. The finally block releases the unmanaged buffers. The chosen key type only
 * changes the flags passed in, and no user prompt is allowed.
 */
using System;
using System.Runtime.InteropServices;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Windows Data Protection API (crypt32 CryptProtectData) with the user's or the machine's key.
  /// </summary>
  public static class DPAPI
  {
    /// <summary>Key used to protect the data.</summary>
    public enum KeyType { UserKey = 1, MachineKey }

    private const int CRYPTPROTECT_UI_FORBIDDEN = 0x1;
    private const int CRYPTPROTECT_LOCAL_MACHINE = 0x4;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DATA_BLOB
    {
      public int cbData;
      public IntPtr pbData;
    }

    [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern bool CryptProtectData(ref DATA_BLOB pPlainText, string szDescription, ref DATA_BLOB pEntropy,
      IntPtr pReserved, IntPtr pPrompt, int dwFlags, ref DATA_BLOB pCipherText);

    [DllImport("kernel32.dll")]
    private static extern IntPtr LocalFree(IntPtr hMem);

    private static DATA_BLOB BlobCreate(byte[] aData)
    {
      DATA_BLOB lBlob = new DATA_BLOB();
      // A null array gives cbData 0, and no bytes are copied; this lets null entropy and null
      // plain text go through the same path.
      lBlob.cbData = aData == null ? 0 : aData.Length;
      lBlob.pbData = Marshal.AllocHGlobal(lBlob.cbData);
      if (lBlob.cbData > 0) Marshal.Copy(aData, 0, lBlob.pbData, lBlob.cbData);
      return lBlob;
    }

    /// <summary>
    /// Encrypts the plain text with the given key and optional entropy; returns the DPAPI blob.
    /// </summary>
    public static byte[] Encrypt(KeyType aKeyType, byte[] aPlainText, byte[] aEntropy, string aDescription)
    {
      DATA_BLOB lPlain = BlobCreate(aPlainText), lEntropy = BlobCreate(aEntropy), lCipher = new DATA_BLOB();
      try
      {
        // UserKey gives 0x1 and MachineKey gives 0x1 | 0x4 = 0x5. With the machine flag, the blob
        // is tied to the machine rather than to the current user.
        int lFlags = CRYPTPROTECT_UI_FORBIDDEN | (aKeyType == KeyType.MachineKey ? CRYPTPROTECT_LOCAL_MACHINE : 0);
        if (!CryptProtectData(ref lPlain, aDescription ?? string.Empty, ref lEntropy, IntPtr.Zero, IntPtr.Zero, lFlags, ref lCipher))
          throw new ExceptionCryptUtils("CryptProtectData failed with error " + Marshal.GetLastWin32Error(), null);
        byte[] lResult = new byte[lCipher.cbData];
        Marshal.Copy(lCipher.pbData, lResult, 0, lCipher.cbData);
        return lResult;
      }
      finally
      {
        Marshal.FreeHGlobal(lPlain.pbData);
        Marshal.FreeHGlobal(lEntropy.pbData);
        // The output buffer is allocated by the API, so it is freed with LocalFree. The zero check
        // covers a failed call that left the pointer unset.
        if (lCipher.pbData != IntPtr.Zero) LocalFree(lCipher.pbData);
      }
    }
  }
}
