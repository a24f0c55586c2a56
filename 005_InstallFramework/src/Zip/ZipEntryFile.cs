using System;

namespace InstallFramework.Zip
{
  /// <summary>
  /// Predavaci trida definujici informace o bodu ZIP archivu
  /// </summary>
  public class ZipEntryFile
  {
    #region Variables

    /// <summary>
    /// FileName is the disk file read when packing. Name is the entry path written into the
    /// archive.
    /// </summary>
    private String _FileName;
    private String _Name;

    #endregion

    #region Constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="aName">Jmeno pro instalaci a odkazy</param>
    /// <param name="aFileName">Jmeno instalovaneho souboru</param>
    public ZipEntryFile(String aName, String aFileName)
    {
      _Name = aName;
      _FileName = aFileName;
    }

    #endregion

    #region Override & re(implementation)

    /// <summary>
    /// Textova reprezentace
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Returns the archive name, so lists of entries show the name inside the zip rather than the
      // disk path.
      return Name;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Jmeno instalovaneho souboru
    /// </summary>
    public String FileName
    {
      get { return _FileName; }
    }

    /// <summary>
    /// Jmeno pro instalaci a odkazy
    /// </summary>
    public String Name
    {
      get { return _Name; }
    }
    #endregion
  }
}
