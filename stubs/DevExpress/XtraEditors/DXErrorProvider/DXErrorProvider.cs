// Stand-in for DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider (DevExpress WinForms), built on System.Windows.Forms.ErrorProvider.
namespace DevExpress.XtraEditors.DXErrorProvider
{
  public class DXErrorProvider : System.Windows.Forms.ErrorProvider
  {
  }
}
