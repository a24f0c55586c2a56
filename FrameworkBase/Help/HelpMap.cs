using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Help
{
  /// <summary>
  /// The "helpSection" configuration section:
  /// &lt;helpSection downloadUrl="%SITE%/...?crc=%CRC%&amp;url=%URL%"&gt;&lt;languages&gt;&lt;language id="1033"&gt;...&lt;/language&gt;&lt;/languages&gt;&lt;/helpSection&gt;.
  /// </summary>
  public class HelpMap : ConfigMapBase
  {
    public const string SECTION_NAME = "helpSection";
    private const string P_downloadUrl = "downloadUrl", P_languages = "languages";
    private static HelpMap _Instance;

    [ConfigurationProperty(P_downloadUrl)]
    public string ConfigDownloadUrl { get { return (string)this[P_downloadUrl]; } }

    [ConfigurationProperty(P_languages)]
    [ConfigurationCollection(typeof(HelpLanguageDescription), AddItemName = "language")]
    public HelpCollection<HelpLanguageDescription> ConfigLanguages { get { return (HelpCollection<HelpLanguageDescription>)this[P_languages]; } }

    private static HelpMap Instance
    {
      get
      {
        if (_Instance == null || !AllowCachedInstance) _Instance = (HelpMap)InstanceGet(SECTION_NAME);
        return _Instance;
      }
    }

    /// <summary>Help files per language.</summary>
    public static HelpCollection<HelpLanguageDescription> Languages { get { return Instance.ConfigLanguages; } }

    /// <summary>URL template of the help download page.</summary>
    public static string DownloadUrl { get { return Instance.ConfigDownloadUrl; } }

    /// <summary>Drops the cached section, so that the next access reads it again.</summary>
    public static void Clear() { _Instance = null; }
  }
}
