namespace BATDesktopLicenser.License
{
  /// <summary>
  /// Outcome of a key check, shown to the user by number as "Error code [n]".
  /// </summary>
  public enum KeyCheckCode
  {
    keyInvalid,
    keyIsBad,
    keyDataCorrupted,
    noProblem,
    cryptoApiBufferFailure,
    corruptedTicket,
    unknownException,
  }
}
