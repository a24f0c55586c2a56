// Stand-in for DevExpress.XtraEditors.ViewInfo.TrackBarViewInfo (DevExpress WinForms): where the track line and thumb of a TrackBarControl lie.
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class TrackBarViewInfo : BaseEditViewInfo
  {
    /// <summary>
    /// Fixed pixel sizes here; DevExpress takes the track and thumb geometry from the active skin.
    /// </summary>
    private const int ThumbLength = 11, Margin = 13;

    public TrackBarViewInfo(RepositoryItem aItem) : base(aItem) { }

    public new RepositoryItemTrackBar Item => (RepositoryItemTrackBar)base.Item;

    /// <summary>The track line; for a vertical bar the maximum is at the top.</summary>
    public Rectangle TrackLineRect
    {
      get
      {
        Rectangle lBounds = Bounds;
        return Item.Orientation == System.Windows.Forms.Orientation.Horizontal
          ? new Rectangle(lBounds.Left + Margin, lBounds.Top + 8, lBounds.Width - 2 * Margin, 4)
          : new Rectangle(lBounds.Left + 8, lBounds.Top + Margin, 4, lBounds.Height - 2 * Margin);
      }
    }

    public Rectangle ThumbBounds
    {
      get
      {
        Rectangle lLine = TrackLineRect;
        int lRange = Item.Maximum - Item.Minimum;
        int lValue = OwnerEdit is TrackBarControl lEdit ? lEdit.Value : Item.Minimum;
        double lRatio = lRange <= 0 ? 0 : (double)(lValue - Item.Minimum) / lRange;
        return Item.Orientation == System.Windows.Forms.Orientation.Horizontal
          ? new Rectangle(lLine.Left + (int)(lRatio * lLine.Width) - ThumbLength / 2, lLine.Top - 6, ThumbLength, 20)
          : new Rectangle(lLine.Left - 6, lLine.Bottom - (int)(lRatio * lLine.Height) - ThumbLength / 2, 20, ThumbLength);
      }
    }
  }
}
