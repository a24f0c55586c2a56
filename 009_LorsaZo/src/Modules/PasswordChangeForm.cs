namespace LorsaZo.Modules
{
	using System.Windows.Forms;
	using FormsFramework;
	using FormsFramework.Windows.Forms;
	using FormsFramework.Windows.Forms.DMC;
	using FormsFramework.Common.EventArguments;
	using LorsaZo.Business;


	/// <summary>
	/// Formulář uživatele pro změnu nového hesla.
	/// </summary>
	public class PasswordChangeForm : AdvancedForm
	{
		private BusinessObjectDMC _dmcPasswordChange;
		private PasswordChangeClass _passwordChange;


		/// <summary>
		/// Konstruktor formuláře.
		/// </summary>
		/// <param name="aUser">Aktuální přihlášený uživatel.</param>
		private PasswordChangeForm(UserClass aUser)
		{
			InitializeComponent();

			_passwordChange = new PasswordChangeClass(aUser);

			this._dmcPasswordChange.DataSource = _passwordChange;
			this._dmcPasswordChange.DataBind();
			// Only the No command is enabled on the bound control before the dialog opens.
			this._dmcPasswordChange.Actions.Enable(FixedCommand.Cancel);
			
			this.SuspendLayout();
			try
			{
				AcceptButton = this._dmcPasswordChange.AcceptButton;
				CancelButton = this._dmcPasswordChange.CancelButton;
				// The form size comes from the bound control after DataBind, so the dialog fits
				// the layout loaded from the configuration file.
				this.ClientSize = this._dmcPasswordChange.Size;
			}
			finally
			{
				this.ResumeLayout(false);
			}
		}


		/// <summary>
		/// Událost po ukončení ukládání
		/// </summary>
		private void befEventAfterSave(EventArgsBOAfter e)
		{
			// NewPasswordAsk checks for OK; closing through EventClose leaves the result unset, so
			// the caller gets false.
			this.DialogResult = DialogResult.OK;
			Close();
		}


		/// <summary>
		/// Událost po kliknutí na tlačítko Cancel
		/// </summary>
		private void befEventClose(EventArgsBOAfter e)
		{
			Close();
		}


		/// <summary>
		/// Metoda, která z resources načítá nastavení komponent na formuláři.
		/// </summary>
		private void InitializeComponent()
		{
			string file = "Config.PasswordChangeForm.PasswordChangeForm.xml";

			this._dmcPasswordChange = new BusinessObjectDMC(file, this.ResourceAssembly);
			this.SuspendLayout();
			// 
			// _dmcPasswordChange
			// 
			this._dmcPasswordChange.DataSource = null;
			this._dmcPasswordChange.Location = new System.Drawing.Point(0, 0);
			this._dmcPasswordChange.Name = "_dmcPasswordChange";
			this._dmcPasswordChange.Size = new System.Drawing.Size(280, 182);
			this._dmcPasswordChange.SizeMode = SizeMode.Auto;
			this._dmcPasswordChange.TabIndex = 9;
			this._dmcPasswordChange.EventAfterSave += new EventHandlerBOAfter(this.befEventAfterSave);
			this._dmcPasswordChange.EventClose += new EventHandlerBOAfter(this.befEventClose);
			//
			// PasswordChangeForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(280, 182);
			this.Controls.Add(this._dmcPasswordChange);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordChangeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResourceID = "PasswordChangeForm_Text";
			this.ResumeLayout(false);
		}


		#region Public

		/// <summary>
		/// Statická metoda pro vyhodání formuláře a kontrole uživatele
		/// </summary>
		/// <param name="aOwner">Owner okna</param>
		/// <param name="aUser">Uživatel</param>
		/// <param name="aNewPassword">Nové heslo naplnené z formuláře</param>
		/// <returns>True v případě že je heslo změněno v opačném případě false</returns>
		public static bool NewPasswordAsk(IWin32Window aOwner, UserClass aUser, out string aNewPassword)
		{
			// The out value stays null on every path except a confirmed save.
			aNewPassword = null;
			using (PasswordChangeForm form = new PasswordChangeForm(aUser))
			{
				if (form.ShowDialog(aOwner) == DialogResult.OK)
				{
					// Read inside the using block, before the form is disposed.
					aNewPassword = form._passwordChange.PasswordNew;				
					return true;
				}
			}
			return false;
		}

		#endregion
	}	
}
