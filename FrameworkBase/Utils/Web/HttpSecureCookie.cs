using System;
using System.Text;
using System.Web;
using System.Web.Security;

namespace FrameworkBase.Utils.Web
{
  /// <summary>
  /// Protects a cookie's value with the web application's machine key (encrypted and signed).
  /// </summary>
  public static class HttpSecureCookie
  {
    private const string PURPOSE = "FrameworkBase.Utils.Web.HttpSecureCookie";

    /// <summary>
    /// Returns a copy of the cookie whose value is protected by the machine key.
    /// </summary>
    public static HttpCookie Encode(HttpCookie aCookie)
    {
      HttpCookie lRes = CookieClone(aCookie);
      lRes.Value = Convert.ToBase64String(MachineKey.Protect(Encoding.UTF8.GetBytes(aCookie.Value ?? string.Empty), PURPOSE));
      return lRes;
    }

    /// <summary>
    /// Returns a copy of a cookie made by <see cref="Encode"/> with its plain value.
    /// </summary>
    public static HttpCookie Decode(HttpCookie aCookie)
    {
      HttpCookie lRes = CookieClone(aCookie);
      lRes.Value = Encoding.UTF8.GetString(MachineKey.Unprotect(Convert.FromBase64String(aCookie.Value), PURPOSE));
      return lRes;
    }

    private static HttpCookie CookieClone(HttpCookie aCookie)
    {
      HttpCookie lRes = new HttpCookie(aCookie.Name);
      lRes.Domain = aCookie.Domain;
      lRes.Expires = aCookie.Expires;
      lRes.HttpOnly = aCookie.HttpOnly;
      lRes.Path = aCookie.Path;
      lRes.Secure = aCookie.Secure;
      return lRes;
    }
  }
}
