using System;
using System.IO;

namespace FrameworkBase.Utils.FileMap
{
  /// <summary>
  /// A named memory mapping could not be created or opened.
  /// </summary>
  [Serializable]
  public class FileMapIOException : IOException
  {
    private readonly FileMapIOExceptionType _FileMapIOExceptionType;

    public FileMapIOException(FileMapIOExceptionType aType, string aMessage, Exception aInnerException)
      : base(aMessage, aInnerException)
    {
      _FileMapIOExceptionType = aType;
    }

    public FileMapIOExceptionType FileMapIOExceptionType { get { return _FileMapIOExceptionType; } }
  }
}
