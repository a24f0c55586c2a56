// Stand-in for DevExpress.XtraEditors.ScrollBarBase (DevExpress WinForms), built on System.Windows.Forms.ScrollBar.
namespace DevExpress.XtraEditors
{
  public abstract class ScrollBarBase : System.Windows.Forms.ScrollBar
  {
  }
}
