// Stand-in for DevExpress.XtraEditors.BaseControl (DevExpress WinForms), built on System.Windows.Forms.Control: a control with a hint and a look and feel.
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
  public class BaseControl : Control
  {
    private UserLookAndFeel fLookAndFeel;

    public BaseControl()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
      // A control that reports its own hints gets them from the default controller, as in DevExpress.
      if (this is DevExpress.Utils.IToolTipControlClient) DevExpress.Utils.ToolTipController.DefaultController.AddClientControl(this);
    }

    /// <summary>The hint the DevExpress tooltip controller shows for the control.</summary>
    public string ToolTip { get; set; } = string.Empty;
    public string ToolTipTitle { get; set; } = string.Empty;
    public bool ShowToolTips { get; set; } = true;
    public UserLookAndFeel LookAndFeel => fLookAndFeel ?? (fLookAndFeel = new UserLookAndFeel(this));
  }
}
