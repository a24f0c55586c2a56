using System.Windows;
using System.Windows.Forms;

using FormsFramework.Windows.Forms;

using LorsaZo.Windows.Forms;
using BATDesktop.Business;
using BATDesktop.Modules.Wizards.Connect.State;

/// <summary>
/// Defines the behavior of the <see cref="ConnectionForm"/>
/// </summary>
/// <remarks>Documented by Dev01, 2008-10-02</remarks>
public sealed partial class ConnectionForm:AdvancedForm {
	#region Members
	/// <summary>
	/// Holds the cube which was chosen by the user in this form.
	/// </summary>
	/// <remarks>Documented by Dev08, 2008-10-03</remarks>
	private CubeInfoXBO cube;

	/// <summary>
	/// True if at least one cube was found when the list was filled.
	/// </summary>
	/// <remarks>Documented by Dev08, 2008-10-23</remarks>
	private bool cubesAvailable;
	#endregion
	#region Constructors
	/// <summary>
	/// Creates a new instance of the <see cref="ConnectionForm"/> 
	/// </summary>
	/// <remarks>Documented by Dev01, 2008-10-02</remarks>
	public ConnectionForm() {
		InitializeComponent();

		// Needs the list box created by InitializeComponent.
		InitCubesList();

		// Translate and fill the action panels
		_apButtons.ResourceAssembly = typeof(AppPaths).Assembly;
		_apButtons.DataBind();

		// Taken after DataBind has filled the panel, so Enter and Escape reach its buttons.
		this.AcceptButton = _apButtons.AcceptButton;
		this.CancelButton = _apButtons.CancelButton;

		_apRightButtons.ResourceAssembly = typeof(AppPaths).Assembly;
		_apRightButtons.DataBind();
	}
	#endregion
	#region Methods

	/// <summary>
	/// Gets the cubes from the config path and adds them to the combo box
	/// </summary>
	/// <remarks>Documented by Dev01, 2008-10-03</remarks>
	private void InitCubesList() {
		CubeInfoList cc = new CubeInfoList();
		cc.Fetch();

		// Suppress repainting while items are added one by one.
		_lbPreviousConnections.BeginUpdate();

		_lbPreviousConnections.Items.Clear();

		// The list box is sorted, so entries appear in display-text order, not fetch order.
		foreach (CubeInfoXBO cube in cc.Values) {
			_lbPreviousConnections.Items.Add(cube);
		}

		_lbPreviousConnections.EndUpdate();

		// If there is at least one cube
		cubesAvailable = (cc.Count > 0);
	}

	/// <summary>
	/// Triggers a Wizard to create a now cube
	/// </summary>
	/// <param name="cube">the cube which was made by the wizard.</param>
	/// <returns>true if cube creation was successfull. false otherwise.</returns>
	/// <remarks>Documented by Dev08, 2008-10-23</remarks>
	internal static bool CreateConnection(IWin32Window parent, out CubeInfoXBO cube) {
		// The out parameter stays null when the wizard is cancelled.
		cube = null;

		using (BATWizardForm wizard = new BATWizardForm(parent, LocalizedStrings.WizardConnectCaption(), null, typeof(WizardState))) {
			// Adapt the standard size because we want a bigger window
			wizard.Size = new System.Drawing.Size(560, 420);

			CubeInfoXBO newCube = new CubeInfoXBO();

			// Set a new cube info that can be filled by the wizard
			((WizardState)wizard.State).CubeInfo = newCube;

			// Add the wizard pages
			wizard.PageAdd(new ConnectionTypeStep(), FormsFramework.Windows.Forms.Wizards.PageType.ptStart);
			wizard.PageAdd(new CubeConnectionPage(), FormsFramework.Windows.Forms.Wizards.PageType.ptNormal);
			wizard.PageAdd(new CubeSelectionPage(), FormsFramework.Windows.Forms.Wizards.PageType.ptNormal);
			wizard.PageAdd(new CubeInfoAliasStep(), FormsFramework.Windows.Forms.Wizards.PageType.ptFinish);

			// Start the wizard
			wizard.ShowDialog(parent);

			// The ShowDialog result is not checked; only the state flag decides success.
			if (((WizardState)wizard.State).FinishedSuccessfully) {
				//Use the cube from the wizard
				cube = ((CubeInfoXBO)((WizardState)wizard.State).CubeInfo.Clone());

				// Clear the file path so that the next save will create a new cube
				cube.XmlFilePath = null;

				// Return if the Cube-Creation was successfull
				return true;
			}
		}

		// Cube Creation was canceled by the user or failed because of any reason
		return false;
	}

	/// <summary>
	/// Triggers a Wizard to edit an existing cube
	/// </summary>
	/// <param name="cube">the cube which was edited by the wizard.</param>
	/// <returns>true if cube editing was successfull, false otherwise.</returns>
	internal static bool EditConnection(IWin32Window parent, ref CubeInfoXBO cube) {
		// The wizard edits a clone, so cancelling leaves the caller's cube untouched. The file
		// path is carried over so a save goes to the existing file.
		using (BATWizardForm wizard = new BATWizardForm(parent, LocalizedStrings.WizardConnectCaption(), null, typeof(WizardState))) {
			// Adapt the standard size because we want a bigger window
			wizard.Size = new System.Drawing.Size(560, 420);

			((WizardState)wizard.State).CubeInfo = (CubeInfoXBO)cube.Clone();
			((WizardState)wizard.State).CubeInfo.XmlFilePath = cube.XmlFilePath;

			// Add the wizard pages
			wizard.PageAdd(new ConnectionTypeStep(), FormsFramework.Windows.Forms.Wizards.PageType.ptStart);
			wizard.PageAdd(new CubeConnectionPage(), FormsFramework.Windows.Forms.Wizards.PageType.ptNormal);
			// Editing skips the alias step, so cube selection is the finishing page.
			wizard.PageAdd(new CubeSelectionPage(), FormsFramework.Windows.Forms.Wizards.PageType.ptFinish);

			// Start the wizard
			wizard.ShowDialog(parent);

			if (((WizardState)wizard.State).FinishedSuccessfully) {
				// Return if the Cube-Creation was successfull
				cube = ((WizardState)wizard.State).CubeInfo;
				// The caller now holds the edited clone, not the instance it passed in.
				return true;
			}
		}

		// Cube Creation was canceled by the user or failed because of any reason
		return false;
	}
	#endregion
	#region Properties
	/// <summary>
	/// Gives access to the clicked cube
	/// </summary>
	/// <remarks>Documented by Dev01, 2008-10-03</remarks>
	public CubeInfoXBO GetSelectedCubeInfo() {
		// Null until Connect is chosen or the New wizard succeeds.
		return this.cube;
	}

	/// <summary>
	/// If true at least one cube is available and you can connect. If false not.
	/// </summary>
	/// <remarks>Documented by Dev08, 2008-10-23</remarks>
	public bool HasConnections() {
		// Set once in the constructor from the fetched list. Deleting or adding entries in this
		// dialog leaves it unchanged.
		return this.cubesAvailable;
	}
	#endregion
}
