// Stand-in for DevExpress.XtraBars.ShortcutItemClickEventHandler (DevExpress WinForms).
namespace DevExpress.XtraBars
{
    public delegate void ShortcutItemClickEventHandler(object sender, ShortcutItemClickEventArgs e);
}
