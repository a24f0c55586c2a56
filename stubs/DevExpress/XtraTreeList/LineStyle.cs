// Stand-in for DevExpress.XtraTreeList.LineStyle (DevExpress WinForms): how the tree lines are drawn; None hides them.
namespace DevExpress.XtraTreeList
{
    public enum LineStyle { None, Percent50, Dark, Light, Wide, Large, Solid }
}
