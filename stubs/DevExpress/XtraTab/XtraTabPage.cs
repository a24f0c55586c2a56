// Stand-in for DevExpress.XtraTab.XtraTabPage (DevExpress WinForms), built on System.Windows.Forms.TabPage.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
  public class XtraTabPage : TabPage
  {
    private bool fPageVisible = true, fPageEnabled = true;
    private Image fImage;

    public XtraTabPage() { UseVisualStyleBackColor = true; }

    /// <summary>The tab control whose TabPages hold the page (shown or not).</summary>
    public XtraTabControl TabControl { get; internal set; }
    public string Tooltip { get => ToolTipText; set => ToolTipText = value; }
    public PageAppearance Appearance { get; } = new PageAppearance();

    /// <summary>A hidden page stays in TabControl.TabPages but shows no header.</summary>
    public bool PageVisible { get => fPageVisible; set { if (fPageVisible == value) return; fPageVisible = value; TabControl?.PagesShow(); } }
    public bool PageEnabled { get => fPageEnabled; set { fPageEnabled = value; Enabled = value; } }

    public Image Image
    {
      get => fImage;
      set { fImage = value; TabControl?.PagesShow(); }
    }
  }
}
