// Stand-in for DevExpress.Utils.DefaultToolTipController (DevExpress WinForms): a component owning one ToolTipController.
using System.ComponentModel;

namespace DevExpress.Utils
{
  public class DefaultToolTipController : Component
  {
    public DefaultToolTipController() { }
    public DefaultToolTipController(IContainer aContainer) { aContainer?.Add(this); }

    public ToolTipController DefaultController => ToolTipController.DefaultController;
  }
}
