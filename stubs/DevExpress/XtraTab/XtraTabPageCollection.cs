// Stand-in for DevExpress.XtraTab.XtraTabPageCollection (DevExpress WinForms): all pages of an XtraTabControl, shown or hidden.
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
  public class XtraTabPageCollection : DXCollection<XtraTabPage>
  {
    public XtraTabPageCollection(XtraTabControl aTabControl) { TabControl = aTabControl; }

    public XtraTabControl TabControl { get; }

    public XtraTabPage Add(string aText) { XtraTabPage lPage = new XtraTabPage { Text = aText }; Add(lPage); return lPage; }

    /// <summary>Moves a page to a new position.</summary>
    public void Move(int aNewIndex, XtraTabPage aPage)
    {
      int lIndex = IndexOf(aPage);
      if (lIndex < 0) return;
      BeginUpdate();
      RemoveAt(lIndex);
      Insert(System.Math.Max(0, System.Math.Min(Count, aNewIndex > lIndex ? aNewIndex - 1 : aNewIndex)), aPage);
      EndUpdate();
    }

    /// <summary>Takes a page once: a page already added (by the tab control's Controls.Add) is not added again.</summary>
    protected override void InsertItem(int aIndex, XtraTabPage aItem) { if (Contains(aItem)) return; aItem.TabControl = TabControl; base.InsertItem(aIndex, aItem); }

    protected override void RemoveItem(int aIndex) { this[aIndex].TabControl = null; base.RemoveItem(aIndex); }

    protected override void ClearItems() { foreach (XtraTabPage lPage in this) lPage.TabControl = null; base.ClearItems(); }

    protected override void OnChanged(CollectionChangeAction aAction, object aElement)
    {
      if (!IsLocked) TabControl.PagesShow();
      base.OnChanged(aAction, aElement);
    }
  }
}
