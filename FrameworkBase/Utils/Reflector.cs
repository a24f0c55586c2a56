using System.Reflection;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Reads members of objects whose type is not known at compile time.
  /// </summary>
  public static class Reflector
  {
    /// <summary>
    /// Reads the public instance property aName of aInstance; false when the instance is null or has no such
    /// readable property.
    /// </summary>
    public static bool InstancePropertyTryGet(object aInstance, string aName, out object aValue)
    {
      aValue = null;
      if (aInstance == null) return false;
      PropertyInfo lProperty = aInstance.GetType().GetProperty(aName, BindingFlags.Instance | BindingFlags.Public);
      if (lProperty == null || !lProperty.CanRead) return false;
      aValue = lProperty.GetValue(aInstance, null);
      return true;
    }
  }
}
