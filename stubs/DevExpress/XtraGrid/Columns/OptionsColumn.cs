// Stand-in for DevExpress.XtraGrid.Columns.OptionsColumn (DevExpress WinForms): what the user may do with a column.
namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public OptionsColumn()
        {
            AllowEdit = AllowGroup = AllowSort = true;
        }

        public bool AllowEdit { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowSort { get; set; }
        public bool ReadOnly { get; set; }
    }
}
