// Stand-in for DevExpress.XtraEditors.Controls.EditorButtonCollection (DevExpress WinForms).
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
  public class EditorButtonCollection : DXCollection<EditorButton>
  {
  }
}
