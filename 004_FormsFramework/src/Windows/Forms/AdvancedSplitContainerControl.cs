/*
 * Provides a split container that makes both panels borderless when it is built. It exposes
 * FixedPanel through the framework's FixedPanelSplit enum instead of the DevExpress type.
 */
namespace FormsFramework.Windows.Forms
{
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Drawing.Design;
  using System.Drawing.Text;
  using FormsFramework.Common;
  using DevExpress.XtraEditors;

  [ToolboxItem(true)]
  public class AdvancedSplitContainerControl : DevExpress.XtraEditors.SplitContainerControl
  {
    #region Public Interface

    public AdvancedSplitContainerControl()
    {
      this.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
    }

    #endregion

    #region Members

    public new FixedPanelSplit FixedPanel
    {
      get { return (FixedPanelSplit)base.FixedPanel; }
      // The conversion casts by numeric value, so each FixedPanelSplit member must match a
      // SplitFixedPanel value.
      set { base.FixedPanel = (DevExpress.XtraEditors.SplitFixedPanel)value; }
    }

    #endregion
  }
}
