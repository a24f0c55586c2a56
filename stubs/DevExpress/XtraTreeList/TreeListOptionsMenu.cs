// Stand-in for DevExpress.XtraTreeList.TreeListOptionsMenu (DevExpress WinForms): context menu options, held as set.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
    }
}
