// Stand-in for DevExpress.XtraEditors.Drawing.BlobBaseEditPainter (DevExpress WinForms); the controls of the stand-in draw themselves.
namespace DevExpress.XtraEditors.Drawing
{
  public class BlobBaseEditPainter : ButtonEditPainter
  {
  }
}
