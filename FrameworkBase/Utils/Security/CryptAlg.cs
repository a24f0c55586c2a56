namespace FrameworkBase.Utils.Security
{
  /// <summary>
  /// Encryption of the serialized properties of a web-method parameter or result.
  /// </summary>
  public enum CryptAlg
  {
    /// <summary>Sent as plain (base64) data.</summary>
    None,
    /// <summary>Encrypted with CryptUtils (Rijndael).</summary>
    Rijndael
  }
}
