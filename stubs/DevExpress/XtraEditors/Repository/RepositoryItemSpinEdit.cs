// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit (DevExpress WinForms): the range and step of a SpinEdit.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
  {
    protected override ButtonPredefines DefaultButtonKind => ButtonPredefines.SpinUp;

    public decimal MinValue { get; set; }
    public decimal MaxValue { get; set; }
    public decimal Increment { get; set; } = 1m;
    public bool IsFloatValue { get; set; } = true;

    public override string EditorTypeName => "SpinEdit";

    /// <summary>The value kept inside MinValue..MaxValue, unless both are 0 (no limit).</summary>
    public decimal CheckValue(decimal aValue)
    {
      if (MinValue == 0m && MaxValue == 0m) return aValue;
      return aValue < MinValue ? MinValue : aValue > MaxValue ? MaxValue : aValue;
    }
  }
}
