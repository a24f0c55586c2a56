// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup (DevExpress WinForms): the items of a RadioGroup.
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemRadioGroup : RepositoryItem
  {
    private int fColumns;

    public RepositoryItemRadioGroup()
    {
      Items.CollectionChanged += (aSender, aArgs) => OnPropertiesChanged();
    }

    public event EventHandler SelectedIndexChanged;

    public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    public int Columns { get => fColumns; set { fColumns = value; OnPropertiesChanged(); } }
    public HorzAlignment GlyphAlignment { get; set; }

    public override string EditorTypeName => "RadioGroup";

    public override string GetDisplayText(object aValue)
    {
      int lIndex = Items.GetItemIndexByValue(aValue);
      return lIndex >= 0 ? Items[lIndex].Description : base.GetDisplayText(aValue);
    }

    protected internal void RaiseSelectedIndexChanged(EventArgs aArgs) => SelectedIndexChanged?.Invoke(OwnerEdit, aArgs);
  }
}
