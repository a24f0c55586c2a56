/*
 * Subclasses the DevExpress progress bar without adding any behaviour.
 */
namespace FormsFramework.Windows.Forms
{
  using System.Windows.Forms;
  using FormsFramework.Common;
  using DevExpress.XtraEditors;

  public class AdvancedProgressBar : DevExpress.XtraEditors.ProgressBarControl
  {
    public AdvancedProgressBar()
    {
    }

  }
}
