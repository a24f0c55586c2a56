/*
 * Wizard page that shows the license text read-only with agree and disagree radio items, and then
 * moves on to the prerequisites step. The Accept command is enabled only while index 0 (agree) is
 * selected. The constructor adds the two items and selects disagree, so Accept starts out
 * disabled. Both ShowProcess and the selection handler re-evaluate Accept, so the command state is
 * correct when the page is shown and after every change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FormsFramework;
using InstallFramework;
using BATDesktopInstall.Wizard.State;

namespace BATDesktopInstall.Wizard
{
	public class StepLicenseAgreement: StepBaseDesktop
	{
    private System.ComponentModel.IContainer components;
    private FormsFramework.Windows.Forms.Editors.AdvancedMemoEdit _tbLicense;
    private DevExpress.XtraEditors.RadioGroup _rgAgree;

    private void RgAgree_SelectedIndexChanged( object aSender, EventArgs aEventArgs )
    {
			// Setting SelectedIndex in the constructor can fire this handler before the page
			// belongs to a wizard, so a null Wizard is skipped.
			if( this.Wizard != null )
      {
        this.Wizard.Actions.Enable( WizardCommand.Accept, _rgAgree.SelectedIndex == 0 );
      }
    }

	  /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
      {
				components.Dispose();
      }
			base.Dispose( disposing );
		}

    protected override void ShowProcess()
    {
      base.ShowProcess();
      // Re-applied on every show, because the wizard's command state is shared between pages.
      this.Wizard.Actions.Enable( WizardCommand.Accept, _rgAgree.SelectedIndex == 0 );
    }
    protected override int ID
    {
      get
      {
        return (int)WizardStepDesktop.wsLicenseAgreement; 
      }
    }

		protected override string PageDescription
		{
			get
      {
        return Strings.StepLicenseAgreement_Description;
			}
		}

		protected override int PageNext
		{
			get
      {
        return (int)WizardStepDesktop.wsdPrerequisites; 
			}
		}

		protected override string PageTitle
		{
			get
      {
        return Strings.StepLicenseAgreement_Title;
			}
		}

		public StepLicenseAgreement()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
      // Item values 0 and 1 line up with SelectedIndex, so index 0 means agree.
      _rgAgree.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem( 0, StringGet( "StepLicenseAgreement_Option_Agree" ) ) );
      _rgAgree.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem( 1, StringGet( "StepLicenseAgreement_Option_Disagree" ) ) );
      // Defaults to disagree, so the user must choose agree explicitly.
      _rgAgree.SelectedIndex = 1;
      _tbLicense.Text = Strings.StepLicenseAgreement_Text; 
		}

    private void InitializeComponent()
		{
      this._rgAgree = new DevExpress.XtraEditors.RadioGroup();
      this._tbLicense = new FormsFramework.Windows.Forms.Editors.AdvancedMemoEdit();
      ( (System.ComponentModel.ISupportInitialize)( this._rgAgree.Properties ) ).BeginInit();
      this.SuspendLayout();
      // 
      // _tbLicense
      // 
      this._tbLicense.Location = new System.Drawing.Point( 12, 10 );
      this._tbLicense.Name = "_tbLicense";
      this._tbLicense.Size = new System.Drawing.Size( 480, 200 );
      this._tbLicense.Properties.ReadOnly = true;
      this._tbLicense.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      // 
      // _rgAgree
      // 
      this._rgAgree.Location = new System.Drawing.Point( 10, 215 );
      this._rgAgree.Name = "_rgAgree";
      this._rgAgree.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._rgAgree.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this._rgAgree.Size = new System.Drawing.Size( 250, 50 );
      this._rgAgree.TabIndex = 3;
      this._rgAgree.SelectedIndexChanged += new System.EventHandler( RgAgree_SelectedIndexChanged );
      // 
      // StepLicenseAgreement
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this._rgAgree );
      this.Controls.Add( this._tbLicense );
      this.Name = "StepLicenseAgreement";
      ( (System.ComponentModel.ISupportInitialize)( this._rgAgree.Properties ) ).EndInit();
      this.ResumeLayout( false );

		}
	}
}
