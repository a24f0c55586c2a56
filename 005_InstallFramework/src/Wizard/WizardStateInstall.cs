using System;
using FrameworkBase.Utils;
using InstallFramework.Common;
using FrameworkBase;
using FrameworkBase.Exceptions;
using FormsFramework.Windows.Forms.Wizards;

namespace InstallFramework.Wizard
{
  /// <summary>
  /// Stav wizardu instalace
  /// </summary>
  public abstract class WizardStateInstall : WizardStateBase
  {
    /// <summary>
    /// Initialize.
    /// </summary>
    public virtual void Init()
    {
      // nothing to do
    }

    /// <summary>
    /// Contains value indicating whether will remove existing installation
    /// </summary>
    private bool _IsBeingRemovedOnModify;

    /// <summary>
    /// Indikuje update aktualni
    /// </summary>
    private bool _IsUpdatingCurrent;

    /// <summary>
    /// Indikuje update predchozi
    /// </summary>
    private bool _IsUpdatingPrevious;

    /// <summary>
    /// Indentikuje jestli je povolen RollBack.
    /// </summary>
    private bool _IsRollBackEnabled = true;

    /// <summary>
    /// Indikuje zruseni aktualni instalace pri upgrade.
    /// </summary>
    public bool IsBeingRemovedOnModify
    {
      get { return _IsBeingRemovedOnModify; }
      set { _IsBeingRemovedOnModify = value; }
    }

    /// <summary>
    /// Indikuje, zda je povolen RollBack.
    /// </summary>
    public virtual bool IsRollBackEnabled
    {
      // Rollback is enabled unless a caller turns it off.
      get { return _IsRollBackEnabled; }
      set { _IsRollBackEnabled = value; }
    }

    /// <summary>
    /// Indikuje update aktualni
    /// </summary>
    public bool IsUpdatingCurrent
    {
      get { return _IsUpdatingCurrent; }
      set { _IsUpdatingCurrent = value; }
    }

    /// <summary>
    /// Indikuje update predchozi
    /// </summary>
    public bool IsUpdatingPrevious
    {
      get { return _IsUpdatingPrevious; }
      // The setter is internal, so only this assembly can set it, as StepUpdate does when its page
      // is accepted.
      internal set { _IsUpdatingPrevious = value; }
    }    

    /// <summary>
    /// Version of product the this installation represent.
    /// </summary>
    public virtual Version Version
    {
      get
      {
        // A derived state must override both accessors, because any use of the base version
        // throws.
        throw new ExceptionMustBeOverriden();
      }
      set
      { 
        throw new ExceptionMustBeOverriden();
      }
    }
  }
}
