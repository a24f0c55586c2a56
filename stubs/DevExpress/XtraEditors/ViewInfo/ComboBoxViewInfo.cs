// Stand-in for DevExpress.XtraEditors.ViewInfo.ComboBoxViewInfo (DevExpress WinForms).
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class ComboBoxViewInfo : ButtonEditViewInfo
  {
    public ComboBoxViewInfo(RepositoryItem aItem) : base(aItem) { }
  }
}
