using System;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// A Windows domain user as read from Active Directory.
  /// </summary>
  [Serializable]
  public class ADUserInfo
  {
    public string Login { get; set; }
    public string Domain { get; set; }
    public string DisplayName { get; set; }
    public string Email { get; set; }
  }
}
