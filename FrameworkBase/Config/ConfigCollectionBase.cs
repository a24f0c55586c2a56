using System.Configuration;

namespace FrameworkBase.Config
{
  /// <summary>
  /// Collection of configuration elements, looked up by key.
  /// </summary>
  public abstract class ConfigCollectionBase : ConfigurationElementCollection
  {
    /// <summary>Returns whether an element with the key exists, and the element.</summary>
    public bool Find(string aKey, out object aElement)
    {
      aElement = BaseGet(aKey);
      return aElement != null;
    }
  }
}
