// Stand-in for DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection (DevExpress WinForms).
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
  public class CheckedListBoxItemCollection : DXCollection<CheckedListBoxItem>
  {
    public System.Collections.Generic.List<CheckedListBoxItem> FindAll(System.Predicate<CheckedListBoxItem> aMatch) => new System.Collections.Generic.List<CheckedListBoxItem>(this).FindAll(aMatch);
    /// <summary>
    /// Returns nothing in this stub, unlike DevExpress, whose Add gives the index of the added
    /// item.
    /// </summary>
    public void Add(object aValue) => base.Add(aValue as CheckedListBoxItem ?? new CheckedListBoxItem(aValue));
    public void Add(object aValue, bool aChecked) => Add(new CheckedListBoxItem(aValue, aChecked));
    public void Add(object aValue, CheckState aState) => Add(new CheckedListBoxItem(aValue, aState));
    public void Add(object aValue, string aDescription) => Add(new CheckedListBoxItem(aValue, aDescription));
    public void Add(object aValue, string aDescription, CheckState aState) => Add(new CheckedListBoxItem(aValue, aDescription, aState));
    public void Add(object aValue, CheckState aState, bool aEnabled) => Add(new CheckedListBoxItem(aValue, aState, aEnabled));
  }
}
