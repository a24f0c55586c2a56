using DevExpress.XtraBars;

namespace FormsFramework.Common.Module {
  /// <summary>
  /// The class <see cref="ModuleBarInfo"/> we need for
  /// passing BarManager and/or ModuleBase-Bar info
  /// from MainModuleBase into modules.
  /// Note that all BarItems from ModuleBase is inserted beteen MenuBar and PopUpMenu group
  /// </summary>
  public sealed class ModuleBarInfo {
    #region Private fields

    /// <summary>
    /// All three are set once, in the constructor.
    /// </summary>
    private readonly BarManager _BarManager;
    private readonly BarItemLink _LinkBefore;
    private readonly Bar _MenuBar;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a new instance of the ModulBarInfo class with specified BarManager
    /// </summary>
    /// <param name="aBarManager">Contain ModuleBase BarItems</param>
    public ModuleBarInfo(BarManager aBarManager)
      : this(aBarManager, aBarManager.MainMenu) {
    }

    /// <summary>
    /// Constructs a new instance of the ModulBarInfo class with specified
    /// BarManager and specified item link
    /// </summary>
    /// <param name="aBarManager">Contain ModuleBase BarItems</param>
    /// <param name="aLinkBefore">Insert all BarItems just before specified item link</param>
    public ModuleBarInfo(BarManager aBarManager, BarItemLink aLinkBefore)
      : this(aBarManager, aBarManager.MainMenu, aLinkBefore) {
    }

    /// <summary>
    /// Constructs a new instance of the ModulBarInfo class with specified
    /// BarManager and specified menu bar
    /// </summary>
    /// <param name="aBarManager">Contain ModuleBase BarItems</param>
    /// <param name="aMenuBar">Merge all items to the root it specified menu bar</param>
    public ModuleBarInfo(BarManager aBarManager, Bar aMenuBar)
      : this(aBarManager, aMenuBar, null) {
    }

    /// <summary>
    /// Starts as true; only AllowDrag reads or changes it.
    /// </summary>
    private bool _Drag = true;

    /// <summary>
    /// Constructs a new instance of the ModulBarInfo class with
    /// specified BarManager, specified menu bar and specified item link
    /// </summary>
    /// <param name="aBarManager">Contain ModuleBase BarItems</param>
    /// <param name="aMenuBar">Merge all items to the root it specified menu bar</param>
    /// <param name="aLinkBefore">Insert all BarItems just before specified item link</param>
    public ModuleBarInfo(BarManager aBarManager, Bar aMenuBar, BarItemLink aLinkBefore) {
      // Every other constructor ends here. Those that take no menu bar use aBarManager.MainMenu,
      // so aBarManager must not be null. Those that take no link pass null.
      _BarManager = aBarManager;
      _LinkBefore = aLinkBefore;
      _MenuBar = aMenuBar;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Call to insert BarItem into MenuBar
    /// </summary>
    /// <param name="aBarItem"></param>
    /// <returns>Added BarItemLink</returns>
    public BarItemLink ItemInsert(BarItem aBarItem) {
      // Every item goes next to the same link fixed at construction.
      return _MenuBar.InsertItem(_LinkBefore, aBarItem);
    }

    /// <summary>
    /// Call to remove BarItem from MenuBar
    /// </summary>
    /// <param name="aBarItem"></param>
    public void ItemRemove(BarItem aBarItem) {
      // Only the first link whose Item matches is removed, and the loop stops at once, so it never
      // reads the shifted collection. A later duplicate link stays. An item that is not on the bar
      // is ignored.
      for (int LCount = 0; LCount < _MenuBar.ItemLinks.Count; ++LCount) {
        BarItemLink LLink = _MenuBar.ItemLinks[LCount];

        if (LLink.Item == aBarItem) {
          _MenuBar.RemoveLink(LLink);
          break;
        }
      }
    }

    /// <summary>
    /// Call to insert BarItem into StatusBar
    /// </summary>
    /// <param name="aBarItem"></param>
    /// <returns>Added BarItemLink</returns>
    public BarItemLink StatusBarItemAdd(BarItem aBarItem) {
      // This uses BarManager.StatusBar, so the menu bar and link chosen at construction do not
      // affect status bar items.
      return BarManager.StatusBar.AddItem(aBarItem);
    }

    /// <summary>
    /// Call to remove BarItem from StatusBar
    /// </summary>
    /// <param name="aBarItem"></param>
    public void StatusBarItemRemove(BarItem aBarItem) {
      // Same rule as ItemRemove: only the first matching link is removed, and no match does
      // nothing.
      for (int LCount = 0; LCount < BarManager.StatusBar.ItemLinks.Count; ++LCount) {
        BarItemLink LLink = BarManager.StatusBar.ItemLinks[LCount];

        if (LLink.Item == aBarItem) {
          BarManager.StatusBar.RemoveLink(LLink);
          break;
        }
      }
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Indicates whether user can change order of any MenuItem
    /// </summary>
    public bool AllowDrag {
      get { return _Drag; }
      set { _Drag = value; }
    }

    /// <summary>
    /// Contains Bar manager instance
    /// </summary>
    public BarManager BarManager {
      get { return _BarManager; }
    }

    #endregion
  }
}
