using System;
using System.Configuration;

namespace FrameworkBase.AppSettings
{
  /// <summary>
  /// Application settings kept by the provider named in the derived class's SettingsProvider attribute;
  /// the typed getters return the given default for a setting that was never stored.
  /// </summary>
  public abstract class AppSettingsBase : ApplicationSettingsBase
  {
    protected AppSettingsBase() : base() { }

    private T ValueGet<T>(string aName, T aDefault)
    {
      object lValue = this[aName];
      SettingsPropertyValue lPropertyValue = PropertyValues[aName];
      return lValue == null || lPropertyValue == null || lPropertyValue.UsingDefaultValue ? aDefault : (T)lValue;
    }

    protected bool BoolGet(string aName, bool aDefault) { return ValueGet(aName, aDefault); }

    protected int IntGet(string aName, int aDefault) { return ValueGet(aName, aDefault); }

    protected string StringGet(string aName, string aDefault) { return ValueGet(aName, aDefault); }

    /// <summary>Enum setting; a value stored as text or number is converted to aEnumType.</summary>
    protected object EnumGet(string aName, Type aEnumType, object aDefault)
    {
      object lValue = ValueGet<object>(aName, aDefault);
      return lValue is string ? Enum.Parse(aEnumType, (string)lValue) : Enum.ToObject(aEnumType, lValue);
    }

    /// <summary>Returns the setting, first storing a new instance of aType when it is null.</summary>
    protected object PropertyInitializedEnsure(string aName, Type aType)
    {
      if (this[aName] == null) this[aName] = Activator.CreateInstance(aType);
      return this[aName];
    }
  }
}
