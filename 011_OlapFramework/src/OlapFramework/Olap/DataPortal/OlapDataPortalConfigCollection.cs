#region Using Directives

using FrameworkBase.Config;

using System.Configuration;
#endregion

namespace OlapFramework.Olap.DataPortal {
  /// <summary>
  /// Collection of Olap DataPortals
  /// </summary>
  [ConfigurationCollection(typeof(OlapDataPortalDescription))]
  public class OlapDataPortalConfigCollection : ConfigCollectionBase {

    /// <summary>
    /// Create an instance
    /// </summary>
    public OlapDataPortalConfigCollection() { }

    /// <summary>
    /// Create a new element
    /// </summary>
    /// <returns></returns>
    protected override ConfigurationElement CreateNewElement() {
      // The configuration system calls this for each entry it reads, so every element held here is
      // an OlapDataPortalDescription.
      return new OlapDataPortalDescription();
    }

    /// <summary>
    /// Get key of an element
    /// </summary>
    /// <param name="aElement"></param>
    /// <returns></returns>
    protected override object GetElementKey(ConfigurationElement aElement) {
      // Entries are keyed by ID; this cast relies on CreateNewElement above.
      return ((OlapDataPortalDescription)aElement).ID;
    }

  }
}
