// Stand-in for DevExpress.XtraGrid.Views.BandedGrid.GridBandCollection (DevExpress WinForms): the bands of a banded view.
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class GridBandCollection : Collection<GridBand>
    {
    }
}
