// Stand-in for DevExpress.XtraTab.TabPageCancelEventArgs (DevExpress WinForms): a page about to be left, which the handler may keep.
using System.ComponentModel;

namespace DevExpress.XtraTab
{
  public class TabPageCancelEventArgs : CancelEventArgs
  {
    public TabPageCancelEventArgs(XtraTabPage aPage, int aPageIndex) { Page = aPage; PageIndex = aPageIndex; }

    public XtraTabPage Page { get; }
    public int PageIndex { get; }
  }
}
