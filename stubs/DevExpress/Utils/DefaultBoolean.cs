// Stand-in for DevExpress.Utils.DefaultBoolean (DevExpress WinForms), a three-state flag.
namespace DevExpress.Utils
{
  public enum DefaultBoolean { True, False, Default }
}
