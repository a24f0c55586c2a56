using System;

namespace FrameworkBase.Collections
{
  /// <summary>
  /// Ordered dictionary with string keys (see CollectionBaseEx).
  /// </summary>
  [Serializable]
  public class NameValueCollectionEx : CollectionBaseEx
  {
    public NameValueCollectionEx() : base() { }

    public NameValueCollectionEx(int aCapacity) : base(aCapacity) { }
  }
}
