// Stand-in for DevExpress.XtraEditors.MRUEdit (DevExpress WinForms): a ComboBoxEdit that remembers the texts entered last.
using System;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class MRUEdit : ComboBoxEdit
  {
    public new RepositoryItemMRUEdit Properties => (RepositoryItemMRUEdit)base.Properties;

    public override string EditorTypeName => "MRUEdit";

    /// <summary>Puts the entered text first in the list, keeping at most MaxItemCount texts.</summary>
    protected override void OnValidated(EventArgs aArgs)
    {
      string lText = Text;
      if (!string.IsNullOrEmpty(lText))
      {
        Properties.Items.Remove(lText);
        Properties.Items.Insert(0, lText);
        while (Properties.MaxItemCount > 0 && Properties.Items.Count > Properties.MaxItemCount) Properties.Items.RemoveAt(Properties.Items.Count - 1);
      }
      base.OnValidated(aArgs);
    }
  }
}
