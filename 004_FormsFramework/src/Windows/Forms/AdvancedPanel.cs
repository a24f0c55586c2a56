/*
 * Wraps the DevExpress panel control so it starts with no border and exposes its border style
 * through the framework's AdvancedBorderStyle enum. SetVisibleCore records the last visibility
 * requested, and VisibleInternal reports it.
 */
namespace FormsFramework.Windows.Forms
{
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Drawing.Design;
  using System.Drawing.Text;
  using FormsFramework.Common;

  [ToolboxItem(true)]
  public class AdvancedPanel : DevExpress.XtraEditors.PanelControl
  {
    private bool visibleInternal;

    public AdvancedPanel()
    {
      this.BorderStyle = AdvancedBorderStyle.NoBorder;
      this.visibleInternal = this.Visible;
    }

    /// <summary>
    /// The requested value is stored before the base call. That way VisibleInternal keeps what was
    /// asked for even when Visible reads false because a parent is hidden.
    /// </summary>
    protected override void SetVisibleCore(bool aValue)
    {
      this.visibleInternal = aValue;

      base.SetVisibleCore(aValue);
    }

    #region Members

    [DefaultValue(typeof(AdvancedBorderStyle), "NoBorder")]
    public new AdvancedBorderStyle BorderStyle
    {
      get 
      {
        return (AdvancedBorderStyle)(base.BorderStyle);
      }
      set 
      {
        // The cast maps by numeric value, so each AdvancedBorderStyle member must share its value
        // with the matching BorderStyles member.
        base.BorderStyle = (DevExpress.XtraEditors.Controls.BorderStyles)value; 
      }
    }

    public bool VisibleInternal
    {
      get 
      {
        return this.visibleInternal;
      }
    }

    #endregion
  }
}
