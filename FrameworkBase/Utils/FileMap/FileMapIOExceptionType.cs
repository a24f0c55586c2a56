namespace FrameworkBase.Utils.FileMap
{
  /// <summary>
  /// Why a mapping operation failed.
  /// </summary>
  public enum FileMapIOExceptionType
  {
    AlreadyExists,
    OpenFailed,
    CreateFailed
  }
}
