using System;

namespace FrameworkBase.Business.Settings
{
  /// <summary>
  /// Key under which a SettingsObjectBase property keeps its value; the property's DefaultValue is the
  /// value of an unset key.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class PropertyNameAttribute : Attribute
  {
    private readonly string _Name;

    public PropertyNameAttribute(string aName) { _Name = aName; }

    public string Name { get { return _Name; } }
  }
}
