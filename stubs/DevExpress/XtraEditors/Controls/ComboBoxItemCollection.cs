// Stand-in for DevExpress.XtraEditors.Controls.ComboBoxItemCollection (DevExpress WinForms): the items of a ComboBoxEdit.
using System.Collections;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
  public class ComboBoxItemCollection : DXCollection<object>
  {
    /// <summary>Appends the items of a non-generic collection (for example an ArrayList).</summary>
    public void AddRange(ICollection aItems) { BeginUpdate(); foreach (object lItem in aItems) Add(lItem); EndUpdate(); }
  }
}
