// Stand-in for DevExpress.XtraEditors.ListBoxDrawItemEventHandler (DevExpress WinForms).
namespace DevExpress.XtraEditors
{
  public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);
}
