// Stand-in for DevExpress.Utils.DXMouseEventArgs (DevExpress WinForms): mouse arguments with a Handled flag.
using System.Windows.Forms;

namespace DevExpress.Utils
{
  public class DXMouseEventArgs : MouseEventArgs
  {
    public DXMouseEventArgs(MouseButtons aButtons, int aClicks, int aX, int aY, int aDelta) : base(aButtons, aClicks, aX, aY, aDelta) { }

    public bool Handled { get; set; }

    public static DXMouseEventArgs GetMouseArgs(MouseEventArgs aArgs)
    {
      return aArgs as DXMouseEventArgs ?? new DXMouseEventArgs(aArgs.Button, aArgs.Clicks, aArgs.X, aArgs.Y, aArgs.Delta);
    }
  }
}
