using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace FrameworkBase.Utils.Archivers
{
  /// <summary>
  /// Zip archives of streams and files (SharpZipLib).
  /// </summary>
  public static class ZipUtils
  {
    #region Compress

    private static void EntryWrite(ZipOutputStream aZipStream, Stream aSource, string aEntryName, ZipCompressionLevel aLevel)
    {
      aZipStream.SetLevel((int)aLevel);
      aZipStream.PutNextEntry(new ZipEntry(ZipEntry.CleanName(aEntryName)) { DateTime = DateTime.Now });
      SystemUtils.StreamCopy(aSource, aZipStream);
      aZipStream.CloseEntry();
      aZipStream.Finish();
    }

    /// <summary>Zips the rest of a stream as one entry; returns the archive, positioned at its start.</summary>
    public static MemoryStream StreamCompress(Stream aSource, string aEntryName, ZipCompressionLevel aLevel)
    {
      MemoryStream lResult = new MemoryStream();
      using (ZipOutputStream lZipStream = new ZipOutputStream(lResult))
      {
        lZipStream.IsStreamOwner = false;
        EntryWrite(lZipStream, aSource, aEntryName, aLevel);
      }
      lResult.Position = 0;
      return lResult;
    }

    /// <summary>Zips a file into a new archive, under its own name.</summary>
    public static void FileCompress(string aSourceFile, string aZipFile, ZipCompressionLevel aLevel)
    {
      FileCompressWithRename(aSourceFile, Path.GetFileName(aSourceFile), aZipFile, aLevel);
    }

    /// <summary>Zips a file into a new archive, under the given entry name.</summary>
    public static void FileCompressWithRename(string aSourceFile, string aEntryName, string aZipFile, ZipCompressionLevel aLevel)
    {
      using (FileStream lSource = File.OpenRead(aSourceFile))
      using (ZipOutputStream lZipStream = new ZipOutputStream(File.Create(aZipFile)))
        EntryWrite(lZipStream, lSource, aEntryName, aLevel);
    }

    #endregion Compress

    #region Decompress

    /// <summary>Extracts all entries of an archive into a folder.</summary>
    public static void ToFolderDecompress(string aZipFile, string aFolder)
    {
      Directory.CreateDirectory(aFolder);
      using (ZipInputStream lZipStream = new ZipInputStream(File.OpenRead(aZipFile)))
      {
        ZipEntry lEntry;
        while ((lEntry = lZipStream.GetNextEntry()) != null)
        {
          string lPath = Path.Combine(aFolder, lEntry.Name.Replace('/', Path.DirectorySeparatorChar));
          if (lEntry.IsDirectory) { Directory.CreateDirectory(lPath); continue; }
          SystemUtils.FolderCreatedEnsure(lPath);
          using (FileStream lTarget = File.Create(lPath))
            SystemUtils.StreamCopy(lZipStream, lTarget);
        }
      }
    }

    /// <summary>Extracts the first file of an archive into the given file.</summary>
    public static void ToFileDecompress(string aZipFile, string aTargetFile)
    {
      using (ZipInputStream lZipStream = new ZipInputStream(File.OpenRead(aZipFile)))
      {
        ZipEntry lEntry;
        while ((lEntry = lZipStream.GetNextEntry()) != null && !lEntry.IsFile) { }
        if (lEntry == null) throw new ZipException("The archive " + aZipFile + " holds no file.");
        using (FileStream lTarget = File.Create(aTargetFile))
          SystemUtils.StreamCopy(lZipStream, lTarget);
      }
    }

    #endregion Decompress
  }
}
