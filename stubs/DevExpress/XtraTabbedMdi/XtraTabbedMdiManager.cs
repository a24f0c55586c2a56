// Stand-in for DevExpress.XtraTabbedMdi.XtraTabbedMdiManager (DevExpress WinForms): tracks the MDI children of its MdiParent as pages.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;

namespace DevExpress.XtraTabbedMdi
{
  public class XtraTabbedMdiManager : Component, ISupportInitialize
  {
    private Form fMdiParent;

    public XtraTabbedMdiManager() { }
    public XtraTabbedMdiManager(IContainer aContainer) { aContainer?.Add(this); }

    public Form MdiParent
    {
      get => fMdiParent;
      set
      {
        if (fMdiParent != null) fMdiParent.MdiChildActivate -= MdiChildActivate;
        fMdiParent = value;
        if (fMdiParent != null) fMdiParent.MdiChildActivate += MdiChildActivate;
      }
    }

    /// <summary>The open MDI children.</summary>
    public List<Form> Pages { get; } = new List<Form>();
    public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
    public XtraTabbedMdiViewInfo ViewInfo { get; } = new XtraTabbedMdiViewInfo();

    /// <summary>The client area of the MDI parent.</summary>
    public Rectangle Bounds => fMdiParent?.ClientRectangle ?? Rectangle.Empty;

    public void BeginInit() { }
    public void EndInit() { }

    /// <summary>
    /// The stub updates Pages only here, on an activation, so closed children stay listed until the
    /// next activation; unlike DevExpress, no tabs are drawn for them.
    /// </summary>
    private void MdiChildActivate(object aSender, EventArgs aArgs)
    {
      Pages.RemoveAll(lForm => lForm.IsDisposed || lForm.MdiParent != fMdiParent);
      Form lChild = fMdiParent.ActiveMdiChild;
      if (lChild != null && !Pages.Contains(lChild)) Pages.Add(lChild);
      ViewInfo.PageClientBounds = lChild != null ? lChild.Bounds : Rectangle.Empty;
    }
  }
}
