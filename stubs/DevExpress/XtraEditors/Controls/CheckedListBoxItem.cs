// Stand-in for DevExpress.XtraEditors.Controls.CheckedListBoxItem (DevExpress WinForms): a value with its check state in a CheckedListBoxControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
  public class CheckedListBoxItem
  {
    public CheckedListBoxItem() { }
    public CheckedListBoxItem(object aValue) { Value = aValue; }
    public CheckedListBoxItem(object aValue, bool aChecked) : this(aValue) { CheckState = aChecked ? CheckState.Checked : CheckState.Unchecked; }
    public CheckedListBoxItem(object aValue, CheckState aState) : this(aValue) { CheckState = aState; }
    public CheckedListBoxItem(object aValue, CheckState aState, bool aEnabled) : this(aValue, aState) { Enabled = aEnabled; }
    public CheckedListBoxItem(object aValue, string aDescription) : this(aValue) { Description = aDescription; }
    public CheckedListBoxItem(object aValue, string aDescription, CheckState aState) : this(aValue, aState) { Description = aDescription; }

    public object Value { get; set; }
    public string Description { get; set; }
    public CheckState CheckState { get; set; }
    public bool Enabled { get; set; } = true;

    public override string ToString() => Description ?? Value?.ToString() ?? string.Empty;
  }
}
