namespace FrameworkBase.Utils.FileMap
{
  /// <summary>
  /// Protection of a new mapping.
  /// </summary>
  public enum MapProtection
  {
    ReadOnly,
    ReadWrite
  }
}
