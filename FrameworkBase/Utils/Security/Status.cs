namespace FrameworkBase.Utils.Security
{
  /// <summary>
  /// Outcome of a web method.
  /// </summary>
  public enum Status
  {
    sSuccess,
    sError
  }
}
