// Stand-in for DevExpress.XtraEditors.ListControls.ListBoxItemSorter (DevExpress WinForms): sorts the items of a checked list box by their text.
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.ListControls
{
  public class ListBoxItemSorter
  {
    private readonly CheckedListBoxItemCollection fItems;
    private readonly CheckedListBoxControl fOwner;

    public ListBoxItemSorter(CheckedListBoxItemCollection aItems, CheckedListBoxControl aOwner) { fItems = aItems; fOwner = aOwner; }

    public void DoSort()
    {
      List<CheckedListBoxItem> lItems = new List<CheckedListBoxItem>(fItems);
      lItems.Sort((aLeft, aRight) => string.Compare(fOwner.GetItemText(aLeft), fOwner.GetItemText(aRight), System.StringComparison.CurrentCulture));
      fItems.Clear();
      foreach (CheckedListBoxItem lItem in lItems) fItems.Add(lItem);
    }
  }
}
