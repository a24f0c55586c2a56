/*
 * Packs three files with ZipUtils.Compress and unpacks the zip twice into one folder with
 * ZipUtils.Decompress, checking the overwrite callback each time. Into an empty target it is never
 * called; over existing files it is called once per file. Returning false keeps the old file,
 * while deleting it and returning true lets the new content be written.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FrameworkBase.Utils;
using InstallFramework.Utils;
using InstallFramework.Zip;
using Xunit;

namespace InstallFramework.Tests
{
  /// <summary>
  /// ZipUtils.Compress then Decompress gives back a folder's files under their paths; decompressing over existing
  /// files asks the overwrite callback, and its answers (skip, or delete and retry) are honoured.
  /// </summary>
  public class ZipUtilsTests
  {
    private static readonly string[] Names = { "a.txt", "sub/b.txt", "sub/deep/c.txt" };

    private static string Read(string aDir, string aName) { return File.ReadAllText(Path.Combine(aDir, aName)); }

    [Fact]
    public void CompressThenDecompress_GivesBackFilesAndPaths_AndHonoursOverwriteAnswers()
    {
      string vRoot = Path.Combine(Path.GetTempPath(), "t004_zip");
      // An empty start keeps files of an earlier run from triggering the overwrite callback.
      if (Directory.Exists(vRoot)) Directory.Delete(vRoot, true);
      string vSource = Path.Combine(vRoot, "source"), vTarget = Path.Combine(vRoot, "target"), vZip = Path.Combine(vRoot, "files.zip");
      foreach (string vName in Names)
      {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(vSource, vName)));
        File.WriteAllText(Path.Combine(vSource, vName), "new " + vName);
      }
      var vPacked = new List<string>();
      // Compression level 9; the callback records entry names as they are packed, which must come
      // out in Names order.
      ZipUtils.Compress(Names.Select(n => new ZipEntryFile(n, Path.Combine(vSource, n))).ToArray(), vZip, 9, vPacked.Add);
      Assert.Equal(Names, vPacked);
      Assert.Equal(3, ZipUtils.ZipEntiesCountGet(vZip));

      var vAsked = new List<string>();
      // First pass into a folder that does not exist yet; any callback call would be recorded, and
      // none is expected.
      using (Stream vStream = File.OpenRead(vZip))
        ZipUtils.Decompress(null, vStream, vTarget, new BackgroundWorkerEx(), null, f => { vAsked.Add(f); return false; }, true, false);
      Assert.Empty(vAsked);
      Assert.Equal(Names, Directory.GetFiles(vTarget, "*", SearchOption.AllDirectories).Select(f => f.Substring(vTarget.Length + 1)).OrderBy(f => f));
      foreach (string vName in Names) Assert.Equal("new " + vName, Read(vTarget, vName));

      foreach (string vName in Names) File.WriteAllText(Path.Combine(vTarget, vName), "old");
      using (Stream vStream = File.OpenRead(vZip))
        ZipUtils.Decompress(null, vStream, vTarget, new BackgroundWorkerEx(), null, f =>
        {
          vAsked.Add(f);
          // The callback receives the full target path. a.txt is declined and keeps "old"; the
          // others are deleted and reported handled, so their new content is written.
          if (f.EndsWith("a.txt")) return false;
          File.Delete(f);
          return true;
        }, true, false);
      // Every file was asked about, in archive order, as a full path under vTarget.
      Assert.Equal(Names.Select(n => Path.Combine(vTarget, n)), vAsked);
      Assert.Equal("old", Read(vTarget, "a.txt"));
      Assert.Equal("new sub/b.txt", Read(vTarget, "sub/b.txt"));
      Assert.Equal("new sub/deep/c.txt", Read(vTarget, "sub/deep/c.txt"));
    }

    [Fact]
    public void Compress_PacksAMissingFileAsAnEmptyEntry()
    {
      string vRoot = Path.Combine(Path.GetTempPath(), "t004_zip_missing"), vZip = Path.Combine(vRoot, "files.zip");
      if (Directory.Exists(vRoot)) Directory.Delete(vRoot, true);
      Directory.CreateDirectory(vRoot);
      File.WriteAllText(Path.Combine(vRoot, "a.txt"), "a");
      var vPacked = new List<string>();
      // gone.txt does not exist on disk, yet it is packed first and counted, giving two entries.
      ZipUtils.Compress(new[] { new ZipEntryFile("gone.txt", Path.Combine(vRoot, "gone.txt")), new ZipEntryFile("a.txt", Path.Combine(vRoot, "a.txt")) }, vZip, 9, vPacked.Add);
      Assert.Equal(new[] { "gone.txt", "a.txt" }, vPacked);
      Assert.Equal(2, ZipUtils.ZipEntiesCountGet(vZip));
    }
  }
}
