/*
 * Exposes a DevExpress BarManager, factories for the advanced bar item types, and disposal of a
 * given bar item.
 */
namespace FormsFramework.Windows.Forms
{
  using DevExpress.XtraBars;

	public interface IBarManagerHolder
  {
    AdvancedBarSubItem AdvancedBarSubItemCreate();
    AdvancedBarButtonItem AdvancedBarButtonItemCreate();
    AdvancedBarEditItem AdvancedBarEditItemCreate();
    BarManager BarManager { get; }
    
    void BarItemDispose(BarItem aBarItem);
  }
}
