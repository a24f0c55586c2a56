// Stand-in for DevExpress.XtraTreeList.TreeListOptionsSelection (DevExpress WinForms): selection options, held as set.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; }
        public bool MultiSelect { get; set; }
    }
}
