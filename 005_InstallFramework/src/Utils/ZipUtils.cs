using System;
using System.IO;
using InstallFramework.Common;
using InstallFramework.Common.EventArguments;
using InstallFramework.Zip;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using FrameworkBase.Utils;
using FrameworkBase.Log;
using InstallFramework.Exceptions;

namespace InstallFramework.Utils
{
  /// <summary>
  /// Called for each entry process in decompress.
  /// </summary>
  /// <param name="aFileName">Name of entry</param>
  public delegate void OnEntryProcess(String aFileName);
  /// <summary>
  /// Called for each entry process in decompress, notifies client of process failure.
  /// </summary>
  /// <param name="aFileName">Name of entry</param>
  /// <returns>True if client wants try to process again</returns>
  public delegate bool OnEntryProcessFailed(String aFileName);

  /// <summary>
  /// Metody pro praci se zip archivy
  /// </summary>
  public class ZipUtils
  {
    /// <summary>
    /// Metoda zajisti existenci adresare archivace
    /// </summary>
    /// <param name="aFileName">Plana cesta vcetne nazvu souboru</param>
    private static void DirectoryTryCreate(String aFileName)
    {
      // Only the directory separator is searched for, so Decompress converts '/' first. A separator at index
      // 0, or no separator at all, creates nothing.
      int index = aFileName.LastIndexOf(Path.DirectorySeparatorChar);
      if (index > 0)
      {
        String directoryPath = aFileName.Substring(0, index);
        if (!Directory.Exists(directoryPath))
        {
          Directory.CreateDirectory(directoryPath);
        }
      }
    }

