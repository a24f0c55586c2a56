using System.Windows.Forms;

namespace FormsFramework.Common.Module {
  /// <summary>
  /// Contain information needs for show user module, such as 
  /// visual parent, menu bar insert instance and ready-only flag
  /// </summary>
  public sealed class ModuleShowInfo {
    #region Private fields

    /// <summary>
    /// No member changes these after construction. A different parent or read-only state needs a
    /// new instance.
    /// </summary>
    private ModuleBarInfo _BarInfo;
    private Control _Parent;
    private bool _ReadOnly;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a new instance of the ModuleShowInfo class with specified
    /// Bar info, Parent control and ready-only state
    /// </summary>
    /// <param name="aBarInfo"></param>
    /// <param name="aParent"></param>
    /// <param name="aReadOnly"></param>
    public ModuleShowInfo(ModuleBarInfo aBarInfo, Control aParent, bool aReadOnly) {
      // Nothing is checked here. ModuleBase and ModuleInfo dereference BarInfo and Parent, so both
      // must not be null for a show.
      _BarInfo = aBarInfo;
      _Parent = aParent;
      _ReadOnly = aReadOnly;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Bar info to insert BarItems and BarManager instance
    /// </summary>
    public ModuleBarInfo BarInfo {
      get { return _BarInfo; }
    }

    /// <summary>
    /// Visual parent control, for all user interface elements
    /// </summary>
    public Control Parent {
      get { return _Parent; }
    }

    /// <summary>
    /// Indicates that created module will be ready-only
    /// </summary>
    public bool ReadOnly {
      // Separate from ModuleInfo.ReadOnly; nothing here combines the two.
      get { return _ReadOnly; }
    }

    #endregion
  }
}
