// Stand-in for DevExpress.XtraEditors.BaseListBoxControl (DevExpress WinForms), built on System.Windows.Forms.ListBox drawn by the owner so that DrawItem handlers can set colours.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors
{
  public class BaseListBoxControl : ListBox, ISupportInitialize
  {
    public BaseListBoxControl() { DrawMode = DrawMode.OwnerDrawFixed; IntegralHeight = false; }

    public new event ListBoxDrawItemEventHandler DrawItem;

    public AppearanceObject Appearance { get; } = new AppearanceObject();
    /// <summary>
    /// HotTrackItems and HighlightedItemStyle are only stored: this stub never highlights the item
    /// under the mouse, as DevExpress does with HotTrackItems.
    /// </summary>
    public virtual bool HotTrackItems { get; set; }
    public HighlightStyle HighlightedItemStyle { get; set; }
    public int LeftCoord { get; set; }
    public int ItemCount => Items.Count;

    public void BeginInit() => BeginUpdate();
    public void EndInit() => EndUpdate();

    /// <summary>The text shown for an item.</summary>
    protected virtual string ItemTextGet(int aIndex) => GetItemText(Items[aIndex]);

    /// <summary>Draws what goes before the text (a check box, an image) and returns the space it takes.</summary>
    protected virtual int ItemGlyphDraw(Graphics aGraphics, Rectangle aBounds, int aIndex) => 0;

    protected override void OnDrawItem(DrawItemEventArgs aArgs)
    {
      if (aArgs.Index < 0 || aArgs.Index >= Items.Count) return;
      bool lSelected = (aArgs.State & DrawItemState.Selected) != 0;
      AppearanceObject lAppearance = new AppearanceObject();
      lAppearance.Assign(Appearance);
      // Selected items take the system highlight colours here, not the skin colours DevExpress
      // uses.
      lAppearance.BackColor = lSelected ? SystemColors.Highlight : Appearance.BackColor.IsEmpty ? BackColor : Appearance.BackColor;
      lAppearance.ForeColor = lSelected ? SystemColors.HighlightText : Appearance.ForeColor.IsEmpty ? ForeColor : Appearance.ForeColor;
      ListBoxDrawItemEventArgs lArgs = new ListBoxDrawItemEventArgs(new GraphicsCache(aArgs.Graphics), lAppearance, aArgs.Bounds, Items[aArgs.Index], aArgs.Index, aArgs.State);
      DrawItem?.Invoke(this, lArgs);
      if (lArgs.Handled) return;
      lAppearance.DrawBackground(lArgs.Cache, aArgs.Bounds);
      int lGlyph = ItemGlyphDraw(aArgs.Graphics, aArgs.Bounds, aArgs.Index);
      Rectangle lText = new Rectangle(aArgs.Bounds.Left + lGlyph + 2, aArgs.Bounds.Top, aArgs.Bounds.Width - lGlyph - 2, aArgs.Bounds.Height);
      TextRenderer.DrawText(aArgs.Graphics, ItemTextGet(aArgs.Index), Font, lText, lAppearance.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
    }
  }
}
