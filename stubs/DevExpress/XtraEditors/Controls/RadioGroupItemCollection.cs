// Stand-in for DevExpress.XtraEditors.Controls.RadioGroupItemCollection (DevExpress WinForms).
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
  public class RadioGroupItemCollection : DXCollection<RadioGroupItem>
  {
    public int GetItemIndexByValue(object aValue)
    {
      for (int i = 0; i < Count; i++) if (Equals(this[i].Value, aValue)) return i;
      return -1;
    }
  }
}
