// Stand-in for DevExpress.XtraGrid.Views.BandedGrid.GridBandColumnCollection (DevExpress WinForms): the columns of a band.
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class GridBandColumnCollection : Collection<BandedGridColumn>
    {
        private readonly GridBand mBand;

        internal GridBandColumnCollection(GridBand aBand)
        {
            mBand = aBand;
        }

        protected override void InsertItem(int aIndex, BandedGridColumn aColumn)
        {
            base.InsertItem(aIndex, aColumn);
            aColumn.OwnerBand = mBand;
        }
    }
}
