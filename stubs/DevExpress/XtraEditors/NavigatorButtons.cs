// Stand-in for DevExpress.XtraEditors.NavigatorButtons (DevExpress WinForms): the built-in and custom buttons of a ControlNavigator.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
  public class NavigatorButtons
  {
    private int fLockCount;

    public event EventHandler Changed;

    public NavigatorButtons()
    {
      foreach (NavigatorButtonBase lButton in All) lButton.Changed += (aSender, aArgs) => OnChanged();
      CustomButtons.CollectionChanged += (aSender, aArgs) => OnChanged();
    }

    public NavigatorButton First { get; } = new NavigatorButton("|<");
    public NavigatorButton PrevPage { get; } = new NavigatorButton("<<");
    public NavigatorButton Prev { get; } = new NavigatorButton("<");
    public NavigatorButton Next { get; } = new NavigatorButton(">");
    public NavigatorButton NextPage { get; } = new NavigatorButton(">>");
    public NavigatorButton Last { get; } = new NavigatorButton(">|");
    public NavigatorButton Append { get; } = new NavigatorButton("+");
    public NavigatorButton Remove { get; } = new NavigatorButton("-");
    public NavigatorButton Edit { get; } = new NavigatorButton("\u270E");
    public NavigatorButton EndEdit { get; } = new NavigatorButton("\u221A");
    public NavigatorButton CancelEdit { get; } = new NavigatorButton("\u00D7");
    public DXCollection<NavigatorCustomButton> CustomButtons { get; } = new DXCollection<NavigatorCustomButton>();
    public object ImageList { get; set; }

    public NavigatorButton[] All => new[] { First, PrevPage, Prev, Next, NextPage, Last, Append, Remove, Edit, EndEdit, CancelEdit };

    public void BeginUpdate() => fLockCount++;
    public void EndUpdate() { if (fLockCount > 0 && --fLockCount == 0) OnChanged(); }

    private void OnChanged() { if (fLockCount == 0) Changed?.Invoke(this, EventArgs.Empty); }
  }
}
