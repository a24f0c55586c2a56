// Stand-in for DevExpress.Utils.Locations (DevExpress WinForms).
namespace DevExpress.Utils
{
  public enum Locations { Default, Left, Right, Top, Bottom }
}
