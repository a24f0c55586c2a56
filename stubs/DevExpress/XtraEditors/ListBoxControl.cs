// Stand-in for DevExpress.XtraEditors.ListBoxControl (DevExpress WinForms), built on System.Windows.Forms.ListBox.
namespace DevExpress.XtraEditors
{
  public class ListBoxControl : BaseListBoxControl
  {
  }
}
