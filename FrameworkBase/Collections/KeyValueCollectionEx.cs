using System;

namespace FrameworkBase.Collections
{
  /// <summary>
  /// Ordered dictionary with integer keys (see CollectionBaseEx).
  /// </summary>
  [Serializable]
  public class KeyValueCollectionEx : CollectionBaseEx
  {
    public KeyValueCollectionEx() : base() { }

    public KeyValueCollectionEx(int aCapacity) : base(aCapacity) { }
  }
}
