// Stand-in for DevExpress.XtraEditors.Controls.ButtonPredefines (DevExpress WinForms).
namespace DevExpress.XtraEditors.Controls
{
  public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, DropDown, Plus, Minus, Delete, OK, SpinUp, SpinDown, SpinLeft, SpinRight, Undo, Redo, Search, Clear }
}
