// Stand-in for DevExpress.XtraEditors.ViewInfo.MemoExEditViewInfo (DevExpress WinForms).
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class MemoExEditViewInfo : ButtonEditViewInfo
  {
    public MemoExEditViewInfo(RepositoryItem aItem) : base(aItem) { }
  }
}
