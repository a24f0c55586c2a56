namespace FormsFramework.Windows.Forms
{
  using System.Windows.Forms;
  using DevExpress.Utils;
  using DevExpress.XtraEditors.Registrator;
  using FormsFramework.Common;
  using DevExpress.XtraEditors;

  /// <summary>
  /// Behaves exactly as ProgressBarControl; nothing is overridden.
  /// </summary>
  public class AdvancedProgressBar : DevExpress.XtraEditors.ProgressBarControl
  {
    public AdvancedProgressBar()
    {
    }

  }
}
