// Stand-in for DevExpress.XtraBars.StandaloneBarDockControl (DevExpress WinForms): a dock panel placed anywhere on a form.
namespace DevExpress.XtraBars
{
    public class StandaloneBarDockControl : BarDockControl
    {
        public StandaloneBarDockControl()
        {
            Size = new System.Drawing.Size(100, 25);
        }
    }
}
