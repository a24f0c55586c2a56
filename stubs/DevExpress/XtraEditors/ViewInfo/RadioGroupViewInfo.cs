// Stand-in for DevExpress.XtraEditors.ViewInfo.RadioGroupViewInfo (DevExpress WinForms): the item height of a RadioGroup.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class RadioGroupViewInfo : BaseEditViewInfo
  {
    public RadioGroupViewInfo(RepositoryItem aItem) : base(aItem) { }

    /// <summary>The least height of one radio item: a text line and a small gap.</summary>
    protected virtual int MinItemHeight => (Item.Appearance.Font ?? System.Windows.Forms.Control.DefaultFont).Height + 4;

    internal int ItemHeightGet() => MinItemHeight;
  }
}
