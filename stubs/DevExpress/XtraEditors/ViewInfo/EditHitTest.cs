// Stand-in for DevExpress.XtraEditors.ViewInfo.EditHitTest (DevExpress WinForms).
namespace DevExpress.XtraEditors.ViewInfo
{
  public enum EditHitTest { None, MaskBox, Button, ButtonEditor, Glyph }
}
