/*
 * Wizard page that collects a name and an email address, binding both boxes to the wizard state's
 * PersonalInfo. On accept it checks the mandatory fields and PersonalInfo.IsValid, then runs the
 * email check. A passed check is remembered in _checkEmail until the email text changes, so
 * repeated accepts of the same address skip the check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorsaZo;
using LorsaZo.Business;
using LorsaZo.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using BATDesktop.Business;

public sealed class PersonalInfoStep : EmailCheckPage
{
  /// <summary>
  /// Set true only after the email check passes; any edit of the email box resets it.
  /// </summary>
  private bool _checkEmail;

	private System.ComponentModel.IContainer components = null;
  private AdvancedLabel _lblName;
  private AdvancedTextEdit _tbName;
  private AdvancedTextEdit _tbEmail;
  private AdvancedLabel _lblEmail;

	public PersonalInfoStep()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();

    MandatoryControlsPrepare(_tbName, _tbEmail);
	}

  private void Initialize()
  {
    // Cleared first because ShowProcess rebinds on every showing.
    _tbName.DataBindings.Clear();
    _tbEmail.DataBindings.Clear();

    _tbName.DataBindings.Add("EditValue", GetWizardState().PersonalInfo, "Name");
    _tbEmail.DataBindings.Add("EditValue", GetWizardState().PersonalInfo, "Email");
  }

	private void _tbEmail_TextChanged(object sender, EventArgs e)
	{
		_checkEmail = false;
	}

	protected override bool AcceptProcess()
	{
		if( !base.AcceptProcess() )
			return false;

		if( !MandatoryControlsCheck() )
			return false;
	
		// Every IsValid failure is reported on the email box, whatever field caused it.
		if( !GetWizardState().PersonalInfo.IsValid )
		{
			ControlErrorShow( _tbEmail, LocalizedStrings.WizardDiscountBadMailAddress() );
			return false;
		}
		else
		{
			string errorMessage;
			// If RunEmailCheck fails, its errorMessage is shown and _checkEmail stays false, so
			// the next accept runs the check again.
			if( !_checkEmail && !RunEmailCheck( LocalizedStrings.WorkingFormEmailValidate(), GetWizardState().PersonalInfo.Email, out errorMessage ) )
			{
				ControlErrorShow( _tbEmail, errorMessage );
				return false;
			}
			_checkEmail = true;
		}

		return true;
	}

	protected override void ShowProcess()
	{
		base.ShowProcess();

		Initialize();
	}

  #region OnWizard

  protected override int ID
  {
    get { return 0; }
  }

  protected override string PageDescription => LocalizedStrings.WizardDiscountStepPersonalInfoDescription();
  /// <summary>
  /// After this page (ID 0), the wizard moves to the page numbered 1.
  /// </summary>
  protected override int PageNext
  {
    get { return 1; }
  }
  
  protected override string PageTitle => LocalizedStrings.WizardDiscountStepPersonalInfoText();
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
    this._lblName = new FormsFramework.Windows.Forms.AdvancedLabel();
    this._tbName = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
    this._tbEmail = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
    this._lblEmail = new FormsFramework.Windows.Forms.AdvancedLabel();
    ((System.ComponentModel.ISupportInitialize)(this._tbName.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this._tbEmail.Properties)).BeginInit();
    this.SuspendLayout();
    // 
    // _lblName
    // 
    this._lblName.IsResourceIDCustom = false;
    this._lblName.Location = new System.Drawing.Point(26, 23);
    this._lblName.Name = "_lblName";
    this._lblName.Reference = null;
    this._lblName.ResourceID = "Wizard_Discount_lblName";
    this._lblName.Size = new System.Drawing.Size(100, 23);
    this._lblName.TabIndex = 0;
    // 
    // _tbName
    // 
    this._tbName.Location = new System.Drawing.Point(132, 20);
    this._tbName.Name = "_tbName";
    this._tbName.Size = new System.Drawing.Size(223, 20);
    this._tbName.TabIndex = 1;
    // 
    // _tbEmail
    // 
    this._tbEmail.Location = new System.Drawing.Point(132, 43);
    this._tbEmail.Name = "_tbEmail";
    this._tbEmail.Size = new System.Drawing.Size(223, 20);
    this._tbEmail.TabIndex = 3;
    this._tbEmail.TextChanged += new System.EventHandler(this._tbEmail_TextChanged);
    // 
    // _lblEmail
    // 
    this._lblEmail.IsResourceIDCustom = false;
    this._lblEmail.Location = new System.Drawing.Point(26, 46);
    this._lblEmail.Name = "_lblEmail";
    this._lblEmail.Reference = null;
    this._lblEmail.ResourceID = "Wizard_Discount_lblEmail";
    this._lblEmail.Size = new System.Drawing.Size(100, 23);
    this._lblEmail.TabIndex = 2;
    // 
    // StepPersonalInfo
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this._tbEmail);
    this.Controls.Add(this._lblEmail);
    this.Controls.Add(this._tbName);
    this.Controls.Add(this._lblName);
    this.Name = "StepPersonalInfo";
    this.Size = new System.Drawing.Size(406, 229);
    ((System.ComponentModel.ISupportInitialize)(this._tbName.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this._tbEmail.Properties)).EndInit();
    this.ResumeLayout(false);

	}
	#endregion
}
