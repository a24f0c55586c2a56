using System;
using System.IO;
using Mmf = System.IO.MemoryMappedFiles;

namespace FrameworkBase.Utils.FileMap
{
  /// <summary>
  /// Named memory mapping (shared memory between processes), over System.IO.MemoryMappedFiles.
  /// </summary>
  public class MemoryMappedFile : IDisposable
  {
    private readonly Mmf.MemoryMappedFile _File;

    private MemoryMappedFile(Mmf.MemoryMappedFile aFile) { _File = aFile; }

    /// <summary>Opens an existing named mapping.</summary>
    public static MemoryMappedFile Open(MapAccess aAccess, string aName)
    {
      try
      {
        return new MemoryMappedFile(Mmf.MemoryMappedFile.OpenExisting(aName,
          aAccess == MapAccess.Read ? Mmf.MemoryMappedFileRights.Read : Mmf.MemoryMappedFileRights.ReadWrite));
      }
      catch (Exception e)
      {
        throw new FileMapIOException(FileMapIOExceptionType.OpenFailed, string.Format("Cannot open the mapping '{0}'.", aName), e);
      }
    }

    /// <summary>Creates a named mapping of aMaxSize bytes, backed by the file aFileName or, when null, by the paging file.</summary>
    public static MemoryMappedFile CreateNew(string aFileName, MapProtection aProtection, int aMaxSize, string aName)
    {
      Mmf.MemoryMappedFileAccess lAccess = aProtection == MapProtection.ReadWrite ? Mmf.MemoryMappedFileAccess.ReadWrite : Mmf.MemoryMappedFileAccess.Read;
      try
      {
        return new MemoryMappedFile(aFileName == null
          ? Mmf.MemoryMappedFile.CreateNew(aName, aMaxSize, lAccess)
          : Mmf.MemoryMappedFile.CreateFromFile(aFileName, FileMode.OpenOrCreate, aName, aMaxSize, lAccess));
      }
      catch (IOException e)
      {
        throw new FileMapIOException(FileMapIOExceptionType.AlreadyExists, string.Format("The mapping '{0}' already exists.", aName), e);
      }
      catch (Exception e)
      {
        throw new FileMapIOException(FileMapIOExceptionType.CreateFailed, string.Format("Cannot create the mapping '{0}'.", aName), e);
      }
    }

    /// <summary>Returns a stream over aSize bytes of the mapping from aOffset.</summary>
    public Stream MapView(MapAccess aAccess, int aOffset, int aSize)
    {
      return _File.CreateViewStream(aOffset, aSize, aAccess == MapAccess.Read ? Mmf.MemoryMappedFileAccess.Read : Mmf.MemoryMappedFileAccess.ReadWrite);
    }

    public void Dispose() { _File.Dispose(); }
  }
}
