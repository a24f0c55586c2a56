// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit (DevExpress WinForms): the settings of a multi-line MemoEdit.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemMemoEdit : RepositoryItemTextEdit
  {
    private ScrollBars fScrollBars = ScrollBars.Vertical;
    private bool fWordWrap = true, fAcceptsReturn = true, fAcceptsTab;

    public ScrollBars ScrollBars { get => fScrollBars; set { fScrollBars = value; OnPropertiesChanged(); } }
    public bool WordWrap { get => fWordWrap; set { fWordWrap = value; OnPropertiesChanged(); } }
    public bool AcceptsReturn { get => fAcceptsReturn; set { fAcceptsReturn = value; OnPropertiesChanged(); } }
    public bool AcceptsTab { get => fAcceptsTab; set { fAcceptsTab = value; OnPropertiesChanged(); } }

    public override string EditorTypeName => "MemoEdit";
  }
}
