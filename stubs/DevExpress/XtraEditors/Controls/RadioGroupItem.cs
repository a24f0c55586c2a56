// Stand-in for DevExpress.XtraEditors.Controls.RadioGroupItem (DevExpress WinForms): a value and its caption in a RadioGroup.
namespace DevExpress.XtraEditors.Controls
{
  public class RadioGroupItem
  {
    public RadioGroupItem() : this(null, string.Empty) { }
    public RadioGroupItem(object aValue, string aDescription) { Value = aValue; Description = aDescription; }

    public object Value { get; set; }
    public string Description { get; set; }
    public bool Enabled { get; set; } = true;

    public override string ToString() => Description;
  }
}
