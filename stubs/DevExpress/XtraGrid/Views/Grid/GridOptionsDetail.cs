// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsDetail (DevExpress WinForms): master-detail options, held as set.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsDetail
    {
        public bool AllowZoomDetail { get; set; }
        public bool EnableMasterViewMode { get; set; }
        public bool ShowDetailTabs { get; set; }
        public bool SmartDetailExpand { get; set; }
        public DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
    }
}
