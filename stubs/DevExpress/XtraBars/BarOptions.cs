// Stand-in for DevExpress.XtraBars.BarOptions (DevExpress WinForms): the options of one bar, held as set.
namespace DevExpress.XtraBars
{
    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }
        public bool MultiLine { get; set; }
        public bool DisableClose { get; set; }
    }
}
