// Stand-in for DevExpress.XtraEditors.ControlNavigator (DevExpress WinForms): a row of System.Windows.Forms.Button navigator buttons.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
  public class ControlNavigator : Control
  {
    private readonly ToolTip fToolTip = new ToolTip();

    public ControlNavigator()
    {
      Buttons.Changed += (aSender, aArgs) => ButtonsBuild();
      Size = new Size(240, 24);
      ButtonsBuild();
    }

    public event EventHandler<NavigatorButtonClickEventArgs> ButtonClick;

    public NavigatorButtons Buttons { get; } = new NavigatorButtons();
    public bool ShowToolTips { get => fToolTip.Active; set => fToolTip.Active = value; }
    public BorderStyles BorderStyle { get; set; }
    /// <summary>
    /// BorderStyle and TextLocation are only stored: this stub draws no border and no record text,
    /// which DevExpress shows at TextLocation.
    /// </summary>
    public NavigatorButtonsTextLocation TextLocation { get; set; }
    public INavigatableControl NavigatableControl { get; set; }

    private void ButtonsBuild()
    {
      foreach (Control lControl in Controls) lControl.Dispose();
      Controls.Clear();
      int lLeft = 0;
      foreach (NavigatorButtonBase lButton in Buttons.All) lLeft = ButtonAdd(lButton, (lButton as NavigatorButton)?.Text, lLeft);
      foreach (NavigatorCustomButton lButton in Buttons.CustomButtons) lLeft = ButtonAdd(lButton, null, lLeft);
    }

    private int ButtonAdd(NavigatorButtonBase aButton, string aText, int aLeft)
    {
      if (!aButton.Visible) return aLeft;
      Button lControl = new Button { Bounds = new Rectangle(aLeft, 0, 22, Height), Enabled = aButton.Enabled, Tag = aButton, FlatStyle = FlatStyle.Flat, TabStop = false };
      Image lImage = ImageGet(aButton.ImageIndex);
      if (lImage != null) lControl.Image = lImage; else lControl.Text = aText ?? aButton.Hint;
      fToolTip.SetToolTip(lControl, aButton.Hint);
      lControl.Click += (aSender, aArgs) => ButtonPress((NavigatorButtonBase)((Control)aSender).Tag);
      Controls.Add(lControl);
      return aLeft + 22;
    }

    private Image ImageGet(int aIndex)
    {
      if (aIndex < 0) return null;
      if (Buttons.ImageList is ImageCollection lCollection && aIndex < lCollection.Images.Count) return lCollection.Images[aIndex];
      if (Buttons.ImageList is ImageList lList && aIndex < lList.Images.Count) return lList.Images[aIndex];
      return null;
    }

    private void ButtonPress(NavigatorButtonBase aButton)
    {
      NavigatorButtonClickEventArgs lArgs = new NavigatorButtonClickEventArgs(aButton);
      ButtonClick?.Invoke(this, lArgs);
      if (!lArgs.Handled) aButton.DoClick();
    }
  }
}
