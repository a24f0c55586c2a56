// Stand-in for DevExpress.XtraBars.BarLinkContainerItem (DevExpress WinForms): a group of links, shown as a drop-down ToolStrip item.
namespace DevExpress.XtraBars
{
    public class BarLinkContainerItem : BarCustomContainerItem
    {
    }
}
