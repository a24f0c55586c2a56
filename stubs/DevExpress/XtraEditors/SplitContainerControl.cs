// Stand-in for DevExpress.XtraEditors.SplitContainerControl (DevExpress WinForms): two SplitGroupPanels divided by a System.Windows.Forms.Splitter.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  /// <summary>Panel1 lies left (or on top when Horizontal is false) with SplitterPosition as its size; Panel2 fills the rest.</summary>
  public class SplitContainerControl : Control, ISupportInitialize
  {
    private readonly Splitter fSplitter = new Splitter { Width = 5, Height = 5 };
    private bool fHorizontal = true;
    private int fSplitterPosition = 100;
    private SplitPanelVisibility fPanelVisibility;

    public SplitContainerControl()
    {
      Panel1.MinSize = Panel2.MinSize = 10;
      Panel2.Dock = DockStyle.Fill;
      Controls.Add(Panel2);
      Controls.Add(fSplitter);
      Controls.Add(Panel1);
      fSplitter.SplitterMoved += (aSender, aArgs) => { fSplitterPosition = fHorizontal ? Panel1.Width : Panel1.Height; SplitterMoved?.Invoke(this, EventArgs.Empty); };
      Size = new System.Drawing.Size(400, 200);
      LayoutApply();
    }

    public event EventHandler SplitterMoved;

    public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel();
    public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel();
    public AutoSizeMode AutoSizeMode { get; set; }
    public SplitFixedPanel FixedPanel { get; set; } = SplitFixedPanel.Panel1;
    public bool Horizontal { get => fHorizontal; set { fHorizontal = value; LayoutApply(); } }
    public int SplitterPosition { get => fSplitterPosition; set { fSplitterPosition = value; LayoutApply(); } }
    public SplitPanelVisibility PanelVisibility { get => fPanelVisibility; set { fPanelVisibility = value; LayoutApply(); } }

    public void BeginInit() { }
    public void EndInit() => LayoutApply();

    private void LayoutApply()
    {
      Panel1.Dock = fHorizontal ? DockStyle.Left : DockStyle.Top;
      fSplitter.Dock = Panel1.Dock;
      fSplitter.MinSize = Panel1.MinSize;
      fSplitter.MinExtra = Panel2.MinSize;
      if (fHorizontal) Panel1.Width = fSplitterPosition; else Panel1.Height = fSplitterPosition;
      Panel1.Visible = fPanelVisibility != SplitPanelVisibility.Panel2;
      Panel2.Visible = fPanelVisibility != SplitPanelVisibility.Panel1;
      fSplitter.Visible = fPanelVisibility == SplitPanelVisibility.Both;
      if (fPanelVisibility == SplitPanelVisibility.Panel1) Panel1.Dock = DockStyle.Fill;
    }

    /// <summary>Keeps the fixed panel's size when the container is resized.</summary>
    protected override void OnSizeChanged(EventArgs aArgs)
    {
      int lOldTotal = fHorizontal ? Panel1.Width + fSplitter.Width + Panel2.Width : Panel1.Height + fSplitter.Height + Panel2.Height;
      base.OnSizeChanged(aArgs);
      // Only Panel2 is held. With FixedPanel None, Panel1 keeps its size here, unlike DevExpress,
      // which resizes both panels in proportion.
      if (FixedPanel == SplitFixedPanel.Panel2 && lOldTotal > 0)
        SplitterPosition = Math.Max(Panel1.MinSize, fSplitterPosition + (fHorizontal ? Width : Height) - lOldTotal);
    }
  }
}
