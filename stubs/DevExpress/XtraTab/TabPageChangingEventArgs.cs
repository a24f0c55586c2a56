// Stand-in for DevExpress.XtraTab.TabPageChangingEventArgs (DevExpress WinForms): a selection change the handler may cancel.
namespace DevExpress.XtraTab
{
  public class TabPageChangingEventArgs : TabPageChangedEventArgs
  {
    public TabPageChangingEventArgs(XtraTabPage aPrevPage, XtraTabPage aPage) : base(aPrevPage, aPage) { }

    public bool Cancel { get; set; }
  }
}
