// Stand-in for DevExpress.XtraEditors.ButtonEdit (DevExpress WinForms): a TextEdit with the buttons of Properties.Buttons, built on System.Windows.Forms.Button.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class ButtonEdit : TextEdit
  {
    private readonly List<Button> fButtonControls = new List<Button>();

    public ButtonEdit() { PropertiesApply(); }

    public event ButtonPressedEventHandler ButtonClick;
    public event ButtonPressedEventHandler ButtonPressed;

    public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

    public override string EditorTypeName => "ButtonEdit";

    protected virtual void OnButtonClick(ButtonPressedEventArgs aArgs)
    {
      Properties.RaiseButtonClick(aArgs);
      ButtonClick?.Invoke(this, aArgs);
    }

    protected virtual void OnButtonPressed(ButtonPressedEventArgs aArgs)
    {
      Properties.RaiseButtonPressed(aArgs);
      ButtonPressed?.Invoke(this, aArgs);
    }

    /// <summary>Presses a button as a click on it would.</summary>
    public void PerformClick(EditorButton aButton)
    {
      ButtonPressedEventArgs lArgs = new ButtonPressedEventArgs(aButton);
      OnButtonPressed(lArgs);
      OnButtonClick(lArgs);
    }

    protected internal override void PropertiesApply()
    {
      base.PropertiesApply();
      if (MaskBox == null || !(base.Properties is RepositoryItemButtonEdit)) return;
      TextEditStyles lStyle = Properties.TextEditStyle;
      MaskBox.ReadOnly = Properties.ReadOnly || lStyle == TextEditStyles.DisableTextEditor;
      MaskBox.Visible = lStyle != TextEditStyles.HideTextEditor;
      ButtonsBuild();
    }

    private void ButtonsBuild()
    {
      foreach (Button lControl in fButtonControls) { Controls.Remove(lControl); lControl.Dispose(); }
      fButtonControls.Clear();
      bool lFill = Properties.TextEditStyle == TextEditStyles.HideTextEditor;
      foreach (EditorButton lButton in Properties.Buttons)
      {
        lButton.Changed -= EditorButtonChanged;
        lButton.Changed += EditorButtonChanged;
        if (!lButton.Visible) continue;
        string lText = lButton.Image != null ? string.Empty : lButton.Caption.Length > 0 ? lButton.Caption : ButtonTextGet(lButton);
        Button lControl = new Button
        {
          Dock = lButton.IsLeft ? DockStyle.Left : DockStyle.Right,
          Width = lButton.Width > 0 ? lButton.Width : 18,
          Image = lButton.Image,
          BackColor = SystemColors.Control,
          Enabled = lButton.Enabled,
          Tag = lButton,
          FlatStyle = FlatStyle.Flat,
          TabStop = false,
          Padding = Padding.Empty,
          Margin = Padding.Empty
        };
        if (lFill && lButton.Caption.Length > 0) lControl.Width = TextRenderer.MeasureText(lButton.Caption, Font).Width + 10;
        lControl.FlatAppearance.BorderSize = 0;
        // Mono draws no text that does not fit a button's inner margins (a small button's glyph): the text is drawn here.
        lControl.Paint += (aSender, aArgs) => TextRenderer.DrawText(aArgs.Graphics, lText, lControl.Font, lControl.ClientRectangle, lControl.Enabled ? lControl.ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        // A click on a button is a click on the editor too (the installers' folder fields open their dialog on Click).
        lControl.Click += (aSender, aArgs) => { PerformClick((EditorButton)((Control)aSender).Tag); OnClick(aArgs); };
        // The editor sees the mouse over its buttons, in its own coordinates (hints ask it which button is there).
        lControl.MouseMove += (aSender, aArgs) => { Control lSender = (Control)aSender; OnMouseMove(new MouseEventArgs(aArgs.Button, aArgs.Clicks, aArgs.X + lSender.Left, aArgs.Y + lSender.Top, aArgs.Delta)); };
        lControl.MouseLeave += (aSender, aArgs) => OnMouseLeave(aArgs);
        fButtonControls.Add(lControl);
        Controls.Add(lControl);
      }
      MaskBox.BringToFront();
    }

    /// <summary>A click in the text box types there: the editor's Click is its buttons'.</summary>
    protected override void OnMaskBoxClick(EventArgs aArgs) { }

    /// <summary>A hidden text box leaves its display text drawn on the editor, beside its buttons.</summary>
    protected override void OnPaint(PaintEventArgs aArgs)
    {
      base.OnPaint(aArgs);
      if (MaskBox != null && !MaskBox.Visible) TextRenderer.DrawText(aArgs.Graphics, Text, Font, new Rectangle(Padding.Left, 0, Width - Padding.Horizontal, Height), ForeColor, TextFormatFlags.VerticalCenter);
    }

    /// <summary>The text of a button without caption or image.</summary>
    protected virtual string ButtonTextGet(EditorButton aButton) => aButton.GlyphText;

    private void EditorButtonChanged(object aSender, EventArgs aArgs) => PropertiesApply();

    public override Size CalcBestSize()
    {
      Size lSize = base.CalcBestSize();
      foreach (Button lControl in fButtonControls) lSize.Width += lControl.Width;
      return lSize;
    }
  }
}
