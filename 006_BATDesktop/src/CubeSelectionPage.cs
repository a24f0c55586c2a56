/*
 * Wizard page where the user picks the database and the cube for an OLAP connection kept in the
 * wizard state's CubeInfo. ShowProcess copies that CubeInfo into _infoXbo, which every other
 * method reads, so it must run first. For Analysis Services connections it fills and binds the
 * database combo; for local cube files it disables the combo and loads cubes at once. Picking a
 * database writes it to _infoXbo.DB and reloads the cube grid through a background worker.
 * AcceptProcess stores the chosen cube, tests the connection in a worker, and on a finish page
 * saves the info and marks the wizard finished.
 */
using System;
using System.Windows.Forms;

using BATDesktop.Business;

using LorsaZo;
using OlapFramework.Olap;
using LorsaZo.Business;
using LorsaZo.Business.Interface;
using LorsaZo.Business.XML;

using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Wizards;
using FrameworkBase.Utils;

/// <summary>
/// Wizard page to select the database and the cube of the connection
/// </summary>
public sealed class CubeSelectionPage : ConnectWizardPage
{
	#region Atributes
	// Server|File Information for do the connection
	private CubeInfoXBO _infoXbo = null;
	#endregion

	#region Constructor
	/// <summary>
	/// Constructor
	/// </summary>
	public CubeSelectionPage()
	{
		InitializeComponent();
	}
	#endregion
	
	#region Data management
	/// <summary>
	/// Data source management
	/// </summary>
	private void DataBindSource()
	{
		// Fill Database cbo
		_cbDatabase.Properties.BeginUpdate();
		// Needs _infoXbo, which ShowProcess sets before calling this; BeginUpdate/EndUpdate wrap
		// the swap so the combo refreshes once.
		_cbDatabase.Properties.DataSource = this._infoXbo.DatabasesGet();
		_cbDatabase.Properties.DataBind();
		_cbDatabase.Properties.EndUpdate();
	}
	/// <summary>
	/// _cbDatabase_SelectedValueChanged
	/// </summary>
	private void _cbDatabase_CheckedChanged(object sender, System.EventArgs e)
	{
		// Update DB selected
		_infoXbo.DB = (string)_cbDatabase.EditValue;
		// Processes pending UI messages before the cube reload below runs.
		Application.DoEvents();
		// Cubes depend on the database, so the grid is rebuilt for every new selection.
		DataBindDataSource();
	}
	/// <summary>
	/// Get cubes from database selected
	/// </summary>
	private bool GetCubesFromServerDBSelected(
		ICubeInfo cubeInfo,
		out Exception ex)
	{
		object objectResult = null;
		DoWorkEventHandlerEx method = new DoWorkEventHandlerEx(GetCubesFromServerDBSelectedWorkerDoWork);

		// The worker packs its outcome into an object array: slot 0 holds the test result and slot
		// 1 the exception, so errors come back as data rather than being thrown here.
		bool boolResult = ThreadExecute(method, cubeInfo, false, out objectResult);
		object[] listObjectsResult = (object[])objectResult;
		ex = (Exception)listObjectsResult[1];
		return (bool)listObjectsResult[0];
	}
	private static void GetCubesFromServerDBSelectedWorkerDoWork(BackgroundWorkerEx sender, System.ComponentModel.DoWorkEventArgs e)
	{
		// Do process in thread
		ICubeInfo cubeInfo = (ICubeInfo)e.Argument;
		// Any failure from Test is returned through ex and stored in the result array.
		Exception ex = null; bool boolResult = cubeInfo.Test(out ex, true);
		object[] objectResult = new object[2];
		objectResult[0] = boolResult;
		objectResult[1] = ex;
		e.Result = objectResult; return;
	}
	/// <summary>
	/// Bind the database combo to the connection information
	/// </summary>
	private void DataBind()
	{
		// Clearing first keeps a repeat ShowProcess from adding a second binding to the same Text
		// property.
		_cbDatabase.DataBindings.Clear();
		// Two-way binding keeps the combo text and _infoXbo.DB in step.
		_cbDatabase.DataBindings.Add("Text", _infoXbo, "DB");
	}
	private void DataBindDataSource()
	{
		// Unbind
		_dmcCubes.DataUnbind();

		// Update DataSource & DataBind
		object objectResult = null; DoWorkEventHandlerEx method = new DoWorkEventHandlerEx(GetCubesFromServerWorkerDoWork);
		ThreadExecute(method, _infoXbo, false, out objectResult);
		// The cube collection is fetched off the UI thread by GetCubesFromServerWorkerDoWork.
		_dmcCubes.DataSource = (FrameworkBase.Business.IBusinessCollection)objectResult;
		// A null result becomes an empty CubeBC, so the grid still binds and the loop below finds
		// nothing.
		if (_dmcCubes.DataSource == null)
			_dmcCubes.DataSource = new CubeBC();
		_dmcCubes.DataBind();

		// Select Item
		foreach (CubeBO objectValue in ((System.Collections.IDictionary)_dmcCubes.DataSource).Values)
		{
			// Reselects the cube already stored in _infoXbo. If no CubeID matches, nothing is
			// selected and AcceptProcess will ask for a cube.
			if (objectValue.CubeID == _infoXbo.Cube)
			{
				_dmcCubes.BusinessObjectSelect(objectValue);
				break;
			}
		}
	}
	private static void GetCubesFromServerWorkerDoWork(BackgroundWorkerEx sender, System.ComponentModel.DoWorkEventArgs e)
	{
		// Runs on the worker thread with _infoXbo as the argument.
		e.Result = ((CubeInfoXBOBase)e.Argument).CubesBCGet();
	}
	#endregion

