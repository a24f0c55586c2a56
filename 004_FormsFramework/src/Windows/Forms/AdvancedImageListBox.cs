/*
 * Extends the image list box so that turning hot tracking on hooks its draw and selection-change
 * events. Those events keep a tracked item index and raise EventHotTrackIndexChanged whenever that
 * index changes. While hooked, drawing paints the selected row in system highlight colors and
 * every other row with the control's own appearance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using FormsFramework.Common;

namespace FormsFramework.Windows.Forms
{
  public class AdvancedImageListBox : ImageListBoxControl
  {
    #region fields
    private static readonly object mvEventHotTrackIndexChanged = new object();
    /// <summary>
    /// -1 means no item is tracked yet, so the first index other than -1 passed to
    /// OnSetHotTrackIndex raises the event.
    /// </summary>
    private int m_iHotTrackIndex = -1;
    #endregion

    #region methods
    public AdvancedImageListBox()
      : base()
    {
    }

    #region private
    private void UpdateItems(object sender, ListBoxDrawItemEventArgs e)
    {
      // Only a row drawn in the Selected state that is also at SelectedIndex updates the tracked
      // index; other rows drawn as selected are ignored.
      if (((e.State & DrawItemState.Selected) == DrawItemState.Selected))
      {
        if (e.Index == this.SelectedIndex)
        {
          OnSetHotTrackIndex(e.Index);
        }
      }
      if ((this.SelectedIndex == e.Index))
      {
        e.Appearance.BackColor = SystemColors.Highlight;
        e.Appearance.ForeColor = SystemColors.HighlightText;
      }
      else
      {
        e.Appearance.Assign(this.Appearance);
      }
      // Paints the row background with the colors chosen just above.
      e.Appearance.DrawBackground(e.Cache, e.Bounds);
    }

    private void OnGridSelected(object sender, System.EventArgs e)
    {
      OnSetHotTrackIndex(this.SelectedIndex);
    }

    private void OnHotTrackIndexChanged()
    {
      EventHandler loHandler = (EventHandler)Events[mvEventHotTrackIndexChanged];
      if ((loHandler != null))
      {
        loHandler(this, EventArgs.Empty);
      }
    }

    private void OnSetHotTrackIndex(int aValue)
    {
      // The event is raised only on an actual change, so repeated draws of the same selected row
      // fire it once.
      if (m_iHotTrackIndex != aValue)
      {
        m_iHotTrackIndex = aValue;
        OnHotTrackIndexChanged();
      }
    }
    #endregion
    #endregion

    #region properties
    #region public
    public override bool HotTrackItems
    {
      get
      {
        return base.HotTrackItems;
      }
      set
      {
        bool lbValue = value;
        base.HotTrackItems = lbValue;
        if (lbValue)
        {
          // Both handlers are attached only while hot tracking is on and are detached again when
          // it is turned off.
          this.DrawItem += new ListBoxDrawItemEventHandler(this.UpdateItems);
          this.SelectedIndexChanged += new EventHandler(this.OnGridSelected);
        }
        else
        {
          this.DrawItem -= new ListBoxDrawItemEventHandler(this.UpdateItems);
          this.SelectedIndexChanged -= new EventHandler(this.OnGridSelected);
        }
      }
    }

    public event EventHandler EventHotTrackIndexChanged
    {
      add
      {
        // Handlers are kept in the component's Events list under the static key, which
        // OnHotTrackIndexChanged uses to find them.
        Events.AddHandler(mvEventHotTrackIndexChanged, value);
      }
      remove
      {
        Events.RemoveHandler(mvEventHotTrackIndexChanged, value);
      }
    }
    #endregion
    #endregion
  }
}
