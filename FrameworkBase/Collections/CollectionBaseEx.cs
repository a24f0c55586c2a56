using System;
using System.Collections;

namespace FrameworkBase.Collections
{
  /// <summary>
  /// Ordered dictionary: entries keep their insertion order, or the order of their keys while Sorted
  /// is on (the default). Enumerates DictionaryEntry items; as an IList it is the list of those entries.
  /// </summary>
  [Serializable]
  public class CollectionBaseEx : IDictionary, IList
  {
    #region Attributes
    private readonly ArrayList _Keys;
    private readonly Hashtable _Table;
    private bool _Sorted = true;
    #endregion Attributes

    #region Constructors
    public CollectionBaseEx() : this(0) { }

    public CollectionBaseEx(int aCapacity)
    {
      _Keys = new ArrayList(aCapacity);
      _Table = new Hashtable(aCapacity);
    }
    #endregion Constructors

    #region Properties
    /// <summary>When true (and EndAdd is false), Add puts each entry at the place of its key.</summary>
    public bool Sorted { get { return _Sorted; } set { _Sorted = value; } }

    /// <summary>When true, Add always appends, even in a sorted collection.</summary>
    protected virtual bool EndAdd { get { return false; } }

    public int Capacity { get { return _Keys.Capacity; } set { _Keys.Capacity = Math.Max(value, _Keys.Count); } }

    public int Count { get { return _Keys.Count; } }

    /// <summary>Keys in collection order.</summary>
    public ICollection Keys { get { return (ICollection)_Keys.Clone(); } }

    /// <summary>Values in collection order.</summary>
    public ICollection Values
    {
      get
      {
        ArrayList lValues = new ArrayList(_Keys.Count);
        foreach (object lKey in _Keys) lValues.Add(_Table[lKey]);
        return lValues;
      }
    }

    /// <summary>Value of a key (null when absent); setting adds a missing key.</summary>
    public object this[object aKey]
    {
      get { return _Table[aKey]; }
      set { if (_Table.ContainsKey(aKey)) _Table[aKey] = value; else Add(aKey, value); }
    }
    #endregion Properties

    #region Methods
    /// <summary>Adds an entry; the key must not be in the collection yet.</summary>
    public void Add(object aKey, object aValue)
    {
      int lIndex = _Keys.Count;
      if (_Sorted && !EndAdd)
      {
        lIndex = _Keys.BinarySearch(aKey);
        lIndex = lIndex < 0 ? ~lIndex : lIndex;
      }
      Insert(lIndex, aKey, aValue);
    }

    /// <summary>Inserts an entry at the given position.</summary>
    public void Insert(int aIndex, object aKey, object aValue)
    {
      _Table.Add(aKey, aValue);
      _Keys.Insert(aIndex, aKey);
    }

    public bool Contains(object aKey) { return _Table.ContainsKey(aKey); }

    /// <summary>Returns whether the key exists, and its value.</summary>
    public bool Find(object aKey, out object aValue)
    {
      aValue = _Table[aKey];
      return _Table.ContainsKey(aKey);
    }

    public void Remove(object aKey)
    {
      if (!_Table.ContainsKey(aKey)) return;
      _Table.Remove(aKey);
      _Keys.Remove(aKey);
    }

    public void Clear()
    {
      _Keys.Clear();
      _Table.Clear();
    }

    public IDictionaryEnumerator GetEnumerator() { return new Enumerator(this); }
    #endregion Methods

    #region Interfaces
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    public bool IsFixedSize { get { return false; } }
    public bool IsReadOnly { get { return false; } }
    public bool IsSynchronized { get { return false; } }
    public object SyncRoot { get { return _Table.SyncRoot; } }
    void ICollection.CopyTo(Array aArray, int aIndex) { foreach (DictionaryEntry lEntry in this) aArray.SetValue(lEntry, aIndex++); }
    /// <summary>The list view holds the values in collection order.</summary>
    object IList.this[int aIndex] { get { return _Table[_Keys[aIndex]]; } set { throw new NotSupportedException(); } }
    int IList.Add(object aValue) { throw new NotSupportedException(); }
    void IList.Insert(int aIndex, object aValue) { throw new NotSupportedException(); }
    bool IList.Contains(object aValue) { return ((IList)this).IndexOf(aValue) >= 0; }
    int IList.IndexOf(object aValue) { for (int i = 0; i < _Keys.Count; i++) if (Equals(_Table[_Keys[i]], aValue)) return i; return -1; }
    void IList.Remove(object aValue) { int lIndex = ((IList)this).IndexOf(aValue); if (lIndex >= 0) Remove(_Keys[lIndex]); }
    void IList.RemoveAt(int aIndex) { Remove(_Keys[aIndex]); }
    #endregion Interfaces

    #region Enumerator
    [Serializable]
    private class Enumerator : IDictionaryEnumerator
    {
      private readonly CollectionBaseEx _Collection;
      private int _Index = -1;

      public Enumerator(CollectionBaseEx aCollection) { _Collection = aCollection; }

      public DictionaryEntry Entry { get { object lKey = _Collection._Keys[_Index]; return new DictionaryEntry(lKey, _Collection._Table[lKey]); } }
      public object Key { get { return Entry.Key; } }
      public object Value { get { return Entry.Value; } }
      public object Current { get { return Entry; } }
      public bool MoveNext() { return ++_Index < _Collection.Count; }
      public void Reset() { _Index = -1; }
    }
    #endregion Enumerator
  }
}
