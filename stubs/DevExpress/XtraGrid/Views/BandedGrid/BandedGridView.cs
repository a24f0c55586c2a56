// Stand-in for DevExpress.XtraGrid.Views.BandedGrid.BandedGridView (DevExpress WinForms): a grid view whose columns are grouped in bands; the DataGridView shows them in band order.
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridView : GridView
    {
        public BandedGridView()
        {
            Bands = new GridBandCollection();
        }

        public GridBandCollection Bands { get; private set; }

        internal override int ColumnGroupGet(DevExpress.XtraGrid.Columns.GridColumn aColumn)
        {
            BandedGridColumn column = aColumn as BandedGridColumn;
            return (column == null || column.OwnerBand == null) ? int.MaxValue : Bands.IndexOf(column.OwnerBand);
        }
    }
}
