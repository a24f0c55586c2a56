using System;

namespace FormsFramework.Common.Module {
  /// <summary>
  /// Contain information about how and what user module (must be inherited from 
  /// <see cref="ModuleBase"/>) and how have to be bounded.
  /// </summary>
  public class ModuleInfo {
    #region Private fields

    private readonly bool _Enabled;
    private readonly int _ImageIndex;
    private readonly bool _IsAsynchronous;
    private readonly bool _IsDefault;
    /// <summary>
    /// This is the only field that is not readonly. It is created on the first build and reused
    /// after that. Deinitialize hides the module but keeps the instance.
    /// </summary>
    private ModuleBase _Module;
    private readonly Type _ModuleType;
    private readonly string _NameResourceID;
    private readonly bool _ReadOnly;
    private readonly bool _Visible;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a new instance of the ModuleInfo class with specified
    /// name resource id, module type, image index, enabled, ready-only and visible state
    /// </summary>
    /// <param name="aNameResourceID"></param>
    /// <param name="aModuleType"></param>
    /// <param name="aImageIndex"></param>
    /// <param name="aEnabled"></param>
    /// <param name="aReadOnly"></param>
    /// <param name="aVisible"></param>
    public ModuleInfo(string aNameResourceID, Type aModuleType, int aImageIndex, bool aEnabled, bool aReadOnly, bool aVisible)
      : this(aNameResourceID, aModuleType, aImageIndex, aEnabled, aReadOnly, aVisible, false) {
    }

    /// <summary>
    /// Constructs a new instance of the ModuleInfo class with specified
    /// name resource id, module type, image index, enabled, ready-only, visible state and
    /// default state. This module will be display as default if all another modules is unvisible
    /// </summary>
    /// <param name="aNameResourceID"></param>
    /// <param name="aModuleType"></param>
    /// <param name="aImageIndex"></param>
    /// <param name="aEnabled"></param>
    /// <param name="aReadOnly"></param>
    /// <param name="aVisible"></param>
    /// <param name="aIsDefault"></param>
    public ModuleInfo(string aNameResourceID, Type aModuleType, int aImageIndex, bool aEnabled, bool aReadOnly, bool aVisible, bool aIsDefault)
      : this(aNameResourceID, aModuleType, aImageIndex, aEnabled, aReadOnly, aVisible, aIsDefault, false) {
    }

    /// <summary>
    /// Constructs a new instance of the ModuleInfo class with specified
    /// name resource id, module type, image index, enabled, ready-only, visible state,
    /// default state and asynchronous state
    /// </summary>
    /// <param name="aNameResourceID"></param>
    /// <param name="aModuleType"></param>
    /// <param name="aImageIndex"></param>
    /// <param name="aEnabled"></param>
    /// <param name="aReadOnly"></param>
    /// <param name="aVisible"></param>
    /// <param name="aIsDefault"></param>
    /// <param name="aIsAsynchronous"></param>
    public ModuleInfo(string aNameResourceID, Type aModuleType, int aImageIndex, bool aEnabled, bool aReadOnly, bool aVisible, bool aIsDefault, bool aIsAsynchronous) {
      _ImageIndex = aImageIndex;
      _IsAsynchronous = aIsAsynchronous;
      _IsDefault = aIsDefault;
      // Stays null until the first build, so Module returns null before that.
      _Module = null;
      _ModuleType = aModuleType;
      _NameResourceID = aNameResourceID;
      _Enabled = aEnabled;
      _ReadOnly = aReadOnly;
      _Visible = aVisible;
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// This is the one build path for both visible and invisible shows. _ModuleType must derive
    /// from ModuleBase and have a public parameterless constructor, or Activator or the cast
    /// throws.
    /// </summary>
    private void ModuleBuild(ModuleShowInfo aShowInfo, bool aInvisible) {
      if (_Module == null)
        _Module = (ModuleBase) Activator.CreateInstance(_ModuleType);

      // Layout is suspended while parent, dock and z-order change, so there are no layout passes
      // in between. ResumeLayout(false) does not force a layout afterwards.
      Module.SuspendLayout();
      try {
        _Module.Parent = aShowInfo.Parent;
        _Module.Dock = System.Windows.Forms.DockStyle.Fill;
        // Runs before Initialize so that Initialize sees the new parent and bar manager.
        _Module.ShowInfoSet(aShowInfo);
        // Index 0 puts the module on top of the other controls in the parent.
        _Module.Parent.Controls.SetChildIndex(_Module, 0);

        // An invisible build skips Initialize and Select; ModuleInitialize does them later.
        if (!aInvisible) {
          _Module.Initialize();
          _Module.Select();
        }

        // Made visible only after Initialize, so the module never shows before it is initialized.
        _Module.Visible = !aInvisible;
      }
      finally {
        _Module.ResumeLayout(false);
      }
    }

    /// <summary>
    /// Does nothing if the module was never built. The module is hidden before its own Deinitialize
    /// runs. The instance stays cached for the next build.
    /// </summary>
    internal void Deinitialize() {
      if (Module != null) {
        Module.SuspendLayout();
        try {
          Module.Visible = false;
          _Module.Deinitialize();
        }
        finally {
          _Module.ResumeLayout(false);
        }
      }
    }

    internal void ModuleBuild(ModuleShowInfo aShowInfo) {
      ModuleBuild(aShowInfo, false);
    }

    internal void ModuleBuildInvisibale(ModuleShowInfo aShowInfo) {
      ModuleBuild(aShowInfo, true);
    }

    /// <summary>
    /// Finishes a build made by ModuleBuildInvisibale, in the same order as the visible path:
    /// initialize, select, then show. Does nothing if the module was never built.
    /// </summary>
    internal void ModuleInitialize() {
      if (_Module != null) {
        _Module.Initialize();
        Module.Select();

        _Module.Visible = true;
      }

    }

    #endregion

    #region Public properties

    /// <summary>
    /// Indecates that module can display as bar item
    /// </summary>
    public bool Enabled {
      get { return _Enabled; }
    }

    /// <summary>
    /// Indecates that module bar item image list specified index
    /// </summary>
    public int ImageIndex {
      get { return _ImageIndex; }
    }

    /// <summary>
    /// Indicates that tis module may be created asynchronous 
    /// </summary>
    public bool IsAsynchronous {
      get { return _IsAsynchronous; }
    }

    /// <summary>
    /// Indicates that this module will be displayed if allmodule is unvisible
    /// </summary>
    public bool IsDefault {
      get { return _IsDefault; }
    }

    /// <summary>
    /// Return module instance or null if module not buidded now
    /// </summary>
    public ModuleBase Module {
      get { return _Module; }
    }

    /// <summary>
    /// Return module name resource ID
    /// </summary>
    public string NameResourceID {
      get { return _NameResourceID; }
    }

    /// <summary>
    /// Indicates that called module have not edit permision
    /// </summary>
    public bool ReadOnly {
      get { return _ReadOnly; }
    }

    /// <summary>
    /// Indicates that module have visible bar item
    /// </summary>
    public bool Visible {
      get { return _Visible; }
    }

    #endregion
  }
}
