using System.Collections.Generic;
using System.Configuration;

namespace FrameworkBase.Config
{
  /// <summary>
  /// Base of the configuration sections ("maps") of the framework: derived maps read their section through
  /// InstanceGet and cache it while AllowCachedInstance is on. Sections ensured from a mapped configuration
  /// file are read from that file afterwards.
  /// </summary>
  public abstract class ConfigMapBase : ConfigurationSection
  {
    #region Attributes
    private static bool _AllowCachedInstance = true;
    private static bool _AllowPostDeserializeActions = true;
    private static readonly Dictionary<string, System.Configuration.Configuration> _MappedSections = new Dictionary<string, System.Configuration.Configuration>();
    #endregion Attributes

    #region Properties
    /// <summary>When false, the maps read their section again on every access.</summary>
    public static bool AllowCachedInstance { get { return _AllowCachedInstance; } set { _AllowCachedInstance = value; } }

    /// <summary>When false, PostDeserialize overrides skip their side effects (e.g. when reading another application's file).</summary>
    public static bool AllowPostDeserializeActions { get { return _AllowPostDeserializeActions; } set { _AllowPostDeserializeActions = value; } }
    #endregion Properties

    #region Methods
    /// <summary>Returns the section object; throws ConfigurationErrorsException when the section is missing.</summary>
    public static object InstanceGet(string aSectionName)
    {
      System.Configuration.Configuration lConfiguration;
      object lSection;
      lock (_MappedSections)
        lSection = _MappedSections.TryGetValue(aSectionName, out lConfiguration)
          ? lConfiguration.GetSection(aSectionName) : ConfigurationManager.GetSection(aSectionName);
      if (lSection == null)
        throw new ConfigurationErrorsException(string.Format("The configuration section '{0}' is missing.", aSectionName));
      return lSection;
    }

    /// <summary>Re-reads the sections from the application's configuration file and checks that each exists.</summary>
    public static void SectionsCreatedEnsure(params string[] aSectionNames)
    {
      foreach (string lName in aSectionNames)
      {
        lock (_MappedSections) _MappedSections.Remove(lName);
        ConfigurationManager.RefreshSection(lName);
        InstanceGet(lName);
      }
    }

    /// <summary>Reads the sections from the given configuration file from now on and checks that each exists.</summary>
    public static void MappedSectionsCreatedEnsure(ExeConfigurationFileMap aFileMap, params string[] aSectionNames)
    {
      System.Configuration.Configuration lConfiguration = ConfigurationManager.OpenMappedExeConfiguration(aFileMap, ConfigurationUserLevel.None);
      foreach (string lName in aSectionNames)
      {
        lock (_MappedSections) _MappedSections[lName] = lConfiguration;
        InstanceGet(lName);
      }
    }
    #endregion Methods
  }
}
