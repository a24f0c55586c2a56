// Stand-in for DevExpress.XtraGrid.Columns.OptionsColumnFilter (DevExpress WinForms): whether a column may be filtered.
namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumnFilter
    {
        public OptionsColumnFilter()
        {
            AllowFilter = true;
        }

        public bool AllowFilter { get; set; }
    }
}
