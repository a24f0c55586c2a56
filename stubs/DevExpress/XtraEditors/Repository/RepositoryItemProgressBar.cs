// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemProgressBar (DevExpress WinForms): range and look of a ProgressBarControl.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemProgressBar : RepositoryItem
  {
    private int fMinimum, fMaximum = 100;

    public int Minimum { get => fMinimum; set { fMinimum = value; OnPropertiesChanged(); } }
    public int Maximum { get => fMaximum; set { fMaximum = value; OnPropertiesChanged(); } }
    public int Step { get; set; } = 10;
    public bool ShowTitle { get; set; }
    public bool PercentView { get; set; } = true;
    public ProgressViewStyle ProgressViewStyle { get; set; }

    public override string EditorTypeName => "ProgressBarControl";
  }
}
