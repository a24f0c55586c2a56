// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit (DevExpress WinForms): the settings of a TimeEdit.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
  {
    public RepositoryItemTimeEdit() { Mask.EditMask = "T"; Mask.MaskType = global::DevExpress.XtraEditors.Mask.MaskType.DateTime; }

    protected override ButtonPredefines DefaultButtonKind => ButtonPredefines.SpinUp;

    public override string EditorTypeName => "TimeEdit";
  }
}
