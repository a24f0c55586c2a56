// Stand-in for DevExpress.XtraTreeList.TreeListOptionsBehavior (DevExpress WinForms): behaviour options; Editable allows editing the shown column.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        public TreeListOptionsBehavior()
        {
            Editable = true;
            ShowToolTips = true;
        }

        public bool Editable { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public bool DragNodes { get; set; }
        public bool ShowToolTips { get; set; }
        public bool UseTabKey { get; set; }
    }
}
