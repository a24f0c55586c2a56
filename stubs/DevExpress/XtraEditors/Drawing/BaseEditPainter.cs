// Stand-in for DevExpress.XtraEditors.Drawing.BaseEditPainter (DevExpress WinForms): the painter named in an editor registration.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing
{
  public class BaseEditPainter : ObjectPainter
  {
  }
}
