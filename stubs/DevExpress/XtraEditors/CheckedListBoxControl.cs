// Stand-in for DevExpress.XtraEditors.CheckedListBoxControl (DevExpress WinForms), built on System.Windows.Forms.ListBox: each item a CheckedListBoxItem drawn with a check box.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
  public class CheckedListBoxControl : BaseListBoxControl
  {
    private const int BoxSize = 13;

    public CheckedListBoxControl()
    {
      Items.CollectionChanged += (aSender, aArgs) => ItemsShow();
    }

    public event Controls.ItemCheckEventHandler ItemCheck;

    public new CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
    public bool CheckOnClick { get; set; }

    public List<CheckedListBoxItem> CheckedItems => Items.FindAll(lItem => lItem.CheckState == CheckState.Checked);

    public List<int> CheckedIndices
    {
      get
      {
        List<int> lIndices = new List<int>();
        for (int i = 0; i < Items.Count; i++) if (Items[i].CheckState == CheckState.Checked) lIndices.Add(i);
        return lIndices;
      }
    }

    public void SetItemChecked(int aIndex, bool aChecked) => SetItemCheckState(aIndex, aChecked ? CheckState.Checked : CheckState.Unchecked);

    public void SetItemCheckState(int aIndex, CheckState aState)
    {
      if (aIndex < 0 || aIndex >= Items.Count || Items[aIndex].CheckState == aState) return;
      Items[aIndex].CheckState = aState;
      Invalidate();
      ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(aIndex, aState));
    }

    private void ItemsShow()
    {
      base.Items.Clear();
      foreach (CheckedListBoxItem lItem in Items) base.Items.Add(lItem);
    }

    protected override int ItemGlyphDraw(Graphics aGraphics, Rectangle aBounds, int aIndex)
    {
      CheckedListBoxItem lItem = Items[aIndex];
      Rectangle lBox = new Rectangle(aBounds.Left + 2, aBounds.Top + (aBounds.Height - BoxSize) / 2, BoxSize, BoxSize);
      // An Indeterminate item gets an empty box here, drawn as unchecked; DevExpress draws it
      // grayed.
      ButtonState lState = lItem.CheckState == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal;
      if (!lItem.Enabled) lState |= ButtonState.Inactive;
      ControlPaint.DrawCheckBox(aGraphics, lBox, lState);
      return BoxSize + 4;
    }

    protected override void OnMouseClick(MouseEventArgs aArgs)
    {
      base.OnMouseClick(aArgs);
      int lIndex = IndexFromPoint(aArgs.Location);
      if (lIndex < 0 || !Items[lIndex].Enabled) return;
      if (CheckOnClick || aArgs.X < BoxSize + 4)
        SetItemChecked(lIndex, Items[lIndex].CheckState != CheckState.Checked);
    }

    protected override void OnKeyPress(KeyPressEventArgs aArgs)
    {
      base.OnKeyPress(aArgs);
      if (aArgs.KeyChar == ' ' && SelectedIndex >= 0 && Items[SelectedIndex].Enabled) SetItemChecked(SelectedIndex, Items[SelectedIndex].CheckState != CheckState.Checked);
    }
  }
}
