/*
 * Encrypts and decrypts license keys with RSA under PKCS#1 padding, pairing each operation with a
 * Key parse or serialize step. With a private key it can issue and re-version keys by encrypting
 * Key.ToBytes output. With a public key, or the public half derived from a private CRT key, it
 * decrypts key data and validates its CRC through Key.ParseAndValidate.
 */
using System.Text.RegularExpressions;
using BATDesktopLicenser.Exceptions;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace BATDesktopLicenser.License
{
  public class KeyProvider
  {
    private readonly RsaKeyParameters mEncryptionKey;
    /// <summary>
    /// The inner encoding only supplies its raw RsaEngine, so one PKCS#1 layer applies; this single
    /// engine is re-initialized by every operation on the instance.
    /// </summary>
    private readonly IAsymmetricBlockCipher mRsaEngine = new Pkcs1Encoding(new Pkcs1Encoding(new RsaEngine()).GetUnderlyingCipher());

    public KeyProvider()
    {
    }

    public KeyProvider(RsaKeyParameters aEncryptionKey)
    {
      mEncryptionKey = aEncryptionKey;
    }

    private static readonly Regex ComaptibilityRegex = new Regex(@"^[\w\d]+$");

    /// <summary>
    /// Passing false to Init selects decryption; a padding error or a CRC mismatch throws out of
    /// this method.
    /// </summary>
    private void KeyDataSet(Key aKey)
    {
      var vKeyToUse = PrivateKeyAllowed()
        ? mEncryptionKey
        : new RsaKeyParameters(false, mEncryptionKey.Modulus, ((RsaPrivateCrtKeyParameters)mEncryptionKey).PublicExponent);
      mRsaEngine.Init(false, vKeyToUse);
      aKey.ParseAndValidate(mRsaEngine.ProcessBlock(aKey.Data, 0, aKey.Data.Length));
    }

    private void KeyDataGet(Key aKey)
    {
      if (!PublicKeyAllowed())
        throw new ExceptionKeyProvider("Initialized keyprovider cannot be used for encryption");
      var vEncryptEngine = mRsaEngine;
      var vEncring = true;
      vEncryptEngine.Init(vEncring, mEncryptionKey);
      byte[] vKeyDataToCheck;
      byte[] vEncryptedData;
      // Each pass re-serializes with the next byte-7 counter value, giving a new ciphertext, until
      // its Base64 form has only word characters, so no '+', '/' or '='.
      do
      {
        vKeyDataToCheck = aKey.ToBytes();
        vEncryptedData = mRsaEngine.ProcessBlock(vKeyDataToCheck, 0, vKeyDataToCheck.Length);
      } while (!ComaptibilityRegex.Match(System.Convert.ToBase64String(vEncryptedData)).Success);
      aKey.SetData(vEncryptedData);
    }

    private bool PrivateKeyAllowed()
    {
      return !mEncryptionKey.IsPrivate;
    }

    private bool PublicKeyAllowed()
    {
      return mEncryptionKey.IsPrivate;
    }

// jednoduchá verze: načtení klíče ze stringu a rozšifrování jeho obsahu

    public Key KeyGet(string aKey)
    {
      Key vResult;
      // A malformed Base64 string throws here, outside the try, while decryption and CRC failures
      // return null.
      var vKey = new Key(aKey);
      try
      {
        KeyDataSet(vKey);
        vResult = vKey;
      }
      catch
      {
        vResult = null;
      }

      return vResult;
    }

// jednoduchá verze: načtení klíče z bytů a rozšifrování jeho obsahu

    public Key KeyGet(byte[] aKey)
    {
      Key vResult;
      var vKey = new Key(aKey);
      try
      {
        KeyDataSet(vKey);
        vResult = vKey;
      }
      catch
      {
        vResult = null;
      }

      return vResult;
    }

    public Key KeyGet(int aKeyNumber, byte aApplicationID, byte aApplicationVersion, byte aVolumnsCount)
    {
      var vResult = new Key(aKeyNumber, aApplicationID, aApplicationVersion, aVolumnsCount);
      KeyDataGet(vResult);
      return vResult;
    }

    public Key KeyUpdate(string aKey, byte aApplicationVersion)
    {
      var vKey = new Key(aKey);
      try
      {
        KeyDataSet(vKey);
      }
      catch
      {
        return null;
      }
      // Decrypt failures give null, but errors from re-encryption propagate; a changed version
      // resets the counter before re-encryption.
      vKey.UpdateVersion(aApplicationVersion);
      KeyDataGet(vKey);
      return vKey;
    }

    public Key KeyUpdate(byte[] aKey, byte aApplicationVersion)
    {
      var vKey = new Key(aKey);
      try
      {
        KeyDataSet(vKey);
      }
      catch
      {
        return null;
      }
      vKey.UpdateVersion(aApplicationVersion);
      KeyDataGet(vKey);
      return vKey;
    }

    public Key KeyUpdate(Key aKey, byte aApplicationVersion)
    {
      aKey.UpdateVersion(aApplicationVersion);
      KeyDataGet(aKey);
      return aKey;
    }
  }
}
