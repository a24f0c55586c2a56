// Stand-in for DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo (DevExpress WinForms): layout facts of an editor.
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class BaseEditViewInfo
  {
    public BaseEditViewInfo(RepositoryItem aItem) { Item = aItem; }

    public RepositoryItem Item { get; }
    public BaseEdit OwnerEdit => Item.OwnerEdit;
    public Rectangle Bounds => OwnerEdit?.ClientRectangle ?? Rectangle.Empty;
  }
}
