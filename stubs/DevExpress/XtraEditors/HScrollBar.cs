// Stand-in for DevExpress.XtraEditors.HScrollBar (DevExpress WinForms), built on System.Windows.Forms.HScrollBar.
namespace DevExpress.XtraEditors
{
  public class HScrollBar : System.Windows.Forms.HScrollBar
  {
  }
}
