// Stand-in for DevExpress.XtraEditors.Controls.ComboBoxItemCollection (DevExpress WinForms): the items of a ComboBoxEdit.
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
  public class ComboBoxItemCollection : DXCollection<object>
  {
  }
}
