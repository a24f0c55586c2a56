// Stand-in for DevExpress.XtraTab.TabPageChangedEventArgs (DevExpress WinForms): the newly and previously selected pages.
using System;

namespace DevExpress.XtraTab
{
  public class TabPageChangedEventArgs : EventArgs
  {
    public TabPageChangedEventArgs(XtraTabPage aPrevPage, XtraTabPage aPage) { PrevPage = aPrevPage; Page = aPage; }

    public XtraTabPage PrevPage { get; }
    public XtraTabPage Page { get; }
  }
}
