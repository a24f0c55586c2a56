// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemDateEdit (DevExpress WinForms): the range and calendar settings of a DateEdit.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemDateEdit : RepositoryItemPopupBase
  {
    public DateTime MinValue { get; set; } = DateTime.MinValue;
    public DateTime MaxValue { get; set; } = DateTime.MinValue;
    public object NullDate { get; set; } = DateTime.MinValue;
    public bool ShowToday { get; set; } = true;
    public bool ShowWeekNumbers { get; set; }
    public DefaultBoolean VistaDisplayMode { get; set; } = DefaultBoolean.Default;
    public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();

    public override string EditorTypeName => "DateEdit";
  }
}