	#region ConnectWizardPage Members
	/// <summary>
	/// Accept Process
	/// </summary>
	protected override bool AcceptProcess()
	{
		// Base page checks run first; any failure stops acceptance.
		if (!base.AcceptProcess()) return false;

		// Null when no row is selected, which shows the "no cube" message.
		CubeBO cube = _dmcCubes.CurrentBusinessObject as CubeBO;
		if (cube != null)
			this.GetWizardState().CubeInfo.Cube = cube.CubeID;
		else
		{
			AdvancedMessageBox.Show(
				this,
				LocalizedStrings.WizardConnectStep3MessageNoCube(),
				null,
				MessageBoxButtons.OK,
				MessageBoxIcon.Hand);
			return false;
		}

		// Check if CONNECT PROCESS is activated for construction is MANDATORY
		if (this.GetWizardState().CubeInfo.ConnectionType == OlapConnectionType.octAS)
		{
			// The database is required only for Analysis Services; for local cubes the combo is
			// disabled in ShowProcess.
			if (!base.MandatoryControlsCheck(
				this._cbDatabase)) return false;
		}

		// Test the DB information
		Exception ex; this.Cursor = Cursors.WaitCursor;
		// Tests the chosen database and cube on a worker while the wait cursor shows.
		if (!this.GetCubesFromServerDBSelected(_infoXbo, out ex))
		{
			// The cursor is reset before the error dialog so it does not stay busy.
			this.Cursor = Cursors.Default;
			AdvancedMessageBox.Show(
				this,
				new string[2]
				{
					LocalizedStrings.WizardConnectStep2ErrorCubeCannotConnect(),
					ExceptionUtils.ToStringInternalMessages(ex),
				},
				null,
				MessageBoxButtons.OK,
				MessageBoxIcon.Hand);
			return false;
		}
		this.Cursor = Cursors.Default;

		// If is constructor whe needs save the connection information or change is creation
		if (this.PageType == PageType.ptFinish)
		{
			// Marks the info as changed. It is saved only when an XML file path exists.
			this._infoXbo.DirtyMark();
			if (!String.IsNullOrEmpty(this._infoXbo.XmlFilePath))
				this._infoXbo.Save();
			// The assignment yields true, so success is both recorded in the wizard state and
			// returned.
			return this.GetWizardState().FinishedSuccessfully = true;
		}
			
		// The is all ok see you next page!
		return true;
	}
	/// <summary>
	/// Show Process
	/// </summary>
	protected override void ShowProcess()
	{
		base.ShowProcess();

		// Update Cube
		this._infoXbo = this.GetWizardState().CubeInfo;

		// Validation stuff
		this.ValidatedAndMandatoryControlsClear();
		// Cleared and re-registered on each show, so the combo is never listed twice.
		this.MandatoryControlsPrepare(
			this._cbDatabase);

		switch (this.GetWizardState().CubeInfo.ConnectionType)
		{
			case OlapConnectionType.octAS:
				// Bind the DataSource and DataMember to comboboxs
				this.DataBindSource();
				this.DataBind();
				// With no database selected, the grid gets an empty cube list instead of keeping a
				// null or old source.
				if (_dmcCubes.DataSource == null || _cbDatabase.SelectedItem == null)
				{
					_dmcCubes.DataSource = new CubeBC();
					_dmcCubes.DataBind();
				}
				break;
			case OlapConnectionType.octLocalCube:
				// DB not enabled
				_cbDatabase.Enabled = false;
				// A local cube file has no database choice, so cubes load straight from _infoXbo.
				DataBindDataSource();
				break;
		}

		// Enable Wizard Navigator
		this.Wizard.Actions.Enable(WizardCommand.Accept, true);
	}
	#endregion

