// Stand-in for DevExpress.XtraEditors.SplitGroupPanel (DevExpress WinForms): one side of a SplitContainerControl, built on PanelControl.
namespace DevExpress.XtraEditors
{
  public class SplitGroupPanel : PanelControl
  {
    public int MinSize { get; set; } = 10;
  }
}
