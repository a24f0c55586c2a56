/*
 * Configuration element for one language's help files. The required id attribute is its key, and
 * the files collection reads file elements as HelpFileDescription, each keyed by its localPath.
 */
using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Help
{
  /// <summary>
  /// The help files of one language: &lt;language id="LCID"&gt;&lt;files&gt;&lt;file .../&gt;&lt;/files&gt;&lt;/language&gt;.
  /// </summary>
  public class HelpLanguageDescription : ConfigElementBase
  {
    private const string P_id = "id", P_files = "files";

    /// <summary>LCID of the language.</summary>
    [ConfigurationProperty(P_id, IsKey = true, IsRequired = true)]
    public int LanguageID { get { return (int)this[P_id]; } }

    [ConfigurationProperty(P_files)]
    [ConfigurationCollection(typeof(HelpFileDescription), AddItemName = "file")]
    public HelpCollection<HelpFileDescription> RegisteredFiles { get { return (HelpCollection<HelpFileDescription>)this[P_files]; } }

    /// <summary>
    /// The id as text is the key that HelpCollection uses for this element.
    /// </summary>
    public override string ToString() { return LanguageID.ToString(); }
  }
}
