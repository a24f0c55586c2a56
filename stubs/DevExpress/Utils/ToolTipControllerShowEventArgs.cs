// Stand-in for DevExpress.Utils.ToolTipControllerShowEventArgs (DevExpress WinForms): what ToolTipController.ShowHint shows.
using System;

namespace DevExpress.Utils
{
  public class ToolTipControllerShowEventArgs : EventArgs
  {
    public SuperToolTip SuperTip { get; set; }
    /// <summary>
    /// This stub's ShowHint ignores it and IconType, unlike DevExpress.
    /// </summary>
    public ToolTipType ToolTipType { get; set; }
    public string ToolTip { get; set; }
    public string Title { get; set; }
    public ToolTipIconType IconType { get; set; }
    public System.Windows.Forms.Control SelectedControl { get; set; }
  }
}
