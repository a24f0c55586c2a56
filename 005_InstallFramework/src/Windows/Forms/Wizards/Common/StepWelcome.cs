/*
 * First page of the install wizard. It shows a header formatted with the given version plus an
 * intro text, hides the wizard header band, sets its own left logo and allows the wizard to be
 * closed. Its ID is the fixed welcome value, and the next page is whatever ID the constructor
 * received.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Wizards;

namespace InstallFramework.Windows.Forms.Wizards.Common
{
  /// <summary>
  /// Prvni strana
  /// </summary>
  public class StepWelcome : StepBase
  {
    /// <summary>
    /// PageNext returns this value unchanged, so this page makes no routing choice of its own.
    /// </summary>
    private int _NextPageID;
    private string _version;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblHeader;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblText;

    #region Private methods

    /// <summary>
    /// Inicializace zobrazujicich controlu
    /// </summary>
    private void ControlsInit()
    {
      // The version is the format argument of the header string, so _version must be set before
      // this runs.
      _lblHeader.Text = CustomStringGet("StepWelcome_LBL_Header", _version);
      _lblText.Text = CustomStringGet("StepWelcome_LBL_Text");
    }

    #endregion

    #region Override

    /// <summary>
    /// Inicializace
    /// </summary>
    protected override void ShowProcess()
    {
      base.ShowProcess();

      // The header band is hidden and the page's own left logo is shown instead. StepUpdate turns
      // the header back on.
      Wizard.HeaderVisible = false;
      Wizard.LogoLeft = ImageGet("LogoLeft_StepWelcome.png");

      // Je mozne prerusit 
      Wizard.CanClose = true;
    }

    /// <summary>
    /// ID strany
    /// </summary>
    protected override int ID
    {
      // The fixed value 1000 from WizardStepCommon identifies this page to the wizard.
      get { return (int)WizardStepCommon.wsWelcome; }
    }

    /// <summary>
    /// Nadpis
    /// </summary>
    protected override string PageDescription
    {
      get { return CustomStringGet("StepWelcome_Description"); }
    }

    /// <summary>
    /// Nastavuje dalsi stranu
    /// </summary>
    protected override int PageNext
    {
      get { return _NextPageID; }
    }

    /// <summary>
    /// Titulek strany
    /// </summary>
    protected override string PageTitle
    {
      get { return CustomStringGet("StepWelcome_Title"); }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    public StepWelcome(int aNextPageID, string aVersion)
    {
      InitializeComponent();

      // Assigned before ControlsInit, which reads it for the header text.
      _version = aVersion;
      ControlsInit();

      _NextPageID = aNextPageID;
    }

    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer generated code

    /// <summary>
    /// The labels get resource IDs here, but ControlsInit then overwrites their Text with the
    /// custom strings.
    /// </summary>
    private void InitializeComponent()
    {
      this._lblHeader = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._lblText = new FormsFramework.Windows.Forms.AdvancedLabel();
      this.SuspendLayout();
      // 
      // _lblHeader
      // 
      this._lblHeader.Cursor = System.Windows.Forms.Cursors.Default;
      this._lblHeader.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this._lblHeader.Location = new System.Drawing.Point(0, 20);
      this._lblHeader.Margin = new System.Windows.Forms.Padding(0);
      this._lblHeader.Name = "_lblHeader";
      this._lblHeader.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
      this._lblHeader.Reference = null;
      this._lblHeader.ResourceID = "StepWelcome_LBL_Header";
      this._lblHeader.Size = new System.Drawing.Size(370, 75);
      this._lblHeader.TabIndex = 0;
      // 
      // _lblText
      // 
      this._lblText.Cursor = System.Windows.Forms.Cursors.Default;
      this._lblText.Location = new System.Drawing.Point(0, 103);
      this._lblText.Margin = new System.Windows.Forms.Padding(0);
      this._lblText.Name = "_lblText";
      this._lblText.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
      this._lblText.Reference = null;
      this._lblText.ResourceID = "StepWelcome_LBL_Text";
      this._lblText.Size = new System.Drawing.Size(338, 109);
      this._lblText.TabIndex = 1;
      // 
      // StepWelcome
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._lblText);
      this.Controls.Add(this._lblHeader);
      this.Name = "StepWelcome";
      this.ResumeLayout(false);

    }

    #endregion

    #endregion


  }
}
