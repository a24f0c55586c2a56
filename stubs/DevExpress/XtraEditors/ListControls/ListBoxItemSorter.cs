// Stand-in for DevExpress.XtraEditors.ListControls.ListBoxItemSorter (DevExpress WinForms): sorts the items of a list box control.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.ListControls
{
  public class ListBoxItemSorter
  {
    private readonly ListBox fListBox;
    private readonly IComparer fComparer;

    public ListBoxItemSorter(ListBox aListBox, IComparer aComparer) { fListBox = aListBox; fComparer = aComparer; }

    public void DoSort()
    {
      List<object> lItems = new List<object>();
      foreach (object lItem in fListBox.Items) lItems.Add(lItem);
      lItems.Sort((aLeft, aRight) => fComparer != null ? fComparer.Compare(aLeft, aRight) : Comparer.Default.Compare(fListBox.GetItemText(aLeft), fListBox.GetItemText(aRight)));
      fListBox.BeginUpdate();
      fListBox.Items.Clear();
      foreach (object lItem in lItems) fListBox.Items.Add(lItem);
      fListBox.EndUpdate();
    }
  }
}
