// Stand-in for DevExpress.XtraEditors.ScrollHelpers.ScrollBarEditorsAPIHelper (DevExpress WinForms): skins the native scroll bars of a control; here VScroll/HScroll follow them.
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

    /// <summary>Follows the native scroll bars of the control; adds no child controls (callers cast every child of the owner).</summary>
    public void Init(Control aOwner, UserLookAndFeel aLookAndFeel)
    {
      Owner = aOwner;
      LookAndFeel = aLookAndFeel;
      ScrollableControl lScrollable = aOwner as ScrollableControl;
      if (lScrollable != null)
        aOwner.Layout += delegate { VScroll.Visible = lScrollable.VerticalScroll.Visible; HScroll.Visible = lScrollable.HorizontalScroll.Visible; };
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
