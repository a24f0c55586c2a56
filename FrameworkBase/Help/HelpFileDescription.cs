using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Help
{
  /// <summary>
  /// A help file: &lt;file caption="..." localPath="..." remotePath="..." /&gt;.
  /// </summary>
  public class HelpFileDescription : ConfigElementBase
  {
    private const string P_caption = "caption", P_localPath = "localPath", P_remotePath = "remotePath";

    /// <summary>Menu caption.</summary>
    [ConfigurationProperty(P_caption)]
    public string Caption { get { return (string)this[P_caption]; } }

    /// <summary>Path relative to the application folder.</summary>
    [ConfigurationProperty(P_localPath, IsKey = true, IsRequired = true)]
    public string LocalPath { get { return (string)this[P_localPath]; } }

    /// <summary>Path of the file on the download server.</summary>
    [ConfigurationProperty(P_remotePath)]
    public string RemotePath { get { return (string)this[P_remotePath]; } }

    public override string ToString() { return LocalPath; }
  }
}
