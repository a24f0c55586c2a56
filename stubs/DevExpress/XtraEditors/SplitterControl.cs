// Stand-in for DevExpress.XtraEditors.SplitterControl (DevExpress WinForms), built on System.Windows.Forms.Splitter.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  public class SplitterControl : Splitter
  {
  }
}
