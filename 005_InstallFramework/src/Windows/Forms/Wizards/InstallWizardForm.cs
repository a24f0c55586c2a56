using System;
using System.Drawing;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Wizards;
using InstallFramework.Common;

namespace InstallFramework.Windows.Forms.Wizards
{
  /// <summary>
  /// Wizard autoinstalleru
  /// </summary>
  public class InstallWizardForm : WizardForm
  {
    /// <summary>
    /// Handler pro bezpecne volani...
    /// </summary>
    /// <param name="aMessage">Zprava</param>
    /// <param name="aButtons">Zobrazovana tlacitka</param>
    /// <param name="aIcon">Ikona</param>
    /// <param name="aMoreInfo">Doplnujici informace</param>
    private delegate void HandlerAdvancedMessageBoxShow(String aMessage, MessageBoxButtons aButtons, MessageBoxIcon aIcon, String aMoreInfo);

    #region Variables

    /// <summary>
    /// This delegate lets Invoke re-enter the four-argument overload on the UI thread.
    /// </summary>
    private HandlerAdvancedMessageBoxShow _handlerMbox;
    #endregion

    #region Override & (re)implementation

    /// <summary>
    /// Zmena cilove stranky pri rollbacku
    /// </summary>
    /// <returns></returns>
    protected override void CurrentPageChangeOnCancel()
    {
      // This cast assumes every page is an InstallWizardPage. Pages that handle a cancel
      // themselves skip the base page change.
      if (!((InstallWizardPage)PageCurrent).HandlesPageChangeOnCancel)
      {
        base.CurrentPageChangeOnCancel();
      }
    }

    /// <summary>
    /// Returns installer assembly
    /// </summary>
    protected override Assembly ResourceAssembly
    {
      get { return InstallFrameworkDefs.FRAMEWORK_ASSEMBLY; }
    }

    #endregion

    #region Constance, Constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    public InstallWizardForm()
      : base()
    {
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="aParent">Parent</param>
    /// <param name="aTitle">Nadpis</param>
    /// <param name="aHeaderImage">Obrazek</param>
    /// <param name="aWizardStateType">Stav wizardu</param>
    public InstallWizardForm(IWin32Window aParent, String aTitle, Image aHeaderImage, Type aWizardStateType)
      : base(aParent, aTitle, aHeaderImage, aWizardStateType)
    {
      // The same delegate is reused for every cross-thread message box, so the call does not
      // allocate a new one.
      _handlerMbox = AdvancedMessageBoxShowSafe;
      StartPosition = FormStartPosition.CenterScreen;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Zobrazi hlasnou nebo informacni zpravu (synchronizovane)
    /// </summary>
    /// <param name="aMessage">Zprava</param>
    /// <param name="aButtons">Tlacitka</param>
    /// <param name="aIcon">Ikona</param>
    public void AdvancedMessageBoxShowSafe(string aMessage, MessageBoxButtons aButtons, MessageBoxIcon aIcon)
    {
      // No additional information is passed with this overload.
      AdvancedMessageBoxShowSafe(aMessage, aButtons, aIcon, null);
    }

    /// <summary>
    /// Zobrazi hlasnou nebo informacni zpravu (synchronizovane)
    /// </summary>
    /// <param name="aMessage">Zprava</param>
    /// <param name="aButtons">Tlacitka</param>
    /// <param name="aIcon">Ikona</param>
    /// <param name="aMoreInfo">Dalsi informace</param>
    public void AdvancedMessageBoxShowSafe(string aMessage, MessageBoxButtons aButtons, MessageBoxIcon aIcon, String aMoreInfo)
    {
      // When called from a worker thread, the call is marshalled to the UI thread. Invoke blocks,
      // so the worker waits until the box is closed.
      if (InvokeRequired)
      {
        Invoke(_handlerMbox, new Object[] { aMessage, aButtons, aIcon, aMoreInfo });
        return;
      }
      // The box is owned by the wizard form, which keeps it in front of the wizard.
      AdvancedMessageBox.Show(this, aMessage, null, aButtons, aIcon, aMoreInfo);
    }

    #endregion
  }
}
