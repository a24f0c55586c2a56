/*
 * Builds a BouncyCastle RSA public key from two stored strings, both parsed in base 16. GetR
 * supplies the modulus and GetS the exponent.
 */
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;

#region PublicKeyProvider (class)

internal static class PublicKeyProvider
{
  #region Get

  private static BigInteger GetR()
  {
    return new BigInteger(_hexRKey, 16);
  }

  private static BigInteger GetS()
  {
    return new BigInteger(_decWKey, 16);
  }

  #endregion

  #region Values

  private static string _hexRKey = "b1d2fde279ce98d79b5e07813d73662050257444057aa2b7";
  private static string _decWKey = "177";

  #endregion

  internal static RsaKeyParameters CreatePublicKey()
  {
    // The false argument marks the parameters as a public key, not a private one.
    return new RsaKeyParameters(false, GetR(), GetS());
  }
}

#endregion
