// Stand-in for DevExpress.XtraEditors.XtraPanel (DevExpress WinForms), built on System.Windows.Forms.Panel.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  public class XtraPanel : Panel
  {
  }
}
