// Stand-in for DevExpress.XtraEditors.ComboBoxEdit (DevExpress WinForms): a PopupBaseEdit dropping down its items in a System.Windows.Forms.ListBox.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class ComboBoxEdit : PopupBaseEdit
  {
    private ListBox fList;
    private int fSelectedIndex = -1;

    public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

    public event EventHandler SelectedIndexChanged;
    public event EventHandler SelectedValueChanged;

    [Browsable(false)]
    public override string EditorTypeName => "ComboBoxEdit";

    protected override EditorClassInfo EditorClassInfo => base.EditorClassInfo;

    /// <summary>The item holding the value of an item (its Value for image combo items, else itself).</summary>
    protected virtual object ItemValueGet(object aItem) => aItem;

    public int SelectedIndex
    {
      get => fSelectedIndex;
      set
      {
        if (value < -1 || value >= Properties.Items.Count) value = -1;
        EditValue = value < 0 ? null : ItemValueGet(Properties.Items[value]);
        SelectedIndexSet(value);
      }
    }

    public object SelectedItem
    {
      get => fSelectedIndex >= 0 && fSelectedIndex < Properties.Items.Count ? Properties.Items[fSelectedIndex] : null;
      set => SelectedIndex = value == null ? -1 : Properties.Items.IndexOf(value);
    }

    private void SelectedIndexSet(int aIndex)
    {
      if (fSelectedIndex == aIndex) return;
      fSelectedIndex = aIndex;
      Properties.RaiseSelectedIndexChanged(EventArgs.Empty);
      SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
      SelectedValueChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnEditValueChanged()
    {
      int lIndex = -1;
      for (int i = 0; i < Properties.Items.Count && lIndex < 0; i++) if (Equals(ItemValueGet(Properties.Items[i]), EditValue)) lIndex = i;
      SelectedIndexSet(lIndex);
      base.OnEditValueChanged();
    }

    protected override Control PopupContentGet()
    {
      if (Properties.Items.Count == 0) return null;
      if (fList == null)
      {
        fList = new ListBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle, IntegralHeight = false };
        fList.MouseClick += (aSender, aArgs) => ClosePopup();
        fList.KeyDown += (aSender, aArgs) => { if (aArgs.KeyCode == Keys.Enter) ClosePopup(); else if (aArgs.KeyCode == Keys.Escape) CancelPopup(); };
      }
      fList.Font = Font;
      fList.BeginUpdate();
      fList.Items.Clear();
      foreach (object lItem in Properties.Items) fList.Items.Add(lItem);
      fList.EndUpdate();
      fList.SelectedIndex = fSelectedIndex;
      fList.Size = new System.Drawing.Size(Width, fList.ItemHeight * Math.Min(Math.Max(1, Properties.DropDownRows), Properties.Items.Count) + 4);
      return fList;
    }

    protected override void PopupAccept()
    {
      if (fList != null && fList.SelectedIndex >= 0) SelectedIndex = fList.SelectedIndex;
    }

    protected override void Dispose(bool aDisposing)
    {
      if (aDisposing) fList?.Dispose();
      base.Dispose(aDisposing);
    }
  }
}