    /// <summary>
    /// Overi, ze cesta souboru lezi uvnitr adresare dekomprese
    /// </summary>
    /// <param name="aDirectoryName">Adresar dekomprese</param>
    /// <param name="aFileName">Cesta souboru</param>
    private static bool IsInsideDirectory(String aDirectoryName, String aFileName)
    {
      // An empty target means the current directory. The trailing separator makes "C:\Target"
      // reject "C:\TargetOther\x".
      String baseDir = Path.GetFullPath(String.IsNullOrEmpty(aDirectoryName) ? "." : aDirectoryName);
      if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
      {
        baseDir += Path.DirectorySeparatorChar;
      }
      // GetFullPath resolves ".." segments, so an entry such as "..\x" ends outside the base and
      // fails the prefix test. The test ignores case, as Windows paths do.
      String fullPath = Path.GetFullPath(aFileName);
      return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Archivuje plnou cestu vcetne jmena do archivacniho streamu
    /// </summary>
    /// <param name="aEntryFile">Informace o bodu zipu</param>
    /// <param name="aZipStream">Archivacni stream</param>
    /// <param name="aCRC">Pomocna kontrolni trida archivace</param>
    private static void ZipEntryCompress(ZipEntryFile aEntryFile, ZipOutputStream aZipStream, Crc32 aCRC)
    {
      // Otestujeme neexistenci
      bool fileExists = File.Exists(aEntryFile.FileName);
      // A missing source file is still packed as an entry with size 0 and the CRC of no data.
      FileStream fileInput = null;
      Byte[] buffer = new Byte[0];
      if (fileExists)
      {
        fileInput = new System.IO.FileStream(aEntryFile.FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        buffer = new Byte[fileInput.Length];
        fileInput.Read(buffer, 0, buffer.Length);
      }

      // One Crc32 instance is shared by all entries, so it must be reset before each one.
      aCRC.Reset();
      if (fileExists)
      {
        aCRC.Update(buffer);
      }

      ZipEntry entry = new ZipEntry(aEntryFile.Name);
      entry.DateTime = DateTime.Now;
      // Size and CRC are set before PutNextEntry, which writes them into the entry header.
      entry.Size = fileExists ? fileInput.Length : 0;
      entry.Crc = aCRC.Value;
      aZipStream.PutNextEntry(entry);
      aZipStream.Write(buffer, 0, fileExists ? buffer.Length : 0);

      if (fileInput != null)
      {
        fileInput.Close();
      }
    }

    /// <summary>
    /// Decompress zip archive.
    /// </summary>
    /// <param name="aInstaller">Installer to report messages.</param>
    /// <param name="aStream">Archive stream.</param>
    /// <param name="aDirectoryName">Directory for decompression.</param>
    /// <param name="aBackgroundWorker">Allows cancel decompression.</param>
    /// <param name="aOnEntryProcess">Called before every entry is processed. Can bee NULL.</param>
    /// <param name="aOnEntryProcessFailed">Called when entry processing failed.</param>
    /// <param name="aReturnsOnCancel">True if should exit decompression silently after all.</param>
    /// <param name="aSilently">True if methods hold upon thir work - no EXceptionInstaller is thrown.</param>
    public static void Decompress(InstallerBase aInstaller, Stream aStream, String aDirectoryName, BackgroundWorkerEx aBackgroundWorker, OnEntryProcess aOnEntryProcess, OnEntryProcessFailed aOnEntryProcessFailed, bool aReturnsOnCancel, bool aSilently)
    {
      

      using (ZipInputStream zipStream = new ZipInputStream(aStream))
      {
        ZipEntry zipEntry;
        while ((zipEntry = zipStream.GetNextEntry()) != null)
        {
          // Spojime jmeno a relativni cestu najeden soubor
          String fileName = Path.Combine(aDirectoryName, zipEntry.Name).Replace('/', Path.DirectorySeparatorChar);

          // Entry names are joined with the target and use '/', which is turned into '\' for
          // DirectoryTryCreate. An entry outside the target is always logged. It throws unless
          // silent, and in silent mode it is skipped.
          if (!IsInsideDirectory(aDirectoryName, fileName))
          {
            Tracer.WriteError("ZipUtils.Decompress", new ExceptionInstaller("Entry path is outside of target directory: " + zipEntry.Name, null));
            if (!aSilently)
            {
              throw new ExceptionInstaller("Entry path is outside of target directory: " + zipEntry.Name, null);
            }
            continue;
          }

          // The parent directory is created for every entry. For a directory entry such as "a/b/",
          // the path ends with '\', so "a\b" itself is created here.
          DirectoryTryCreate(fileName);
          if (!zipEntry.IsDirectory)
          {
            // An existing file is not overwritten unless silent. The failure callback is asked
            // instead, and a true answer rechecks the file. In silent mode FileMode.Create
            // replaces the file.
            Boolean retry = false;
            do
            {
              // Predtim se na nej kontroluje pripadna nemodifikovatel.nst a existence.
              if (File.Exists(fileName) && !aSilently)
              {
                retry = aOnEntryProcessFailed(fileName);
              }
              else
              {
                // File can be deleted
                if (zipEntry.Size > 0)
                { 
                  // Opiseme soubor po jednotlivych blocich
                  try
                  {
                    // Entries with a size of 0 create no file.
                    using (FileStream outStream = File.Open(fileName, FileMode.Create, FileAccess.Write))
                    {
                      SystemUtils.StreamCopy(zipStream, outStream);
                    }
                  }
                  catch (Exception e)
                  {
                    Tracer.WriteError("ZipUtils.Decompress", e);
                    // In silent mode a write failure is only logged and the entry is skipped.
                    if (!aSilently)
                    {
                      throw new ExceptionInstaller("Cannot write to file", e);
                    }
                  }
                }
                retry = false;
              }
            }
            while (retry);
          }// if (!zipEntry.IsDirectory)

          // This is the per-entry pause point. Cancel is checked only after the current entry is
          // written, and then the progress callback is not called for it.
          aBackgroundWorker.CurrentThreadSuspendIfWorkSuspended();

          if (aReturnsOnCancel && aBackgroundWorker.IsCancelling)
            return;

          // The callback receives the full target path, not the entry name.
          if (aOnEntryProcess != null)
            aOnEntryProcess(fileName);
        }
      }
    }

    /// <summary>
    /// Archivuje seznam plnych cest vcetne jmen do arhivacniho souboru
    /// </summary>
    /// <param name="aEntryFiles">Seznam cest</param>
    /// <param name="aFileName">Vystupni archiv</param>    
    /// <param name="aLevel">Level komprese.</param>
    public static void Compress(ZipEntryFile[] aEntryFiles, String aFileName, Int32 aLevel, OnEntryProcess aOnEntryProcess)
    {
      Crc32 crc = new Crc32();
      using (FileStream stream = new FileStream(aFileName, FileMode.Create, FileAccess.Write))
      {
        using (ZipOutputStream zipStream = new ZipOutputStream(stream))
        {
          // The level is passed straight to the deflater, which uses 0 to 9, from stored to
          // maximum compression.
          zipStream.SetLevel(aLevel);

          foreach (ZipEntryFile entry in aEntryFiles)
          {
            // Entries are written in array order, and the callback gets the archive name of each
            // one.
            ZipEntryCompress(entry, zipStream, crc);
            if (aOnEntryProcess != null)
              aOnEntryProcess(entry.Name);
          }
        }
      }
    }

    /// <summary>
    /// Counts entries in zip file.
    /// </summary>
    /// <param name="aStream">Zip stream</param>
    /// <returns>Number of entries</returns>
    public static Int32 ZipEntiesCountGet(Stream aStream)
    {
      ZipFile zipFile = new ZipFile(aStream);
      // This is set so that Close does not close the caller's stream, which stays usable
      // afterwards.
      zipFile.IsStreamOwner = false;

      // The count includes directory entries.
      Int32 result = zipFile.Size;
      zipFile.Close();
      
      return result;
    }

    /// <summary>
    /// Counts entries in zip file.
    /// </summary>
    /// <param name="aFileName">Zip file.</param>
    /// <returns>Number of entries</returns>
    public static Int32 ZipEntiesCountGet(String aFileName)
    {
      ZipFile zipFile = new ZipFile(aFileName);
      
      Int32 result = zipFile.Size;
      zipFile.Close();
      return result;
    }

    /// <summary>
    /// Gets uncompressed size of files in Zip file.
    /// </summary>
    /// <param name="aFileName">Zip file.</param>
    /// <returns>Size of uncompressed files in bytes.</returns>
    public static Int32 UncompessedSizeGet(String aFileName)
    {
      Int32 resutl = 0;
      ZipFile zipFile = new ZipFile(aFileName);
      for (int i = 0; i < zipFile.Size; i++)
      {
        // Directory entries add 0 to the total.
        resutl += (int)zipFile[i].Size;
      }
      zipFile.Close();
      return resutl;
    }
  }
}
