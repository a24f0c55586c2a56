// Stand-in for DevExpress.XtraEditors.TimeEdit (DevExpress WinForms): a spin editor of a DateTime's time of day.
using System;
using System.Globalization;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class TimeEdit : BaseSpinEdit
  {
    public TimeEdit() { EditValue = DateTime.Today; }

    public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;

    public override string EditorTypeName => "TimeEdit";

    public DateTime Time { get => EditValue is DateTime lTime ? lTime : DateTime.MinValue; set => EditValue = value; }

    /// <summary>
    /// Each spin step moves the time by one minute here, while DevExpress spins the time part at
    /// the caret.
    /// </summary>
    protected override void Spin(bool aUp) => Time = Time.AddMinutes(aUp ? 1 : -1);

    protected override object ParseEditText(string aText) => DateTime.TryParse(aText, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out DateTime lTime) ? Time.Date + lTime.TimeOfDay : EditValue;

    protected override void EditValueShow()
    {
      if (MaskBox != null && EditValue is DateTime lTime && !MaskBox.Focused) MaskBox.Text = lTime.ToString(string.IsNullOrEmpty(Properties.Mask.EditMask) ? "T" : Properties.Mask.EditMask);
      else base.EditValueShow();
    }
  }
}
