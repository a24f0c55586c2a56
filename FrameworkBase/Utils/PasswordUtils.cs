using System;
using System.Text;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Reversible encoding of passwords kept in the database or in settings.
  /// </summary>
  public static class PasswordUtils
  {
    /// <summary>Encrypts the password and returns it as base64.</summary>
    public static string Encode(string aPassword)
    {
      return Convert.ToBase64String(CryptUtils.EncryptData(Encoding.UTF8.GetBytes(aPassword ?? string.Empty)));
    }

    /// <summary>Reverses <see cref="Encode"/>.</summary>
    public static string Decode(string aEncoded)
    {
      return Encoding.UTF8.GetString(CryptUtils.DecryptData(Convert.FromBase64String(aEncoded)));
    }
  }
}
