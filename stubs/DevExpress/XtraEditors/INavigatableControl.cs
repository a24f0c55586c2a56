// Stand-in for DevExpress.XtraEditors.INavigatableControl (DevExpress WinForms): a control a ControlNavigator moves through.
namespace DevExpress.XtraEditors
{
  public interface INavigatableControl
  {
  }
}
