/*
 * Provides a tab control that can show a right-click popup menu with a single localized Close
 * item. Clicking that item raises EventPageCloseClick. The menu and the BarManagerHolder are both
 * created lazily from the BarManager property. When ShowPopupMenu is true, BarManager therefore
 * has to be assigned before the first right-click. Language updates reach the holder while layout
 * is suspended, and Dispose releases the holder and the menu if they were created.
 */
namespace FormsFramework.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Drawing;
  using System.Reflection;
  using DevExpress.XtraTab;
  using DevExpress.XtraBars;


  using FormsFramework.Common;

  [ToolboxItem(true)]
  public class AdvancedTabControl : DevExpress.XtraTab.XtraTabControl, IMultiLanguage
  {
    /// <summary>
    /// Stays null until the BarManagerHolder getter first runs.
    /// </summary>
    private BarManagerHolder barManagerHolder;
    /// <summary>
    /// Built on the first right-click and reused after that.
    /// </summary>
    private PopupMenu popupMenu;
    private bool showPopupMenu;
    private Assembly resourceAssembly;
    private BarManager barManager;


    #region Public Methods
    public AdvancedTabControl()
    {
      // Resource strings for the menu come from the framework assembly, not from the assembly of
      // the form hosting the control.
      FAssemblySet(typeof(AdvancedTabControl).Assembly);
    }

    #endregion

    #region Events
    /// <summary>
    /// Key for this event in the control's Events list. The key is static, but each control
    /// instance keeps its own handler list.
    /// </summary>
    private static readonly object EventPageCloseClickEventKey = new object();

    public event EventHandler EventPageCloseClick
    {
      add { Events.AddHandler(EventPageCloseClickEventKey, value); }
      remove { Events.RemoveHandler(EventPageCloseClickEventKey, value); }
    }

    /// <summary>
    /// The click details are not used; subscribers receive the control as sender with empty args.
    /// </summary>
    private void BarButtonItemClosePageClick(object sender, ItemClickEventArgs e)
    {
      this.OnClick();
    }


    private void OnClick()
    {
      // The Events indexer returns null when no handler is subscribed, so in that case nothing is
      // raised.
      if (this.Events[EventPageCloseClickEventKey] != null)
      {
        EventHandler eventHandler = (EventHandler)this.Events[EventPageCloseClickEventKey];
        eventHandler(this, System.EventArgs.Empty);
      }
    }

    #endregion

    #region Internal

    /// <summary>
    /// The menu is created on first use. The BarManager current at that moment is the one it binds
    /// to, and later changes to BarManager do not rebuild it. The Close item gets its text through
    /// ResourceID rather than a fixed caption.
    /// </summary>
    private PopupMenu PopupMenu()
    {
      if (this.popupMenu == null)
      {
        this.popupMenu = new PopupMenu(this.BarManager);

        AdvancedBarButtonItem item = this.BarManagerHolder.AdvancedBarButtonItemCreate();
        item.ResourceID = "AdvancedTabControl_PopupMenu_Close";
        item.ItemClick += new ItemClickEventHandler(this.BarButtonItemClosePageClick);
        this.popupMenu.AddItem(item);
      }

      return this.popupMenu;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// The base Dispose sits in finally so it still runs if disposing the holder or the menu
    /// throws.
    /// </summary>
    protected override void Dispose(bool aDisposing)
    {
      try
      {
        if (aDisposing)
        {
          if (this.barManagerHolder != null)
          {
            ((IDisposable)this.barManagerHolder).Dispose();
          }

          if (this.popupMenu != null)
          {
            this.popupMenu.Dispose();
          }
        }
      }
      finally
      {
        base.Dispose(aDisposing);
      }
    }

    /// <summary>
    /// Does nothing until the holder exists, which means before the popup menu has been built no
    /// texts are refreshed.
    /// </summary>
    protected virtual void LanguageUpdate()
    {
      if (this.barManagerHolder != null)
      {
        ((IMultiLanguage)this.barManagerHolder).LanguageUpdate();
      }
    }

    /// <summary>
    /// The base handler runs first, then the menu opens at the cursor. The point is converted to
    /// screen coordinates because ShowPopup expects a screen position.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs aEventArgs)
    {
      base.OnMouseUp(aEventArgs);

      if (this.showPopupMenu && aEventArgs.Button == MouseButtons.Right)
      {
        this.PopupMenu().ShowPopup(this.BarManager, this.PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
      }
    }


    #endregion

    #region Members
    /// <summary>
    /// The holder is built from the BarManager and ResourceAssembly current at first access and is
    /// not rebuilt if they change later.
    /// </summary>
    protected BarManagerHolder BarManagerHolder
    {
      get
      {
        BarManagerHolder result = this.barManagerHolder;

        if (result == null)
        {
          this.barManagerHolder = result = new BarManagerHolder(this.BarManager, this.ResourceAssembly);
        }

        return result;
      }
    }

    protected Assembly ResourceAssembly
    {
      get
      {
        return this.resourceAssembly;
      }
    }

    private void FAssemblySet(Assembly aAssembly)
    {
      this.resourceAssembly = aAssembly;
    }

    [Browsable(false)]
    public virtual BarManager BarManager
    {
      get
      {
        return this.barManager;
      }
      set
      {
        this.barManager = value;
      }
    }

    public bool ShowPopupMenu
    {
      get
      {
        return this.showPopupMenu;
      }
      set
      {
        this.showPopupMenu = value;
      }
    }

    /// <summary>
    /// The conversion casts by numeric value, so TabHeaderShow members must line up with
    /// DefaultBoolean values.
    /// </summary>
    public new TabHeaderShow ShowTabHeader
    {
      get
      {
        return (TabHeaderShow)base.ShowTabHeader;
      }
      set
      {
        base.ShowTabHeader = (DevExpress.Utils.DefaultBoolean)value;
      }
    }

    #region IMultiLanguage

    /// <summary>
    /// Layout is suspended around the update. ResumeLayout(false) then resumes without forcing an
    /// immediate layout pass.
    /// </summary>
    void IMultiLanguage.LanguageUpdate()
    {
      this.SuspendLayout();

      try
      {
        this.LanguageUpdate();
      }
      finally
      {
        this.ResumeLayout(false);
      }
    }

    Assembly IMultiLanguage.ResourceAssembly
    {
      get
      {
        return this.ResourceAssembly;
      }
    }
    #endregion

    #endregion
  }
}
