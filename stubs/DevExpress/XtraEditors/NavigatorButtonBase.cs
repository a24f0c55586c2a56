// Stand-in for DevExpress.XtraEditors.NavigatorButtonBase (DevExpress WinForms): the settings of one navigator button.
using System;

namespace DevExpress.XtraEditors
{
  public class NavigatorButtonBase
  {
    private bool fVisible = true, fEnabled = true;

    /// <summary>Raised when a shown setting changes, so the navigator rebuilds its buttons.</summary>
    public event EventHandler Changed;

    public string Hint { get; set; } = string.Empty;
    public int ImageIndex { get; set; } = -1;
    public object Tag { get; set; }
    public bool Visible { get => fVisible; set { fVisible = value; Changed?.Invoke(this, EventArgs.Empty); } }
    public bool Enabled { get => fEnabled; set { fEnabled = value; Changed?.Invoke(this, EventArgs.Empty); } }

    public virtual void DoClick() { }
  }
}
