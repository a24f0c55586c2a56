/*
 * Maps a settings class to the values of one registry key under HKEY_CURRENT_USER, opened afresh
 * on every read and write. Each setting is one named value of that key. Of the product properties,
 * only ProductShortName is read here, as ApplicationName.
 */
using System.Collections.Specialized;
using System.Configuration;
using Microsoft.Win32;

namespace FrameworkBase.AppSettings.Providers
{
  /// <summary>
  /// Settings provider that keeps the serialized values as registry values of HKEY_CURRENT_USER\SettingsKeyPath
  /// (text as REG_SZ, binary as REG_BINARY).
  /// </summary>
  public abstract class AppSettingsRegistryProvider : SettingsProvider
  {
    protected AppSettingsRegistryProvider() { }

    #region Product
    public abstract string SettingsKeyPath { get; }

    public abstract string AssemblyCompany { get; }
    public abstract string ProductGroupName { get; }
    public abstract string ProductShortName { get; }
    public abstract string ProductVersion { get; }
    #endregion Product

    #region SettingsProvider
    public override string ApplicationName { get { return ProductShortName; } set { } }

    public override void Initialize(string aName, NameValueCollection aConfig)
    {
      base.Initialize(string.IsNullOrEmpty(aName) ? GetType().Name : aName, aConfig);
    }

    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext aContext, SettingsPropertyCollection aProperties)
    {
      SettingsPropertyValueCollection lValues = new SettingsPropertyValueCollection();
      // OpenSubKey returns null when the key does not exist yet. In that case no value is read and
      // every property keeps its default.
      using (RegistryKey lKey = Registry.CurrentUser.OpenSubKey(SettingsKeyPath))
        foreach (SettingsProperty lProperty in aProperties)
        {
          SettingsPropertyValue lValue = new SettingsPropertyValue(lProperty);
          // GetValue returns null for a missing name, which leaves that property on its default.
          object lStored = lKey == null ? null : lKey.GetValue(lProperty.Name);
          if (lStored != null) lValue.SerializedValue = lStored;
          lValue.IsDirty = false;
          lValues.Add(lValue);
        }
      return lValues;
    }

    public override void SetPropertyValues(SettingsContext aContext, SettingsPropertyValueCollection aValues)
    {
      // CreateSubKey opens the key or creates it when missing, so a write does not depend on an
      // earlier read.
      using (RegistryKey lKey = Registry.CurrentUser.CreateSubKey(SettingsKeyPath))
        foreach (SettingsPropertyValue lValue in aValues)
        {
          // Untouched defaults are not stored.
          if (lValue.UsingDefaultValue && !lValue.IsDirty) continue;
          object lSerialized = lValue.SerializedValue;
          // A null serialized value deletes the name. Passing false stops DeleteValue from
          // throwing when the name is already absent.
          if (lSerialized == null) lKey.DeleteValue(lValue.Name, false);
          else lKey.SetValue(lValue.Name, lSerialized);
        }
    }
    #endregion SettingsProvider
  }
}
