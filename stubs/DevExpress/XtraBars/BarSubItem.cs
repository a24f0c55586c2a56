// Stand-in for DevExpress.XtraBars.BarSubItem (DevExpress WinForms): a sub-menu, shown as a ToolStripMenuItem with drop-down items.
namespace DevExpress.XtraBars
{
    public class BarSubItem : BarCustomContainerItem
    {
    }
}
