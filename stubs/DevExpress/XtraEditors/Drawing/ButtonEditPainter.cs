// Stand-in for DevExpress.XtraEditors.Drawing.ButtonEditPainter (DevExpress WinForms); the controls of the stand-in draw themselves.
namespace DevExpress.XtraEditors.Drawing
{
  public class ButtonEditPainter : BaseEditPainter
  {
  }
}
