namespace FrameworkBase.Utils.FileMap
{
  /// <summary>
  /// Access to a mapping or a view.
  /// </summary>
  public enum MapAccess
  {
    Read,
    Write
  }
}
