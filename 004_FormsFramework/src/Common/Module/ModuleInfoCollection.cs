using System;
using System.Collections;
using System.ComponentModel;

namespace FormsFramework.Common.Module {
  /// <summary>
  /// Represents a collection of <see cref="ModuleInfo"/> elements.
  /// </summary>
  [ListBindable(false)]
  public class ModuleInfoCollection : CollectionBase {
    #region Private fields

    private ModuleInfo _Current;
    /// <summary>
    /// This single instance is made by the static constructor; the private constructor stops any
    /// other. All static members work on it.
    /// </summary>
    private static readonly ModuleInfoCollection _Instance;

    #endregion

    #region Static constructor

    /// <summary>
    /// Static constructor of the ModuleInfoCollection class
    /// </summary>
    static ModuleInfoCollection() {
      _Instance = new ModuleInfoCollection();
    }

    #endregion

    #region Private constructor

    /// <summary>
    /// Private constructor of the ModuleInfoCollection class
    /// </summary>
    private ModuleInfoCollection() {
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Contains compares by reference, and Add always passes a new ModuleInfo. So two entries with
    /// the same name resource ID are both kept, and the string indexer returns the first.
    /// </summary>
    private void ItemAdd(ModuleInfo aInfo) {
      if (!List.Contains(aInfo))
        List.Add(aInfo);
    }

    private static void ModuleShow(ModuleInfo aModuleInfo, ModuleShowInfo aShowInfo, bool aInvisible) {
      // Showing the module that is already current does nothing, in both modes.
      if (aModuleInfo == Instance._Current)
        return;

      // A visible show removes the old module first, so only one module is active. A begin show
      // leaves the current module running until ModuleShowEnd.
      if (Instance._Current != null && !aInvisible)
        Instance._Current.Deinitialize();

      if (aInvisible)
        aModuleInfo.ModuleBuildInvisibale(aShowInfo);
      else
        aModuleInfo.ModuleBuild(aShowInfo);

      // Current changes only on a visible show; after ModuleShowBegin it is set by ModuleShowEnd.
      if (!aInvisible)
        Instance._Current = aModuleInfo;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Add module with specified properties to collection
    /// </summary>
    /// <param name="aNameResourceID">Contain Name Resource ID</param>
    /// <param name="aModuleType">Contain module type</param>
    /// <param name="aImageIndex">Contain image index from parent module ImageList. Use -1 for no image</param>
    /// <param name="aEnabled">Indicates that module associated bar will be enabled</param>
    /// <param name="aReadOnly">Indicates that module can be show or hide specified module</param>
    /// <param name="aVisible">Indicates that module associated bar item is Visible</param>
    /// <param name="aIsDefault">Indicates that module will be displayed if any another is not visible</param>
    public static void Add(string aNameResourceID, Type aModuleType, int aImageIndex, bool aEnabled, bool aReadOnly, bool aVisible, bool aIsDefault) {
      Add(aNameResourceID, aModuleType, aImageIndex, aEnabled, aReadOnly, aVisible, aIsDefault, false);
    }

    /// <summary>
    /// Add module with specified properties to collection
    /// </summary>
    /// <param name="aNameResourceID">Contain Name Resource ID</param>
    /// <param name="aModuleType">Contain module type</param>
    /// <param name="aImageIndex">Contain image index from parent module ImageList. Use -1 for no image</param>
    /// <param name="aEnabled">Indicates that module associated bar will be enabled</param>
    /// <param name="aReadOnly">Indicates that module can be show or hide specified module</param>
    /// <param name="aVisible">Indicates that module associated bar item is Visible</param>
    /// <param name="aIsDefault">Indicates that module will be displayed if any another is not visible</param>
    /// <param name="aIsAsynchronous">Indicates that this module may be buidded asynchronous</param>
    public static void Add(string aNameResourceID, Type aModuleType, int aImageIndex, bool aEnabled, bool aReadOnly, bool aVisible, bool aIsDefault, bool aIsAsynchronous) {
      Instance.ItemAdd(new ModuleInfo(aNameResourceID, aModuleType, aImageIndex, aEnabled, aReadOnly, aVisible, aIsDefault, aIsAsynchronous));
    }

    /// <summary>
    /// Call to show specified module
    /// </summary>
    /// <param name="aModuleInfo"></param>
    /// <param name="aShowInfo"></param>
    public static void ModuleShow(ModuleInfo aModuleInfo, ModuleShowInfo aShowInfo) {
      ModuleShow(aModuleInfo, aShowInfo, false);
    }

    /// <summary>
    /// Call to show specified module.
    /// Next you have to call <see cref="ModuleShowEnd"/>
    /// </summary>
    /// <param name="aModuleInfo"></param>
    /// <param name="aShowInfo"></param>
    /// <remarks>This method must be called if any module have been designed as asynchronous</remarks>
    public static void ModuleShowBegin(ModuleInfo aModuleInfo, ModuleShowInfo aShowInfo) {
      ModuleShow(aModuleInfo, aShowInfo, true);
    }

    /// <summary>
    /// Call to end module show. Module will be initialized and selected to work.
    /// </summary>
    /// <param name="aModuleInfo"></param>
    public static void ModuleShowEnd(ModuleInfo aModuleInfo) {
      // Meant to follow ModuleShowBegin for the same info. If that module was never built, it
      // still becomes Current but ModuleInitialize does nothing. aModuleInfo must not be null.
      if (Instance._Current != null)
        Instance._Current.Deinitialize();

      Instance._Current = aModuleInfo;
      aModuleInfo.ModuleInitialize();
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Contains instance to access to ModuleInfo by index and visit items
    /// </summary>
    public ModuleInfo this[int aIndex] {
      // An index out of range throws from the underlying list.
      get { return (ModuleInfo) List[aIndex]; }
    }

    /// <summary>
    /// Contains instance to access to ModuleInfo by Name resource ID
    /// </summary>
    public ModuleInfo this[string aNameResourceID] {
      get {
        // Linear search with ordinal string equality. The first match wins; no match returns null.
        foreach (ModuleInfo LInfo in this) {
          if (LInfo.NameResourceID == aNameResourceID)
            return LInfo;
        }

        return null;
      }
    }

    /// <summary>
    /// Contain instance of currently shown module
    /// </summary>
    public static ModuleInfo Current {
      // Null until the first show ends.
      get { return Instance._Current; }
    }

    /// <summary>
    /// Return a default module info or null if no default item
    /// </summary>
    public static ModuleInfo Default {
      get {
        // The first registered entry marked default wins; null if none is marked.
        foreach (ModuleInfo LInfo in Instance) {
          if (LInfo.IsDefault)
            return LInfo;
        }

        return null;
      }
    }

    /// <summary>
    /// Return module info collection instance
    /// </summary>
    public static ModuleInfoCollection Instance {
      get { return _Instance; }
    }

    #endregion
  }
}
