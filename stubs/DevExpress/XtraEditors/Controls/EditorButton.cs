// Stand-in for DevExpress.XtraEditors.Controls.EditorButton (DevExpress WinForms): one button of a ButtonEdit.
using System;
using System.Drawing;

namespace DevExpress.XtraEditors.Controls
{
  public class EditorButton
  {
    private bool fVisible = true, fEnabled = true;
    private string fCaption = string.Empty, fToolTip = string.Empty;
    private Image fImage;

    public EditorButton() : this(ButtonPredefines.Ellipsis) { }
    public EditorButton(ButtonPredefines aKind) { Kind = aKind; }
    public EditorButton(object aTag, ButtonPredefines aKind) : this(aKind) { Tag = aTag; }

    /// <summary>Raised when a shown setting changes, so the editor rebuilds its buttons.</summary>
    public event EventHandler Changed;

    /// <summary>
    /// Setting Kind, IsLeft, Width or ImageLocation raises no Changed here, so shown buttons keep
    /// their old look; DevExpress refreshes the editor.
    /// </summary>
    public ButtonPredefines Kind { get; set; }
    public object Tag { get; set; }
    public bool IsLeft { get; set; }
    public int Width { get; set; } = -1;
    public ImageLocation ImageLocation { get; set; }
    public string Caption { get => fCaption; set { fCaption = value ?? string.Empty; OnChanged(); } }
    public string ToolTip { get => fToolTip; set { fToolTip = value ?? string.Empty; OnChanged(); } }
    public Image Image { get => fImage; set { fImage = value; OnChanged(); } }
    public bool Visible { get => fVisible; set { if (fVisible != value) { fVisible = value; OnChanged(); } } }
    public bool Enabled { get => fEnabled; set { if (fEnabled != value) { fEnabled = value; OnChanged(); } } }

    /// <summary>The text shown on the button when it has neither image nor caption.</summary>
    public string GlyphText
    {
      get
      {
        switch (Kind)
        {
          case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: case ButtonPredefines.SpinDown: return "\u25BE";
          case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "\u25B4";
          case ButtonPredefines.Left: case ButtonPredefines.SpinLeft: return "<";
          case ButtonPredefines.Right: case ButtonPredefines.SpinRight: return ">";
          case ButtonPredefines.Plus: return "+";
          case ButtonPredefines.Minus: return "-";
          case ButtonPredefines.Delete: case ButtonPredefines.Close: case ButtonPredefines.Clear: return "\u00D7";
          case ButtonPredefines.OK: return "\u221A";
          case ButtonPredefines.Search: return "?";
          case ButtonPredefines.Undo: return "\u21B6";
          case ButtonPredefines.Redo: return "\u21B7";
          case ButtonPredefines.Glyph: return string.Empty;
          default: return "...";
        }
      }
    }

    protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
  }
}
