namespace FrameworkBase.Utils.Archivers
{
  /// <summary>
  /// Deflate level of the zip archives written by ZipUtils.
  /// </summary>
  public enum ZipCompressionLevel
  {
    Default = -1,
    Level6 = 6,
    Best = 9
  }
}
