/*
 * Dialog that asks for a report password. The constructor binds a BusinessObjectDMC control to a
 * PasswordClass instance. The control's save and close events set the dialog result and close the
 * form, and the caller reads Password afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LorsaZo.Business;

namespace LorsaZo.Viewer
{
	/// <summary>
	/// Форма ввода пароля отчета
	/// </summary>
	public partial class PasswordForm : FormsFramework.Windows.Forms.AdvancedForm
	{
        //данные для пароля
        readonly PasswordClass password = new PasswordClass();

		/// <summary>
		/// Конструктор
		/// </summary>
		public PasswordForm()
		{
			InitializeComponent();

			// The resource assembly and DataSource are assigned before DataBind, so the binding
			// works on the password object with the form's resources.
			this._dmcPassword.ResourceAssembly = this.ResourceAssembly;
			this._dmcPassword.DataSource = password;
			this._dmcPassword.DataBind();

			this.AcceptButton = this._dmcPassword.AcceptButton;
			this.CancelButton = this._dmcPassword.CancelButton;

			this.ClientSize = this._dmcPassword.Size;

			this._dmcPassword.Actions.Enable(FormsFramework.FixedCommand.Save);
		}

		//нажатие кнопки "ОК"
		private void _dmcPassword_EventAfterSave(FormsFramework.Common.EventArguments.EventArgsBOAfter e)
		{
			this.DialogResult = DialogResult.OK;

			this.Close();
		}

		//нажатие кнопки "Отмена"
		private void _dmcPassword_EventClose(FormsFramework.Common.EventArguments.EventArgsBOAfter e)
		{
			this.DialogResult = DialogResult.Cancel;

			this.Close();
		}

		//пароль
		public String Password
		{
			// Returns whatever the bound PasswordClass holds, even when the form was closed with
			// Cancel, so callers should check DialogResult first.
			get { return this.password.Password; }
		}

	}
}
