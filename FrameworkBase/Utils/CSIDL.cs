namespace FrameworkBase.Utils
{
  /// <summary>
  /// Shell special-folder ids (shell32 SHGetFolderPath).
  /// </summary>
  public enum CSIDL
  {
    CSIDL_COMMON_PROGRAMS = 0x0017,
    CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019
  }
}
