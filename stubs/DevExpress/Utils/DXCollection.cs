// Stand-in helper for the DevExpress collections (DevExpress WinForms): a list that reports its changes, with BeginUpdate/EndUpdate.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DevExpress.Utils
{
  /// <summary>Collection base of the stand-in: raises CollectionChanged after each change, or once
  /// at EndUpdate when changes were made between BeginUpdate and EndUpdate.</summary>
  public class DXCollection<T> : Collection<T>
  {
    private int fLockCount;
    private bool fChanged;

    public event CollectionChangeEventHandler CollectionChanged;

    public void AddRange(T[] aItems) { BeginUpdate(); foreach (T lItem in aItems) Add(lItem); EndUpdate(); }
    public void AddRange(IEnumerable<T> aItems) { BeginUpdate(); foreach (T lItem in aItems) Add(lItem); EndUpdate(); }
    public bool IsLocked => fLockCount > 0;
    public void BeginUpdate() => fLockCount++;
    public void EndUpdate() { if (fLockCount > 0 && --fLockCount == 0 && fChanged) OnChanged(CollectionChangeAction.Refresh, null); }
    public void CancelUpdate() { if (fLockCount > 0) fLockCount--; }

    protected override void InsertItem(int aIndex, T aItem) { base.InsertItem(aIndex, aItem); OnChanged(CollectionChangeAction.Add, aItem); }
    protected override void RemoveItem(int aIndex) { T lItem = this[aIndex]; base.RemoveItem(aIndex); OnChanged(CollectionChangeAction.Remove, lItem); }
    protected override void SetItem(int aIndex, T aItem) { base.SetItem(aIndex, aItem); OnChanged(CollectionChangeAction.Refresh, aItem); }
    protected override void ClearItems() { base.ClearItems(); OnChanged(CollectionChangeAction.Refresh, null); }

    protected virtual void OnChanged(CollectionChangeAction aAction, object aElement)
    {
      if (fLockCount > 0) { fChanged = true; return; }
      fChanged = false;
      CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(aAction, aElement));
    }
  }
}
