/*
 * Decides which cube of a local cube source to open, doing all of the work in the constructor. It
 * first tests the source and then loads its cube list, both through ThreadExecute against the
 * parent control. A failed test or an empty list gives LocalCubesNotFound, and a single cube is
 * written into the cube info as Completed without building any controls. Only with several cubes
 * is the grid built so the user can pick one, giving Selected or Canceled, which callers read
 * through GetOpenResult.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using FormsFramework.Windows.Forms;

using FrameworkBase.Collections;
using FormsFramework.Windows.Forms.DMC;

using LorsaZo.Business;
using LorsaZo.Utils;
using BATDesktop.Business;
using FrameworkBase.Utils;

/// <summary>
/// Summary description for LocalCubeOpenForm.
/// </summary>
public sealed class LocalCubeOpenForm : AdvancedForm
{

    #region Private fields

    /// <summary>
    /// Shared with the caller; the chosen cube ID is written into its Cube property.
    /// </summary>
    private CubeInfoXBO _cubeInfo;
    /// <summary>
    /// Starts as Canceled, so closing the form without choosing a cube reports Canceled.
    /// </summary>
    private CubeCheckResult _state;
    private System.ComponentModel.IContainer components;
    private BusinessCollectionDMC DMC;

    #endregion
	
    #region Constructors

    /// <summary>
    /// Creates <see cref="LocalCubeOpenForm"/> instance.
    /// </summary>
    public LocalCubeOpenForm(CubeInfoXBO cubeInfo, Control parentControl)
	{
        _state = CubeCheckResult.Canceled;

        _cubeInfo = cubeInfo;

        Exception ex;
        // Any failed test maps to LocalCubesNotFound, and the form is left without controls.
        if (!TestCube(_cubeInfo, out ex, parentControl))
        {
            _state = CubeCheckResult.LocalCubesNotFound;
            return;
        }

        object result;
        ThreadExecute(parentControl, new DoWorkEventHandlerEx(CubesLoadDoWork), _cubeInfo, false, out result);
        // Casting a null result yields null, and the null check runs before Count, so a missing
        // result is handled without an exception.
        CubeBC cubes = (CubeBC)result;
        if (result == null || cubes.Count == 0)
        {
            _state = CubeCheckResult.LocalCubesNotFound;
            return;
        }

        // A single cube needs no choice: its ID is taken directly and the grid is never built.
        if (cubes.Count == 1)
        {
            // The collection is cast to IList so that its first item can be indexed.
            _cubeInfo.Cube = ((CubeBO)((IList)cubes)[0]).CubeID;
            _state = CubeCheckResult.Completed;
            return;
        }

        InitializeControls();
        DMC.DataSource = cubes;
        DMC.DataBind();
    }

    #endregion

    #region Public Methods

    public CubeCheckResult GetOpenResult()
    {
        return _state;
    }

    #endregion

    #region Private Methods

    private bool TestCube(LorsaZo.Business.Interface.ICubeInfo cubeInfo, out Exception exception, Control parentControl)
    {
        object result;
        // CubeTestDoWork packs its outcome as a two-item array: [0] is the pass flag and [1] is
        // the exception or null.
        ThreadExecute(parentControl, new DoWorkEventHandlerEx(CubeTestDoWork), cubeInfo, false, out result);
        object[] results = (object[])result;
        exception = (Exception)results[1];
        return (bool)results[0];
    }

    private static void CubeTestDoWork(BackgroundWorkerEx bw, System.ComponentModel.DoWorkEventArgs e)
    {
        // An exception thrown by Test is caught and reported as a failed result carrying that
        // exception, so a throwing test still yields the two-item array.
        try
        {
            var arguments = (LorsaZo.Business.Interface.ICubeInfo)e.Argument;
            Exception ex;
            bool passed = arguments.Test(out ex, true);
            e.Result = new object[] { passed, ex };
        }
        catch (Exception lex)
        {
            e.Result = new object [] { false, lex };
        }
    }

    private static void CubesLoadDoWork(BackgroundWorkerEx bw, System.ComponentModel.DoWorkEventArgs e)
    {
        var arguments = (LorsaZo.Business.XML.CubeInfoXBOBase)e.Argument;
        // The result is the cube collection, which the constructor casts to CubeBC.
        e.Result = arguments.CubesBCGet();
    }

    #endregion

    #region Event handlers

    private bool DMCEventButtonClick(FormsFramework.Common.EventArguments.EventArgsBOButtonClick args)
    {

        // OK with no selected row shows an error and keeps the form open. OK with a row stores its
        // cube ID and reports Selected, and Cancel reports Canceled. Other command names fall
        // through with no action.
        switch (args.CommandName )
        {
            case "OK":
                if (DMC.CurrentBusinessObject == null)
                {
                    AdvancedMessageBox.Show(this,
                       LocalizedStrings.LocalCubeOpenFormMessageNoCube(),
                       null,
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error);
                    return true;
                }
                _cubeInfo.Cube = ((CubeBO)DMC.CurrentBusinessObject).CubeID;
                _state = CubeCheckResult.Selected;

                Close();
                break;
            case "Cancel":
                _state  = CubeCheckResult.Canceled;
                Close();
                break;
        }
        return true;
    }

    #endregion

    #region Overrides
    
    /// <summary>
    /// <see cref="Form.Dispose"/> method override. 
    /// </summary>
    /// <param name="disposing">True if call is doing by user, not Garbage Collector.</param>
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

    #endregion

    #region Controls initialization

    private void InitializeControls()
    {
        // The grid layout is read from the named configuration resource in the resource assembly.
        DMC = new BusinessCollectionDMC("Config.LocalCubeOpenForm.DMCCubes.xml", ResourceAssembly);
        SuspendLayout();
        // 
        // _dmcCubes
        // 
        DMC.Location = new System.Drawing.Point(20, 84);
        DMC.Name = "_dmcCubes";
        // Dock Fill makes the grid take the whole client area, so the Location set above has no
        // visible effect.
        DMC.Dock = DockStyle.Fill;
        DMC.TabIndex = 0;
        DMC.EventButtonClick += new FormsFramework.EventHandlerBOButtonClick(DMCEventButtonClick);
        Controls.Add(DMC);
        // 
        // LocalCubeOpenForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(400, 200);
        StartPosition = FormStartPosition.CenterParent;
        ShowInTaskbar = false;
        FormBorderStyle = FormBorderStyle.Fixed3D;
        MinimizeBox = false;
        MaximizeBox = false;
        Name = "LocalCubeOpenForm";
        ResourceID = "LocalCubeOpenForm_Text";
        ResumeLayout(false);
    }

    #endregion

}
