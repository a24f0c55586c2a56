/*
 * Builds RSA public-key parameters from a modulus and a public exponent stored as hexadecimal
 * strings. Each property parses its string again on every access, and KeyGet combines them with
 * isPrivate set to false.
 */
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Parameters;

namespace BATDesktop.License
{
  internal static class PublicKey
  {
    private static string _sModules =
      "b1d2fde279ce98d79b5e07813d73662050257444057aa2b7";
    private static string _sPublicExponent = "177";
    private static BigInteger Modules
    {
      get
      {
        return new BigInteger(_sModules, 16);
      }
    }
    private static BigInteger PublicExponent
    {
      get
      {
        return new BigInteger(_sPublicExponent, 16);
      }
    }
    
    internal static RsaKeyParameters KeyGet()
    {
      return new RsaKeyParameters(false, Modules, PublicExponent);
    }
  }
}
