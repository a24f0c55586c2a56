// Stand-in for DevExpress.XtraGrid.Columns.ColumnFilterInfo (DevExpress WinForms): a column's filter, held with the column.
namespace DevExpress.XtraGrid.Columns
{
    public class ColumnFilterInfo
    {
        public ColumnFilterInfo()
        {
        }

        public ColumnFilterInfo(string aFilterString, string aDisplayText)
        {
            FilterString = aFilterString;
            DisplayText = aDisplayText;
        }

        public string FilterString { get; private set; }
        public string DisplayText { get; private set; }
    }
}
