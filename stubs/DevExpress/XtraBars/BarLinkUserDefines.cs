// Stand-in for DevExpress.XtraBars.BarLinkUserDefines (DevExpress WinForms): link settings that override the item's.
namespace DevExpress.XtraBars
{
    [System.Flags]
    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8 }
}
