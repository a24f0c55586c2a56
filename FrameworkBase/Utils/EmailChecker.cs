using System.Text.RegularExpressions;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Validation of e-mail addresses.
  /// </summary>
  public static class EmailChecker
  {
    private static readonly Regex _EmailRegex = new Regex(@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$", RegexOptions.Compiled);

    /// <summary>
    /// Checks the form of an e-mail address; on failure aMessage says why.
    /// </summary>
    public static bool EmailAddressValidate(string aEmail, out string aMessage)
    {
      aMessage = string.Empty;
      if (string.IsNullOrEmpty(aEmail) || aEmail.Trim().Length == 0)
        aMessage = "The e-mail address is empty.";
      else if (!_EmailRegex.IsMatch(aEmail.Trim()))
        aMessage = string.Format("'{0}' is not a valid e-mail address.", aEmail);
      return aMessage.Length == 0;
    }
  }
}
