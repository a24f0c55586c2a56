using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Help
{
  /// <summary>
  /// Configuration collection of help descriptions, keyed by the element's ToString().
  /// </summary>
  public class HelpCollection<T> : ConfigCollectionBase where T : ConfigElementBase, new()
  {
    protected override ConfigurationElement CreateNewElement() { return new T(); }

    protected override object GetElementKey(ConfigurationElement aElement) { return aElement.ToString(); }
  }
}
