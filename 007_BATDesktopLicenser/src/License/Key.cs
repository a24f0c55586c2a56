/*
 * Holds a license key both as its encrypted byte blob and as its decoded fields, and converts
 * between a ten-byte plaintext layout and those fields, with a CRC16 guarding the fields. A Key
 * built from a string or bytes has only Data until ParseAndValidate fills the fields from
 * decrypted bytes. A Key built from fields has no Data until ToBytes output is encrypted and
 * passed to SetData.
 */
using System.Collections.Generic;
using BATDesktopLicenser.Exceptions;
using FrameworkBase.Utils;

namespace BATDesktopLicenser.License
{
  public class Key
  {
    private byte mApplicationID;
    private byte mApplicationVersion;
    private byte[] mData;
    private int mKeyNumber;
    /// <summary>
    /// Counter written into byte 7 of ToBytes output; it lies outside the CRC, so bumping it
    /// changes the plaintext without invalidating it.
    /// </summary>
    private byte mPubliclyAccessibleInfo;
    private byte mVolumnsCount;

    internal Key(string aKey)
    {
      mData = System.Convert.FromBase64String(aKey);
    }

    internal Key(byte[] aKey)
    {
      mData = aKey;
    }

    internal Key(int aKeyNumber, byte aApplicationID, byte aApplicationVersion, byte aVolumnsCount)
    {
      mKeyNumber = aKeyNumber;
      mApplicationID = aApplicationID;
      mApplicationVersion = aApplicationVersion;
      mVolumnsCount = aVolumnsCount;
    }

    /// <summary>
    /// Expects bytes 0-3 to hold the key number, 4 the application ID, 5 the version, 6 the volume
    /// count and 8-9 the CRC of bytes 0-6; byte 7 is ignored. Fields are assigned only after the
    /// CRC matches, so a failed check leaves the object unchanged.
    /// </summary>
    internal void ParseAndValidate(byte[] aKeyData)
    {
      var vKeyNumber = System.BitConverter.ToInt32(aKeyData, 0);
      var vApplicationID = aKeyData[4];
      var vApplicationVersion = aKeyData[5];
      var vVolumnsCount = aKeyData[6];
      var vCRC = System.BitConverter.ToUInt16(aKeyData, 8);
      var vToCheckCRC = new List<byte>();
      vToCheckCRC.AddRange(System.BitConverter.GetBytes(vKeyNumber));
      vToCheckCRC.Add(vApplicationID);
      vToCheckCRC.Add(vApplicationVersion);
      vToCheckCRC.Add(vVolumnsCount);
      if (vCRC != Crc16.ComputeChecksum(vToCheckCRC.ToArray()))
        throw new ExceptionKeyProvider("Key is not valid");
      mKeyNumber = vKeyNumber;
      mApplicationID = vApplicationID;
      mApplicationVersion = vApplicationVersion;
      mVolumnsCount = vVolumnsCount;
    }

    internal byte[] ToBytes()
    {
      var vKeyData = new List<byte>();
      vKeyData.AddRange(System.BitConverter.GetBytes(mKeyNumber));
      vKeyData.Add(mApplicationID);
      vKeyData.Add(mApplicationVersion);
      vKeyData.Add(mVolumnsCount);
      var vCRC = System.BitConverter.GetBytes(Crc16.ComputeChecksum(vKeyData.ToArray()));
      // Each call pre-increments the counter, so consecutive calls yield different byte 7 values
      // (0 becomes 1 after parsing), wrapping after 255.
      vKeyData.Add(++mPubliclyAccessibleInfo);
      vKeyData.AddRange(vCRC);
      return vKeyData.ToArray();
    }

    internal void UpdateVersion(byte aApplicationVersion)
    {
      if (aApplicationVersion == mApplicationVersion) return;
      mApplicationVersion = aApplicationVersion;
      mPubliclyAccessibleInfo = 0;
    }

    public byte ApplicationID
    {
      get { return mApplicationID; }
    }

    public byte ApplicationVersion
    {
      get { return mApplicationVersion; }
    }

    public byte[] Data
    {
      get { return mData; }
    }

    internal void SetData(byte[] aData)
    {
      mData = aData;
    }

    /// <summary>
    /// Throws while Data is still null, as for a Key built from fields before SetData.
    /// </summary>
    public string DataStr
    {
      get { return System.Convert.ToBase64String(mData); }
    }

    public int KeyNumber
    {
      get { return mKeyNumber; }
    }

    public byte VolumnsCount
    {
      get { return mVolumnsCount; }
    }
  }
}
