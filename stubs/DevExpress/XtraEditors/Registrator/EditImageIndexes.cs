// Stand-in for DevExpress.XtraEditors.Registrator.EditImageIndexes (DevExpress WinForms).
namespace DevExpress.XtraEditors.Registrator
{
  public enum EditImageIndexes { TextEdit, ButtonEdit, ComboBoxEdit, MemoEdit, MemoExEdit, ImageComboBox, RadioGroup, TreeListEdit, CheckEdit, DateEdit }
}
