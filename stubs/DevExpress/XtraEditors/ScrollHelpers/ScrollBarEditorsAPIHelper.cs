// Stand-in for DevExpress.XtraEditors.ScrollHelpers.ScrollBarEditorsAPIHelper (DevExpress WinForms): gives a control a vertical System.Windows.Forms.VScrollBar.
using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors.ScrollHelpers
{
  public class ScrollBarEditorsAPIHelper : IDisposable
  {
    public VScrollBar VScroll { get; } = new VScrollBar { Dock = DockStyle.Right, Visible = false };
    public HScrollBar HScroll { get; } = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
    public UserLookAndFeel LookAndFeel { get; set; }
    public Control Owner { get; private set; }

    /// <summary>Puts the scroll bars on the control.</summary>
    public void Init(Control aOwner, UserLookAndFeel aLookAndFeel)
    {
      Owner = aOwner;
      LookAndFeel = aLookAndFeel;
      aOwner.Controls.Add(VScroll);
      aOwner.Controls.Add(HScroll);
    }

    /// <summary>Handles the owner's window messages; the scroll bars are real controls, so there is nothing to route.</summary>
    public bool WndProc(ref Message aMessage) => false;

    public void Dispose()
    {
      VScroll.Dispose();
      HScroll.Dispose();
    }
  }
}
