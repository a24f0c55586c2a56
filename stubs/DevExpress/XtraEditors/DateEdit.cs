// Stand-in for DevExpress.XtraEditors.DateEdit (DevExpress WinForms): a PopupBaseEdit dropping down a System.Windows.Forms.MonthCalendar.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class DateEdit : PopupBaseEdit
  {
    private MonthCalendar fCalendar;

    public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

    public override string EditorTypeName => "DateEdit";

    public DateTime DateTime
    {
      get => EditValue is DateTime lDate ? lDate : DateTime.MinValue;
      set => EditValue = value;
    }

    protected override object ParseEditText(string aText)
    {
      if (aText.Length == 0) return Properties.AllowNullInput == Utils.DefaultBoolean.False ? EditValue : null;
      return DateTime.TryParse(aText, out DateTime lDate) ? (object)lDate : EditValue;
    }

    protected override void EditValueShow()
    {
      if (MaskBox != null && EditValue is DateTime lDate && Equals(lDate, Properties.NullDate)) MaskBox.Text = Properties.NullText;
      else if (MaskBox != null && EditValue is DateTime lShown) MaskBox.Text = lShown.ToString(string.IsNullOrEmpty(Properties.DisplayFormat.FormatString) ? "d" : Properties.DisplayFormat.FormatString);
      else base.EditValueShow();
    }

    protected override Control PopupContentGet()
    {
      if (fCalendar == null)
      {
        fCalendar = new MonthCalendar { MaxSelectionCount = 1 };
        fCalendar.DateSelected += (aSender, aArgs) => ClosePopup();
      }
      fCalendar.ShowToday = Properties.ShowToday;
      fCalendar.ShowWeekNumbers = Properties.ShowWeekNumbers;
      // MonthCalendar throws for dates before 1753-01-01 or after 9998-12-31, so this popup can
      // offer no date outside that range, whatever MinValue and MaxValue allow.
      fCalendar.MinDate = Properties.MinValue > MonthCalendar_MinDate ? Properties.MinValue : MonthCalendar_MinDate;
      fCalendar.MaxDate = Properties.MaxValue > fCalendar.MinDate ? Properties.MaxValue : new DateTime(9998, 12, 31);
      DateTime lDate = DateTime > fCalendar.MinDate && DateTime < fCalendar.MaxDate ? DateTime : DateTime.Today;
      fCalendar.SetDate(lDate);
      return fCalendar;
    }

    private static readonly DateTime MonthCalendar_MinDate = new DateTime(1753, 1, 1);

    protected override void PopupAccept()
    {
      if (fCalendar != null) DateTime = DateTime.Kind == DateTimeKind.Unspecified && DateTime != DateTime.MinValue ? fCalendar.SelectionStart.Date + DateTime.TimeOfDay : fCalendar.SelectionStart.Date;
    }

    protected override void Dispose(bool aDisposing)
    {
      if (aDisposing) fCalendar?.Dispose();
      base.Dispose(aDisposing);
    }
  }
}
