// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox (DevExpress WinForms): the settings and items of a ComboBoxEdit.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemComboBox : RepositoryItemPopupBase
  {
    public RepositoryItemComboBox() : this(new ComboBoxItemCollection()) { }

    protected RepositoryItemComboBox(ComboBoxItemCollection aItems)
    {
      Items = aItems;
      Items.CollectionChanged += (aSender, aArgs) => OnPropertiesChanged();
    }

    public event EventHandler SelectedIndexChanged;

    public ComboBoxItemCollection Items { get; }
    public int DropDownRows { get; set; } = 7;
    public bool Sorted { get; set; }
    public bool ImmediatePopup { get; set; }

    public override string EditorTypeName => "ComboBoxEdit";

    /// <summary>Copies the items too (a bar's editor is made from its repository item).</summary>
    public override void Assign(RepositoryItem aItem)
    {
      BeginUpdate();
      base.Assign(aItem);
      if (aItem is RepositoryItemComboBox lItem) { Items.Clear(); foreach (object lEntry in lItem.Items) Items.Add(lEntry); DropDownRows = lItem.DropDownRows; }
      EndUpdate();
    }

    protected internal void RaiseSelectedIndexChanged(EventArgs aArgs) => SelectedIndexChanged?.Invoke(OwnerEdit, aArgs);
  }
}
