// Stand-in for DevExpress.XtraEditors.VScrollBar (DevExpress WinForms), built on System.Windows.Forms.VScrollBar.
namespace DevExpress.XtraEditors
{
  public class VScrollBar : System.Windows.Forms.VScrollBar
  {
  }
}