	#region Properties
	/// <summary>
	/// ID
	/// </summary>
	protected override int ID
	{
		// Position of this page in the wizard; PageNext below points to page 3.
		get { return 2; }
	}
	/// <summary>
	/// PageDescription
	/// </summary>
	protected override string PageDescription
	{
		get { return LocalizedStrings.WizardConnectStep3Description(); }
	}
	/// <summary>
	/// PageNext
	/// </summary>
	protected override int PageNext
	{
		get { return 3; }
	}
	/// <summary>
	/// PageTitle
	/// </summary>
	protected override string PageTitle
	{
		get { return LocalizedStrings.WizardConnectStep3Title(); }
	}
	#endregion







	#region Mandatory Code
	#region Private Attributes
	/// <summary>
	/// Support for designer.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	private FormsFramework.Windows.Forms.AdvancedLabel _lblCube;
	private FormsFramework.Windows.Forms.AdvancedLabel _lblDatabase;
	private FormsFramework.Windows.Forms.Editors.AdvancedComboBox _cbDatabase;
	/// <summary>
	/// Grid layout comes from the embedded Step3 XML resource passed in InitializeComponent.
	/// </summary>
	private FormsFramework.Windows.Forms.DMC.BusinessCollectionDMC _dmcCubes;
	#endregion

	#region Protected Methods
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}

		base.Dispose(disposing);
	}
	#endregion

	#region Private methods
	#region InitializeComponent
	/// <summary>
	/// InitializeComponent
	/// </summary>
	private void InitializeComponent()
	{
		this._cbDatabase = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
		this._lblCube = new FormsFramework.Windows.Forms.AdvancedLabel();
		this._lblDatabase = new FormsFramework.Windows.Forms.AdvancedLabel();
		this._dmcCubes = new FormsFramework.Windows.Forms.DMC.BusinessCollectionDMC("Modules.Wizards.Connect.Config.Step3.xml", this.ResourceAssembly);
		((System.ComponentModel.ISupportInitialize)(this._cbDatabase.Properties)).BeginInit();
		this.SuspendLayout();
		// 
		// _dmcCubes
		// 
		this._dmcCubes.Location = new System.Drawing.Point(20, 84);
		this._dmcCubes.Name = "_dmcCubes";
		this._dmcCubes.Size = new System.Drawing.Size(510, 175);
		this._dmcCubes.TabIndex = 7;
		// 
		// _cbDatabase
		// 
		this._cbDatabase.Location = new System.Drawing.Point(22, 40);
		this._cbDatabase.Name = "_cbDatabase";
		this._cbDatabase.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
		this._cbDatabase.Properties.DataMember = null;
		this._cbDatabase.Properties.DataSource = null;
		this._cbDatabase.Properties.ReadOnly = false;
		this._cbDatabase.SelectedValue = null;
		this._cbDatabase.Size = new System.Drawing.Size(289, 20);
		this._cbDatabase.TabIndex = 7;
		this._cbDatabase.SelectedValueChanged += new System.EventHandler(_cbDatabase_CheckedChanged);
		this._cbDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
		new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
		// 
		// _lblCube
		// 
		this._lblCube.Cursor = System.Windows.Forms.Cursors.Default;
		this._lblCube.IsResourceIDCustom = false;
		this._lblCube.Location = new System.Drawing.Point(20, 64);
		this._lblCube.Name = "_lblCube";
		this._lblCube.Reference = null;
		this._lblCube.ResourceID = "Wizard_Connect_Step2_lblCube_Text";
		this._lblCube.Size = new System.Drawing.Size(144, 20);
		this._lblCube.TabIndex = 2;
		// 
		// _lblDatabase
		// 
		this._lblDatabase.Cursor = System.Windows.Forms.Cursors.Default;
		this._lblDatabase.IsResourceIDCustom = false;
		this._lblDatabase.Location = new System.Drawing.Point(20, 20);
		this._lblDatabase.Name = "_lblDatabase";
		this._lblDatabase.Reference = null;
		this._lblDatabase.ResourceID = "Wizard_Connect_Step2_lblDatabase_Text";
		this._lblDatabase.Size = new System.Drawing.Size(144, 20);
		this._lblDatabase.TabIndex = 2;
		// 
		// CubeSelectionPage
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this._lblCube);
		this.Controls.Add(this._dmcCubes);
		this.Controls.Add(this._lblDatabase);
		this.Controls.Add(this._cbDatabase);
		this.Name = "Step3";
		this.Size = new System.Drawing.Size(491, 348);
		((System.ComponentModel.ISupportInitialize)(this._cbDatabase.Properties)).EndInit();
		this.ResumeLayout(false);

	}
	#endregion
	#endregion
	#endregion
}
