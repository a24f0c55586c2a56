/*
 * A dialog asks an already logged-in user to verify their login through a data control configured
 * from an XML file and bound to a verification business object. When shown, it puts the active
 * user's login into that object and binds it. When the control saves, it takes the ticket from the
 * data portal for the user info type. If that portal is remote, the ticket is copied to every
 * remote data, OLAP and job portal, and the dialog closes with OK. The Exit button asks for
 * confirmation, then sets a flag and exits the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FrameworkBase.Business;
using FrameworkBase.Utils;
using FrameworkBase.Business.DataPortal;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;

namespace LorsaZo.Modules
{
	/// <summary>
	/// This form is using to login verify after login
	/// </summary>
	public class LoginVerifyFormBase : FormsFramework.Windows.Forms.AdvancedForm
	{
		private FormsFramework.Windows.Forms.DMC.BusinessObjectDMC dmcLoginVerify;

		#region Constructor and Destructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		public LoginVerifyFormBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initialize form controls and configuration
		/// </summary>
		private void InitializeComponent()
		{
			dmcLoginVerify = new FormsFramework.Windows.Forms.DMC.BusinessObjectDMC();
			this.SuspendLayout();

			dmcLoginVerify.ConfigurationFile = "Config.LoginVerifyForm.LoginVerifyForm.xml";
			dmcLoginVerify.DataSource = null;
			dmcLoginVerify.Dock = DockStyle.Fill;
			dmcLoginVerify.Location = new Point(0, 0);
			dmcLoginVerify.Name = "_dmcLoginVerify";
			dmcLoginVerify.Size = new Size(320, 94);
			dmcLoginVerify.SizeMode = FormsFramework.SizeMode.Auto;
			dmcLoginVerify.TabIndex = 0;

			dmcLoginVerify.EventAfterSave += new FormsFramework.EventHandlerBOAfter(DmcLoginVerify_AfterSave);
			dmcLoginVerify.EventButtonClick += new FormsFramework.EventHandlerBOButtonClick(delegate(EventArgsBOButtonClick e)
			{
				if ( e.CommandName == "Exit" )
				{
					if ( FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this, ResourceUtils.StringGet("LoginVerifyFormBase_MSG_Question", this.ResourceAssembly), null, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes )
					{
						this.DialogResult = DialogResult.Cancel;
						this.Close();

						Windows.Forms.MideLia.UserChoseExitOnConfirmLogin = true;
						Application.Exit();
					}
				}
				return false;
			});
			this.AutoScaleBaseSize = new Size(5, 14);
			this.ClientSize = new Size(320, 94);
			this.Controls.Add(dmcLoginVerify);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginVerifyFormBase";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResourceID = "LoginVerifyFormBase_lblLoginVerification_Text";

			this.ResumeLayout(false);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Source data for dmc control
		/// </summary>
		protected virtual LorsaZo.Business.LoginVerifyBaseClass DataSource
		{
			// The base getter returns null, so a derived form must override it to supply the
			// verification object that OnShown binds.
			get
			{
				return null;
			}
		}

		#endregion
		
		#region Methods

		/// <summary>
		/// This event is occurred when form is shown
		/// </summary>
		protected override void OnShown(EventArgs aEventArgs)
		{
			base.OnShown(aEventArgs);

			// Layout is suspended while binding, and the finally block resumes it even if binding
			// throws.
			this.SuspendLayout();
			try
			{
				LorsaZo.Business.LoginVerifyBaseClass aData = this.DataSource;
				// The login comes from the active user before binding, so the control shows the
				// current user.
				aData.Login = Windows.Forms.MideLia.ActiveUser.Login;

				dmcLoginVerify.ResourceAssembly = this.ResourceAssembly;
				dmcLoginVerify.DataSource = aData;
				dmcLoginVerify.DataBind();

				// Enter and Escape map to the buttons the control exposes, which are read after
				// binding.
				this.AcceptButton = dmcLoginVerify.AcceptButton;
				this.CancelButton = dmcLoginVerify.CancelButton;
			}
			finally
			{
				this.ResumeLayout(false);
			}
		}
		#endregion

		#region Data

		/// <summary>
		/// Pass the confirmed ticket on to all remote portals and close the form.
		/// </summary>
		/// <param name="e">Saved login verification data</param>
		private void DmcLoginVerify_AfterSave(FormsFramework.Common.EventArguments.EventArgsBOAfter e)
		{
			LorsaZo.Business.LoginVerifyBaseClass aData = (LorsaZo.Business.LoginVerifyBaseClass)e.BusinessObject;

			// A portal is created for the runtime type of the saved user info. Its ticket is
			// passed on only when that portal is remote.
			DataPortalBase aDataPortal = DataPortalFactory.DataPortalCreate(aData.UserInfo.GetType());
			if ( aDataPortal is DataPortalRemote )
			{
				DataPortalTicketTransfer(aDataPortal.Ticket);
				OlapDataPortalTicketTransfer(aDataPortal.Ticket);
				JobPortalTicketTransfer(aDataPortal.Ticket);
			}
			// OK tells the caller that verification succeeded. The Exit path sets Cancel instead.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		/// <summary>
		/// Transfer DataPortal Ticket to all of DataPortal
		/// </summary>
		private void DataPortalTicketTransfer(DataPortalTicket e)
		{
			// Only remote portals receive ticket e. Other portals in the factory keep their own
			// tickets.
			foreach ( DataPortalBase aDataPortal in DataPortalFactory.DataPortals.Values )
			{
				if ( aDataPortal is DataPortalRemote )
				{
					aDataPortal.Ticket = e;
				}
			}
		}
		/// <summary>
		/// Transfer JobPortal Ticket to all of JobPortal
		/// </summary>
		private void JobPortalTicketTransfer(DataPortalTicket e)
		{
			//JobManager
			foreach ( FrameworkBase.Business.JobManager.JobPortalBase aJobPortal in FrameworkBase.Business.JobManager.JobPortalFactory.JobPortals.Values )
			{
				// Non-remote job portals are skipped.
				if ( aJobPortal is FrameworkBase.Business.JobManager.JobPortalRemote )
				{
					aJobPortal.Ticket = e;
				}
			}
		}
		/// <summary>
		/// Transfer OlapDataPortal Ticket to all of OlapDataPortal
		/// </summary>
		private void OlapDataPortalTicketTransfer(DataPortalTicket e)
		{
			//OlapDataPortal
			foreach ( OlapFramework.Olap.DataPortal.OlapDataPortalBase aOlapDataPortal in OlapFramework.Olap.DataPortal.OlapDataPortalFactory.DataPortals.Values )
			{
				// Non-remote OLAP portals are skipped.
				if ( aOlapDataPortal is OlapFramework.Olap.DataPortal.OlapDataPortalRemote )
				{
					aOlapDataPortal.Ticket = e;
				}
			}
		}

		#endregion
	}
}
