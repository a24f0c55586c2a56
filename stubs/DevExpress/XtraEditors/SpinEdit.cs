// Stand-in for DevExpress.XtraEditors.SpinEdit (DevExpress WinForms): a numeric editor whose EditValue is a decimal kept in MinValue..MaxValue.
using System;
using System.Globalization;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class SpinEdit : BaseSpinEdit
  {
    public SpinEdit() { EditValue = 0m; }

    public event EventHandler ValueChanged;

    public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

    public override string EditorTypeName => "SpinEdit";

    public decimal Value
    {
      get => EditValue == null || EditValue == DBNull.Value ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture);
      set => EditValue = value;
    }

    public override object EditValue
    {
      get => base.EditValue;
      set
      {
        if (value != null && value != DBNull.Value && !(value is string && ((string)value).Length == 0))
        {
          decimal lValue = Properties.CheckValue(Convert.ToDecimal(value, CultureInfo.CurrentCulture));
          value = Properties.IsFloatValue ? lValue : decimal.Truncate(lValue);
        }
        base.EditValue = value;
      }
    }

    protected override void Spin(bool aUp) => Value = Value + (aUp ? Properties.Increment : -Properties.Increment);

    protected override object ParseEditText(string aText)
    {
      if (aText.Length == 0) return Properties.AllowNullInput == Utils.DefaultBoolean.True ? null : (object)0m;
      return decimal.TryParse(aText, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal lValue) ? (object)lValue : EditValue;
    }

    protected override void OnEditValueChanged()
    {
      base.OnEditValueChanged();
      ValueChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
