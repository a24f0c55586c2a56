// Stand-in for DevExpress.XtraTab.XtraTabControl (DevExpress WinForms), built on System.Windows.Forms.TabControl: TabPages holds every page, the TabControl shows the visible ones.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab
{
  public class XtraTabControl : TabControl, ISupportInitialize
  {
    private readonly Size fDefaultItemSize;
    private XtraTabPage fSelectedPage;
    private DefaultBoolean fShowTabHeader = DefaultBoolean.Default;
    private TabHeaderLocation fHeaderLocation;
    private TabOrientation fHeaderOrientation;
    private UserLookAndFeel fLookAndFeel;
    private int fUpdateCount;
    private bool fPagesShowing;

    public XtraTabControl()
    {
      TabPages = new XtraTabPageCollection(this);
      fDefaultItemSize = ItemSize;
      ShowToolTips = true;
    }

    public event TabPageChangedEventHandler SelectedPageChanged;
    public event TabPageChangingEventHandler SelectedPageChanging;
    public event TabPageCancelEventHandler Deselecting;

    public new XtraTabPageCollection TabPages { get; }
    public PageAppearance AppearancePage { get; } = new PageAppearance();
    public UserLookAndFeel LookAndFeel => fLookAndFeel ?? (fLookAndFeel = new UserLookAndFeel(this));
    /// <summary>
    /// BorderStyle, BorderStylePage, HeaderAutoFill, HeaderButtons and ClosePageButtonShowMode are
    /// only stored in this stub and change nothing on screen, unlike DevExpress, where they set the
    /// borders, stretch the headers and add buttons to the header.
    /// </summary>
    public BorderStyles BorderStyle { get; set; }
    public BorderStyles BorderStylePage { get; set; }
    public DefaultBoolean HeaderAutoFill { get; set; }
    public TabButtons HeaderButtons { get; set; }
    public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
    public object Images { get => ImageList; set => ImageList = value as ImageList ?? (value as ImageCollection)?.ImageList; }

    public DefaultBoolean ShowTabHeader { get => fShowTabHeader; set { fShowTabHeader = value; HeaderApply(); } }
    public TabHeaderLocation HeaderLocation { get => fHeaderLocation; set { fHeaderLocation = value; HeaderApply(); } }
    /// <summary>
    /// HeaderOrientation is stored, but HeaderApply never reads it, so header text stays horizontal
    /// here, unlike DevExpress, where Vertical turns the header text.
    /// </summary>
    public TabOrientation HeaderOrientation { get => fHeaderOrientation; set { fHeaderOrientation = value; HeaderApply(); } }

    public XtraTabPage SelectedTabPage
    {
      get => fSelectedPage;
      set { if (value != null && value.PageVisible && base.TabPages.Contains(value)) SelectedTab = value; }
    }

    public int SelectedTabPageIndex
    {
      get => fSelectedPage == null ? -1 : TabPages.IndexOf(fSelectedPage);
      set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; }
    }

    public XtraTabHitInfo CalcHitInfo(Point aPoint)
    {
      for (int i = 0; i < base.TabPages.Count; i++)
        if (GetTabRect(i).Contains(aPoint)) return new XtraTabHitInfo(aPoint, (XtraTabPage)base.TabPages[i]);
      return new XtraTabHitInfo(aPoint, null);
    }

    public void BeginUpdate() { fUpdateCount++; SuspendLayout(); }
    public void EndUpdate() { if (fUpdateCount > 0 && --fUpdateCount == 0) PagesShow(); ResumeLayout(); }
    public void BeginInit() => BeginUpdate();
    public void EndInit() => EndUpdate();

    /// <summary>Puts the visible pages of TabPages, in order, into the underlying TabControl.</summary>
    protected internal void PagesShow()
    {
      if (fUpdateCount > 0 || fPagesShowing) return;
      fPagesShowing = true;
      try
      {
        XtraTabPage lSelected = fSelectedPage;
        int lShown = 0;
        foreach (XtraTabPage lPage in TabPages)
        {
          if (!lPage.PageVisible) continue;
          if (lShown < base.TabPages.Count && base.TabPages[lShown] == lPage) { lShown++; continue; }
          if (base.TabPages.Contains(lPage)) base.TabPages.Remove(lPage);
          base.TabPages.Insert(lShown++, lPage);
        }
        while (base.TabPages.Count > lShown) base.TabPages.RemoveAt(lShown);
        if (lSelected != null && base.TabPages.Contains(lSelected)) SelectedTab = lSelected;
      }
      finally { fPagesShowing = false; }
      SelectionTrack();
    }

    private void HeaderApply()
    {
      Alignment = fHeaderLocation == TabHeaderLocation.Bottom ? TabAlignment.Bottom : fHeaderLocation == TabHeaderLocation.Left ? TabAlignment.Left : fHeaderLocation == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top;
      // With ShowTabHeader False this stub shrinks the headers to flat buttons one pixel high
      // rather than removing them, unlike DevExpress, which draws no header row.
      if (fShowTabHeader == DefaultBoolean.False) { Appearance = TabAppearance.FlatButtons; SizeMode = TabSizeMode.Fixed; ItemSize = new Size(0, 1); }
      // Mono reads an empty ItemSize as tabs 0 high: shown headers get the height of a line of their font.
      else { Appearance = TabAppearance.Normal; SizeMode = TabSizeMode.Normal; ItemSize = fDefaultItemSize.IsEmpty ? new Size(0, Font.Height + 7) : fDefaultItemSize; }
    }

    protected override void OnSelecting(TabControlCancelEventArgs aArgs)
    {
      base.OnSelecting(aArgs);
      if (fPagesShowing) return;
      if (fSelectedPage != null)
      {
        TabPageCancelEventArgs lLeave = new TabPageCancelEventArgs(fSelectedPage, TabPages.IndexOf(fSelectedPage));
        Deselecting?.Invoke(this, lLeave);
        if (lLeave.Cancel) { aArgs.Cancel = true; return; }
      }
      TabPageChangingEventArgs lArgs = new TabPageChangingEventArgs(fSelectedPage, aArgs.TabPage as XtraTabPage);
      SelectedPageChanging?.Invoke(this, lArgs);
      aArgs.Cancel = lArgs.Cancel;
    }

    protected override void OnSelectedIndexChanged(EventArgs aArgs)
    {
      base.OnSelectedIndexChanged(aArgs);
      SelectionTrack();
    }

    private void SelectionTrack()
    {
      XtraTabPage lPage = SelectedTab as XtraTabPage;
      if (lPage == fSelectedPage) return;
      XtraTabPage lPrevious = fSelectedPage;
      fSelectedPage = lPage;
      SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(lPrevious, lPage));
    }

    protected override void OnControlAdded(ControlEventArgs aArgs)
    {
      base.OnControlAdded(aArgs);
      if (!fPagesShowing && aArgs.Control is XtraTabPage lPage && !TabPages.Contains(lPage)) TabPages.Add(lPage);
    }
  }
}
