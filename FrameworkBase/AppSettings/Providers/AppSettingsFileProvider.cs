/*
 * Maps a settings class to one XML file. Every read and every write reloads the whole file through
 * DocumentLoad, and each write saves the whole document back, so no copy is cached between calls.
 * Derived classes supply the file path and the product names; of those names, only
 * ProductShortName is read here, as ApplicationName.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Xml;

namespace FrameworkBase.AppSettings.Providers
{
  /// <summary>
  /// Settings provider that keeps the serialized values in an XML file at SettingsFilePath:
  /// &lt;settings&gt;&lt;setting name="..."&gt;value&lt;/setting&gt;...&lt;/settings&gt; (binary values as base64).
  /// </summary>
  public abstract class AppSettingsFileProvider : SettingsProvider
  {
    private const string ELEMENT_ROOT = "settings", ELEMENT_SETTING = "setting", ATTRIBUTE_NAME = "name";

    protected AppSettingsFileProvider() { }

    #region Product
    public abstract string SettingsFilePath { get; }

    /// <summary>When true, a missing settings file is first copied from the file of the same name beside the application.</summary>
    public virtual bool ShouldCopyUserDefaults { get { return false; } }

    public abstract string AssemblyCompany { get; }
    public abstract string ProductGroupName { get; }
    public abstract string ProductShortName { get; }
    public abstract string ProductVersion { get; }
    #endregion Product

    #region SettingsProvider
    /// <summary>
    /// The setter ignores assignments, so ApplicationName keeps following ProductShortName.
    /// </summary>
    public override string ApplicationName { get { return ProductShortName; } set { } }

    public override void Initialize(string aName, NameValueCollection aConfig)
    {
      // An unnamed provider takes its type name, since the base Initialize rejects a null or empty
      // name.
      base.Initialize(string.IsNullOrEmpty(aName) ? GetType().Name : aName, aConfig);
    }

    private XmlDocument DocumentLoad()
    {
      XmlDocument lDocument = new XmlDocument();
      // The defaults file is looked for in the application's base folder under the file name of
      // SettingsFilePath, for example user.config beside the executable.
      string lDefaults = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(SettingsFilePath));
      // Copying happens only when the user file is missing, so existing user settings are not
      // overwritten. The folder is created first because File.Copy does not create it.
      if (!File.Exists(SettingsFilePath) && ShouldCopyUserDefaults && File.Exists(lDefaults))
      {
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFilePath));
        File.Copy(lDefaults, SettingsFilePath);
      }
      // Without any file, a bare root element is created, so the lookups below find nothing and
      // every property keeps its default.
      if (File.Exists(SettingsFilePath)) lDocument.Load(SettingsFilePath);
      else lDocument.AppendChild(lDocument.CreateElement(ELEMENT_ROOT));
      return lDocument;
    }

    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext aContext, SettingsPropertyCollection aProperties)
    {
      XmlDocument lDocument = DocumentLoad();
      SettingsPropertyValueCollection lValues = new SettingsPropertyValueCollection();
      foreach (SettingsProperty lProperty in aProperties)
      {
        SettingsPropertyValue lValue = new SettingsPropertyValue(lProperty);
        // When several elements carry the same name attribute, SelectSingleNode takes the first
        // and the later ones are ignored.
        XmlElement lElement = (XmlElement)lDocument.DocumentElement.SelectSingleNode(string.Format("{0}[@{1}='{2}']", ELEMENT_SETTING, ATTRIBUTE_NAME, lProperty.Name));
        // Binary properties are base64-decoded to match how SetPropertyValues writes a byte[].
        if (lElement != null)
          lValue.SerializedValue = lProperty.SerializeAs == SettingsSerializeAs.Binary ? (object)Convert.FromBase64String(lElement.InnerText) : lElement.InnerText;
        lValue.IsDirty = false;
        lValues.Add(lValue);
      }
      return lValues;
    }

    public override void SetPropertyValues(SettingsContext aContext, SettingsPropertyValueCollection aValues)
    {
      XmlDocument lDocument = DocumentLoad();
      foreach (SettingsPropertyValue lValue in aValues)
      {
        // Values that are still on their default and unchanged are not written. Every other value
        // in the collection is rewritten on each save.
        if (lValue.UsingDefaultValue && !lValue.IsDirty) continue;
        XmlElement lElement = (XmlElement)lDocument.DocumentElement.SelectSingleNode(string.Format("{0}[@{1}='{2}']", ELEMENT_SETTING, ATTRIBUTE_NAME, lValue.Name));
        // A setting not yet in the file gets a new element appended to the root.
        if (lElement == null)
        {
          lElement = (XmlElement)lDocument.DocumentElement.AppendChild(lDocument.CreateElement(ELEMENT_SETTING));
          lElement.SetAttribute(ATTRIBUTE_NAME, lValue.Name);
        }
        object lSerialized = lValue.SerializedValue;
        // A byte[] is stored as base64. Anything else goes through Convert.ToString, which turns
        // null into an empty string.
        lElement.InnerText = lSerialized is byte[] ? Convert.ToBase64String((byte[])lSerialized) : Convert.ToString(lSerialized);
      }
      // The folder may not exist yet if the file has never been written.
      Directory.CreateDirectory(Path.GetDirectoryName(SettingsFilePath));
      lDocument.Save(SettingsFilePath);
    }
    #endregion SettingsProvider
  }
}
