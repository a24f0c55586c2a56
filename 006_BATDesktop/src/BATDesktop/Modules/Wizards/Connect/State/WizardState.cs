/*
 * Keeps the state a connect wizard shares across its pages: a CubeInfoXBO that stays null until
 * assigned, and a completion flag that starts false.
 */
using FormsFramework.Windows.Forms.Wizards;
using BATDesktop.Business;


namespace BATDesktop.Modules.Wizards.Connect.State
{
	public class WizardState : WizardStateBase
	{
		#region Constructor

			public WizardState() : base(false) { }

		#endregion

		#region Properties

			public CubeInfoXBO CubeInfo
			{
				get { return _CubeInfo; }
				set { _CubeInfo = value; }
			}
			private CubeInfoXBO _CubeInfo = null;

			/// <summary>
			/// Reads and writes the field _IsFov, which starts false.
			/// </summary>
			public bool FinishedSuccessfully
			{
				get { return _IsFov; }
				set { _IsFov = value; }
			}
			private bool _IsFov = false;

		#endregion
	}
}
