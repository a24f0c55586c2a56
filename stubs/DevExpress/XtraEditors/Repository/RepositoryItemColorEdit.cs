// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemColorEdit (DevExpress WinForms): the settings of a ColorEdit.
namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemColorEdit : RepositoryItemPopupBase
  {
    public RepositoryItemColorEdit() { TextEditStyle = Controls.TextEditStyles.DisableTextEditor; }

    public override string EditorTypeName => "ColorEdit";

    public override string GetDisplayText(object aValue) => aValue is System.Drawing.Color lColor ? lColor.Name : base.GetDisplayText(aValue);
  }
}
