// Stand-in for DevExpress.XtraEditors.Drawing.ImageComboBoxEditPainter (DevExpress WinForms); the controls of the stand-in draw themselves.
namespace DevExpress.XtraEditors.Drawing
{
  public class ImageComboBoxEditPainter : ButtonEditPainter
  {
  }
}
