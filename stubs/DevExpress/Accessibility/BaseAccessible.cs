// Stand-in for DevExpress.Accessibility.BaseAccessible (DevExpress WinForms), built on System.Windows.Forms.AccessibleObject.
using System.Windows.Forms;

namespace DevExpress.Accessibility
{
  public class BaseAccessible : AccessibleObject
  {
  }
}
