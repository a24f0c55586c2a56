using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Symmetric (Rijndael) encryption of byte arrays with a key derived from a pass phrase.
  /// </summary>
  public static class CryptUtils
  {
    private const string DEFAULT_KEY = "FrameworkBase.Utils.CryptUtils";
    private static readonly byte[] _Salt = Encoding.UTF8.GetBytes("FrameworkBaseSalt");

    private static ICryptoTransform TransformCreate(string aKey, bool aEncrypt)
    {
      using (Rfc2898DeriveBytes lDerive = new Rfc2898DeriveBytes(aKey ?? DEFAULT_KEY, _Salt, 1000))
      using (RijndaelManaged lRijndael = new RijndaelManaged())
      {
        byte[] lKey = lDerive.GetBytes(32), lIV = lDerive.GetBytes(16);
        return aEncrypt ? lRijndael.CreateEncryptor(lKey, lIV) : lRijndael.CreateDecryptor(lKey, lIV);
      }
    }

    private static byte[] Transform(byte[] aData, string aKey, bool aEncrypt)
    {
      try
      {
        using (ICryptoTransform lTransform = TransformCreate(aKey, aEncrypt))
          return lTransform.TransformFinalBlock(aData, 0, aData.Length);
      }
      catch (CryptographicException e)
      {
        throw new ExceptionCryptUtils(aEncrypt ? "Data encryption failed" : "Data decryption failed", e);
      }
    }

    /// <summary>Encrypts data with the default key.</summary>
    public static byte[] EncryptData(byte[] aData) { return Transform(aData, DEFAULT_KEY, true); }

    /// <summary>Encrypts data with the given key.</summary>
    public static byte[] EncryptData(byte[] aData, string aKey) { return Transform(aData, aKey, true); }

    /// <summary>Decrypts data encrypted with the default key.</summary>
    public static byte[] DecryptData(byte[] aData) { return Transform(aData, DEFAULT_KEY, false); }

    /// <summary>Decrypts data encrypted with the given key.</summary>
    public static byte[] DecryptData(byte[] aData, string aKey) { return Transform(aData, aKey, false); }

    /// <summary>Decrypts (default key) and deserializes an object written by XmlSerializer.</summary>
    public static object DecryptObject(byte[] aData, Type aType)
    {
      using (MemoryStream lStream = new MemoryStream(DecryptData(aData)))
        return new XmlSerializer(aType).Deserialize(lStream);
    }
  }
}
