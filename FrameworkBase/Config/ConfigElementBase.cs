using System.Configuration;

namespace FrameworkBase.Config
{
  /// <summary>
  /// Base of the framework's configuration elements.
  /// </summary>
  public abstract class ConfigElementBase : ConfigurationElement
  {
  }
}
