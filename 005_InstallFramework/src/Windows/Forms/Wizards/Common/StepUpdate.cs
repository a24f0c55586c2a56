/*
 * Wizard page offering a choice of what to do when the product may already be installed. It lists
 * the installed versions in a read-only memo and offers a three-item radio group; the choice is
 * written into the wizard state and decides the next page. The constructor stores three target
 * page IDs and fills the controls. ShowProcess remembers the selection on entry so AcceptProcess
 * can tell whether the user changed it, and PageNext maps the selection to one of the stored page
 * IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.Wizards;
using InstallFramework.Common;
using InstallFramework.Wizard;

namespace InstallFramework.Windows.Forms.Wizards.Common
{
  /// <summary>
  /// Zaciktni strana s volbou operace
  /// </summary>
  public class StepUpdate : StepBase
  {
    /// <summary>
    /// These indexes match the order of the three radio items added in InitializeComponent. The
    /// remove item is last, so removing it does not shift the other two.
    /// </summary>
    private const int INDEX_REMOVE = 2;
    private const int INDEX_UPDATE_CURRENT = 1;
    private const int INDEX_UPDATE_PREVIOUS = 0;

    /// <summary>
    /// Target page IDs come from the constructor and are returned by PageNext.
    /// </summary>
    private int _pageInstall;
    private int _pageRemove;
    private int _pageUpdate;
    /// <summary>
    /// Holds the selection at the moment the page was last shown, which AcceptProcess compares
    /// against the current one.
    /// </summary>
    private int _selectedOption;
    /// <summary>
    /// Read when the instance is created, before the constructor body runs, so ControlsInit can
    /// already use it.
    /// </summary>
    private InstallerBase _installer = InstallerBase.Current;

    private IContainer components;
    private AdvancedLabel _lblText;
    private RadioGroup _rgAction;
    private AdvancedLabel _lblAction;
    private AdvancedMemoEdit _memoProducts;

    private bool IsRemoveChosen
    {
      get { return (_rgAction.SelectedIndex == INDEX_REMOVE); }
    }

    private bool IsUpdateCurrentChosen
    {
      // True only when an installation exists. With nothing installed, picking index 1 leaves
      // IsUpdatingCurrent false and PageNext falls through to the install page.
      get { return (_installer.IsInstalled && (_rgAction.SelectedIndex == INDEX_UPDATE_CURRENT)); }
    }

    private bool IsUpdatePreviousChosen
    {
      get { return _rgAction.SelectedIndex == INDEX_UPDATE_PREVIOUS; }
    }

    #region Private methods

    /// <summary>
    /// Inicializace zobrazujicich controlu
    /// </summary>
    private void ControlsInit()
    {
      StringBuilder products = new StringBuilder();
      foreach (Pair<Version, InstallType> version in _installer.InstalledVersions)
      {
        products.AppendLine(String.Format("{0} {1}", _installer.Product, version.First));
      }

      _lblText.Text = CustomStringGet("StepUpdate_lblText");
      _memoProducts.Text = products.ToString();
      _lblAction.Text = CustomStringGet("StepUpdate_lblAction");
      _rgAction.Properties.Items[INDEX_UPDATE_PREVIOUS].Description = CustomStringGet("StepUpdate_Action_UpdateOlder");
      _rgAction.Properties.Items[INDEX_UPDATE_CURRENT].Description = CustomStringGet("StepUpdate_Action_InstallNew");
      _rgAction.Properties.Items[INDEX_REMOVE].Description = CustomStringGet("StepUpdate_Action_RemoveExisting");

      // Without an installation only two items remain, so SelectedIndex never equals INDEX_REMOVE
      // and IsRemoveChosen stays false.
      if (!_installer.IsInstalled)
      {
        // lze volit jen mezi upgrade a install novy
        _rgAction.Properties.Items.RemoveAt(INDEX_REMOVE);
      }
      // Each time the controls are initialised, updating the older installation is preselected.
      _rgAction.SelectedIndex = INDEX_UPDATE_PREVIOUS;
    }

    #endregion

    #region Ovrride methods


    /// <summary>
    /// Nastavi parametry akce strany
    /// </summary>
    /// <returns></returns>
    protected override bool AcceptProcess()
    {
      // If the base check rejects the page, the wizard state is left untouched.
      if (!base.AcceptProcess())
      {
        return false;
      }

      // Nastavime informace 
      WizardState.IsUpdatingPrevious = IsUpdatePreviousChosen;
      WizardState.IsBeingRemovedOnModify = IsRemoveChosen;
      WizardState.IsUpdatingCurrent = IsUpdateCurrentChosen;

      // The installer state is reset only when the option differs from the one shown on entry.
      // Going back and forward without a change keeps what later pages collected.
      if (_selectedOption != _rgAction.SelectedIndex)
      {
        // Reinit state - setitme historii ...
        _installer.State.Init();
      }
      return true;
    }

    /// <summary>
    /// Inicializace zobrazovani
    /// </summary>
    protected override void ShowProcess()
    {
      base.ShowProcess();

      Wizard.LogoLeftVisible = false;
      Wizard.HeaderVisible = true;

      // Recording the selection here marks the baseline for the change check in AcceptProcess.
      _selectedOption = _rgAction.SelectedIndex;
    }
    #endregion

    #region Overrides

    /// <summary>
    /// ID strany
    /// </summary>
    protected override int ID
    {
      get { return (int)WizardStepCommon.wsUpdate; }
    }

    /// <summary>
    /// Nadpis
    /// </summary>
    protected override string PageDescription
    {
      get { return CustomStringGet("StepUpdate_Description"); }
    }

    /// <summary>
    /// Nastavuje dalsi stranu podle volby 
    /// </summary>
    protected override int PageNext
    {
      get
      {
        // Update previous is checked first and remove second. Anything else, including install
        // new, goes to the install page.
        if (IsUpdatePreviousChosen)
        {
          return _pageUpdate;
        }

        if (IsRemoveChosen)
        {
          return _pageRemove;
        }

        return _pageInstall;
      }
    }

    /// <summary>
    /// Titulek strany
    /// </summary>
    protected override string PageTitle
    {
      get { return CustomStringGet("StepUpdate_Title"); }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    public StepUpdate(int aPageUpdate, int aPageInstall, int aPageRemove)
    {
      InitializeComponent();

      _pageInstall = aPageInstall;
      _pageRemove = aPageRemove;
      _pageUpdate = aPageUpdate;

      // Runs after InitializeComponent, so the radio items exist before their descriptions are set
      // and one is removed.
      ControlsInit();
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Ciste pro pouziti
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    ///<summary>
    /// Inicializace komponent
    /// </summary>
    private void InitializeComponent()
    {
      this._lblText = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._rgAction = new DevExpress.XtraEditors.RadioGroup();
      this._lblAction = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._memoProducts = new FormsFramework.Windows.Forms.Editors.AdvancedMemoEdit();
      ((System.ComponentModel.ISupportInitialize)(this._rgAction.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._memoProducts.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // _lblText
      // 
      this._lblText.Cursor = System.Windows.Forms.Cursors.Default;
      this._lblText.IsResourceIDCustom = false;
      this._lblText.Location = new System.Drawing.Point(40, 30);
      this._lblText.Name = "_lblText";
      this._lblText.Reference = null;
      this._lblText.ResourceID = null;
      this._lblText.Size = new System.Drawing.Size(362, 33);
      this._lblText.TabIndex = 0;
      this._lblText.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // _rgAction
      // 
      this._rgAction.Location = new System.Drawing.Point(43, 154);
      this._rgAction.Name = "_rgAction";
      this._rgAction.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(245)))), ((int)(((byte)(241)))));
      this._rgAction.Properties.Appearance.Options.UseBackColor = true;
      this._rgAction.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(),
            new DevExpress.XtraEditors.Controls.RadioGroupItem()});
      this._rgAction.Size = new System.Drawing.Size(359, 77);
      this._rgAction.TabIndex = 1;
      // 
      // _lblAction
      // 
      this._lblAction.Cursor = System.Windows.Forms.Cursors.Default;
      this._lblAction.IsResourceIDCustom = false;
      this._lblAction.Location = new System.Drawing.Point(40, 128);
      this._lblAction.Name = "_lblAction";
      this._lblAction.Reference = null;
      this._lblAction.ResourceID = null;
      this._lblAction.Size = new System.Drawing.Size(362, 23);
      this._lblAction.TabIndex = 2;
      this._lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _memoProducts
      // 
      this._memoProducts.EditValue = "";
      this._memoProducts.Location = new System.Drawing.Point(43, 66);
      this._memoProducts.Name = "_memoProducts";
      this._memoProducts.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(245)))), ((int)(((byte)(241)))));
      this._memoProducts.Properties.Appearance.Options.UseBackColor = true;
      this._memoProducts.Properties.ReadOnly = true;
      this._memoProducts.Size = new System.Drawing.Size(359, 59);
      this._memoProducts.TabIndex = 3;
      // 
      // StepUpdate
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._memoProducts);
      this.Controls.Add(this._lblAction);
      this.Controls.Add(this._rgAction);
      this.Controls.Add(this._lblText);
      this.Name = "StepUpdate";
      ((System.ComponentModel.ISupportInitialize)(this._rgAction.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._memoProducts.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
