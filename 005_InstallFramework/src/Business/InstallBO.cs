/*
 * Abstract wizard-state base for install business objects; it only forwards to the base
 * constructor.
 */
using FormsFramework.Windows.Forms.Wizards;

namespace InstallFramework.Business
{
	public abstract class InstallBO : WizardStateBO
	{
		#region Constructors

		protected InstallBO() : base()
		{ }

		#endregion
	}
}
