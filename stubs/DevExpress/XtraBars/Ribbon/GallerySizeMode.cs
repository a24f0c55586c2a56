// Stand-in for DevExpress.XtraBars.Ribbon.GallerySizeMode (DevExpress WinForms): how a drop-down gallery may be resized.
namespace DevExpress.XtraBars.Ribbon
{
    public enum GallerySizeMode { Default, None, Vertical, Both, FixedSize }
}
