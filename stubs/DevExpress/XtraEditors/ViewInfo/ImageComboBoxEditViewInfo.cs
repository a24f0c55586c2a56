// Stand-in for DevExpress.XtraEditors.ViewInfo.ImageComboBoxEditViewInfo (DevExpress WinForms).
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class ImageComboBoxEditViewInfo : ButtonEditViewInfo
  {
    public ImageComboBoxEditViewInfo(RepositoryItem aItem) : base(aItem) { }
  }
}
