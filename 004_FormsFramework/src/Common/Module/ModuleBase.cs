using FormsFramework.Windows.Forms;

namespace FormsFramework.Common.Module {
  /// <summary>
  /// Base class for all User Modules. If you inherit from this class - you
  /// create User Module
  /// </summary>
  public class ModuleBase : AdvancedUserControl {
    #region Private fields

    private ModuleShowInfo _ShowInfo;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a new instance of the ModuleBase object
    /// </summary>
    /// <param name="aShowInfo"></param>
    protected ModuleBase(ModuleShowInfo aShowInfo) : this() {
      // aShowInfo and its BarInfo must not be null. This keeps the same two values as ShowInfoSet.
      _ShowInfo = aShowInfo;
      BarManager = aShowInfo.BarInfo.BarManager;
    }

    /// <summary>
    /// Constructs a new instance of the ModuleBase object
    /// </summary>
    protected ModuleBase() {
    }

    #endregion

    #region Virtual menthods

    /// <summary>
    /// Call to free system resources. Module will be recreated to build new
    /// </summary>
    protected internal virtual void Deinitialize() {
    }

    /// <summary>
    /// Call to initialize show information such as visual parent, bar manager etc
    /// </summary>
    protected internal virtual void Initialize() {

    }

    /// <summary>
    /// Call to initialize show information such as visual parent, bar manager etc
    /// This method must not be cauld by user, but by <see cref="FormsFramework.Common.Module.ModuleInfo"/> class.
    /// </summary>
    /// <param name="aShowInfo"></param>
    protected internal virtual void ShowInfoSet(ModuleShowInfo aShowInfo) {
      // ModuleInfo calls this on every build. A cached module instance therefore picks up the
      // parent and bar manager of each new show before Initialize runs.
      _ShowInfo = aShowInfo;
      BarManager = aShowInfo.BarInfo.BarManager;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Contains instance of ShowInfo object used during module show
    /// </summary>
    public ModuleShowInfo ShowInfo {
      get { return _ShowInfo; }
    }

    #endregion
  }
}
