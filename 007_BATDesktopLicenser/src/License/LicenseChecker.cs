using System;

sealed partial class LicenseChecker
{
  private partial struct LicenseCode
  {
    private readonly bool _CodeValid;

    /// <summary>
    /// Reads a code written by CreateCode: the key number at offset 5, the registered flag in bit 0 of byte 4,
    /// the CRC16 of bytes 0-8 at offset 9.
    /// </summary>
    internal LicenseCode(Guid aCode)
    {
      byte[] b0 = aCode.ToByteArray();

      _CodeValid = IsEqual2(b0);
      _KeyAnomaly = (b0[4] & 1) != 0;
      _KeyNumber = BitConverter.ToInt32(b0, 5);
    }

    /// <summary>
    /// True when the code is intact and was stored after the key was registered with the server.
    /// </summary>
    internal bool IsValidCheck() { return _CodeValid && _KeyAnomaly; }

    internal int GetKeyNumber() { return _KeyNumber; }
  };
};
