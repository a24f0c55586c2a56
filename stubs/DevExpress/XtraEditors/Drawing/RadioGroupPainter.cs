// Stand-in for DevExpress.XtraEditors.Drawing.RadioGroupPainter (DevExpress WinForms); the controls of the stand-in draw themselves.
namespace DevExpress.XtraEditors.Drawing
{
  public class RadioGroupPainter : BaseEditPainter
  {
  }
}
