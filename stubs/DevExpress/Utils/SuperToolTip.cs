// Stand-in for DevExpress.Utils.SuperToolTip (DevExpress WinForms): a hint made of several text items.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Utils
{
  public class SuperToolTip
  {
    public List<ToolTipItem> Items { get; } = new List<ToolTipItem>();

    public override string ToString() => string.Join("\n", Items.Select(lItem => lItem.Text));
  }
}
