/*
 * Wizard page that can store the current connection details under a user-chosen alias. Each time
 * the page is shown, it loads the saved list once, then asks the list for an alias already
 * matching the wizard state's CubeInfo. If one is found, it presets that alias and unticks the
 * remember box; otherwise it ticks the box. It then binds the alias box to CubeInfo. On accept
 * with the box ticked, the typed alias is written into the state. A new alias is saved at once,
 * while an alias held by an entry with different details is overwritten only after a Yes answer.
 * Success sets FinishedSuccessfully.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BATDesktop.Business;
using BATDesktopLicenser.Exceptions;
using LorsaZo.Business;
using LorsaZo.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Exceptions;

public sealed class CubeInfoAliasStep : ConnectWizardPage
{
  /// <summary>
  /// Fetched on the first ShowProcess and reused on later showings of this page, so entries saved
  /// meanwhile elsewhere are not reloaded.
  /// </summary>
  private CubeInfoList _cubeInfoCollection;

	private System.ComponentModel.IContainer components = null;
  private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _chkRememberCubeInfo;
  private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _tbCubeInfoAlias;

	public CubeInfoAliasStep()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();

    MandatoryControlsPrepare(_tbCubeInfoAlias);
	}

	void _chkRememberCubeInfo_CheckedChanged(object sender, EventArgs e)
	{
		// The designer starts the box disabled, so the alias can only be edited while remembering
		// is ticked.
		_tbCubeInfoAlias.Enabled = _chkRememberCubeInfo.Checked;
	}

  /// <summary>
  /// Returns false after telling the user about a handled failure, which keeps the wizard on this
  /// page. Exceptions flagged IsUnknown are rethrown to the caller instead.
  /// </summary>
  private bool CubeInfoSave()
  {
    try
    {
      GetWizardState().CubeInfo.Save();
      
      return true;
    }
    catch (ExceptionXmlBusinessObject ex)
    {
      if (ex.IsUnknown)
        throw;
      
      AdvancedMessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);

      return false;
    }
    catch (ExceptionXmlFileProvider ex)
    {
      if (ex.IsUnknown)
        throw;
      
      AdvancedMessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);

      return false;
    }
    catch (ExceptionLicense)
    {
      // A copy that is neither licensed nor in its trial saves no new connection: the licence box says so.
      using (LicenseMessageBox frm = new LicenseMessageBox())
        frm.ShowDialog(this);

      return false;
    }
  }

  private void Initialize()
  {
    // ShowProcess calls this on every showing, and binding "Text" a second time without clearing
    // would throw.
    _tbCubeInfoAlias.DataBindings.Clear();
    _tbCubeInfoAlias.DataBindings.Add("Text", GetWizardState().CubeInfo, "Alias");
  }

  protected override bool AcceptProcess()
  {
    if (!base.AcceptProcess())
      return false;

    if (!MandatoryControlsCheck())
      return false;

    if (_chkRememberCubeInfo.Checked)
    {
      // The assignment inside the argument stores the typed alias in the state before the lookup,
      // so both the lookup and any later save use it.
      CubeInfoXBO oldCubeInfo = _cubeInfoCollection.GetByAlias(GetWizardState().CubeInfo.Alias = _tbCubeInfoAlias.Text);

      if (oldCubeInfo == null)
      {
        if (!CubeInfoSave())
          return false;
      }
      else if (!oldCubeInfo.IsEquel(GetWizardState().CubeInfo))
      {
        // Same alias but different details: answering No returns false and leaves the user on the
        // page to choose another alias.
        if (AdvancedMessageBox.Show(this,
          LocalizedStrings.WizardConnectStep4Overwrite(), null, 
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          // Takes over the existing entry's XmlFilePath, so the save is tied to the same file as
          // the entry it replaces.
          GetWizardState().CubeInfo.XmlFilePath = oldCubeInfo.XmlFilePath;
          if (!CubeInfoSave())
            return false;
        }
        else
          return false;
      }
    }
     
    // Also reached without saving when the box is unticked or an equal entry already exists. The
    // assignment yields true.
    return GetWizardState().FinishedSuccessfully = true;
  }

  protected override void ShowProcess()
  {
    base.ShowProcess();

    if (_cubeInfoCollection == null)
    {
      _cubeInfoCollection = new CubeInfoList();
      _cubeInfoCollection.Fetch();
    }

    string existingAlias = _cubeInfoCollection.ExistingAliasFind(GetWizardState().CubeInfo);

    // Unticking fires the CheckedChanged handler, which disables the alias box.
    if (!string.IsNullOrEmpty(existingAlias))
    {
      GetWizardState().CubeInfo.Alias = existingAlias;
      _chkRememberCubeInfo.Checked = false;
    }
    else
      _chkRememberCubeInfo.Checked = true;

    // Runs after the alias may have been replaced, so the bound box shows the final value.
    Initialize();
  }

  #region OnWizard

  protected override int ID
  {
    get { return 3; }
  }

  protected override string PageDescription => LocalizedStrings.WizardConnectStep4Description();
  
  protected override string PageTitle => LocalizedStrings.WizardConnectStep4Title();
  
  #endregion

	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
    this._chkRememberCubeInfo = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
    this._tbCubeInfoAlias = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
    ((System.ComponentModel.ISupportInitialize)(this._chkRememberCubeInfo.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this._tbCubeInfoAlias.Properties)).BeginInit();
    this.SuspendLayout();
    // 
    // _chkRememberCubeInfo
    // 
    this._chkRememberCubeInfo.Location = new System.Drawing.Point(52, 17);
    this._chkRememberCubeInfo.Name = "_chkRememberCubeInfo";
    this._chkRememberCubeInfo.ResourceID = "Wizard_Connect_Step4_chkRememberCubeInfo";
    this._chkRememberCubeInfo.Size = new System.Drawing.Size(300, 19);
    this._chkRememberCubeInfo.TabIndex = 0;
    this._chkRememberCubeInfo.CheckedChanged += new System.EventHandler(this._chkRememberCubeInfo_CheckedChanged);
    // 
    // _tbCubeInfoAlias
    // 
    this._tbCubeInfoAlias.Enabled = false;
    this._tbCubeInfoAlias.Location = new System.Drawing.Point(54, 40);
    this._tbCubeInfoAlias.Name = "_tbCubeInfoAlias";
    this._tbCubeInfoAlias.Size = new System.Drawing.Size(440, 20);
    this._tbCubeInfoAlias.TabIndex = 1;
    // 
    // Step3
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this._tbCubeInfoAlias);
    this.Controls.Add(this._chkRememberCubeInfo);
    this.Name = "Step3";
    this.Size = new System.Drawing.Size(444, 268);
    ((System.ComponentModel.ISupportInitialize)(this._chkRememberCubeInfo.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this._tbCubeInfoAlias.Properties)).EndInit();
    this.ResumeLayout(false);

	}
	#endregion
}
