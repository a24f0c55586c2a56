using System;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// A named, zipped file sent along with an error report.
  /// </summary>
  [Serializable]
  public class ZipAttachment
  {
    private string _Name;
    private byte[] _Data;

    public ZipAttachment() { }

    public ZipAttachment(string aName, byte[] aData)
    {
      _Name = aName;
      _Data = aData;
    }

    /// <summary>Name of the attachment.</summary>
    public string Name { get { return _Name; } set { _Name = value; } }

    /// <summary>Zipped content.</summary>
    public byte[] Data { get { return _Data; } set { _Data = value; } }

    public override string ToString() { return _Name; }
  }
}
