// Stand-in for DevExpress.XtraGrid.Views.BandedGrid.GridBand (DevExpress WinForms): a captioned group of columns.
using System.ComponentModel;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class GridBand : Component
    {
        public GridBand()
        {
            Columns = new GridBandColumnCollection(this);
        }

        public string Name { get; set; }
        public string Caption { get; set; }
        public GridBandColumnCollection Columns { get; private set; }
    }
}
