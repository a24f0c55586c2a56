/*
 * First connect-wizard page (ID 0, next page 1), where the user chooses between the octLocalCube
 * and octAS connection types. The constructor fills the radio group. ShowProcess selects the entry
 * that matches CubeInfo.ConnectionType in the shared wizard state, and AcceptProcess writes the
 * chosen type back to that same CubeInfo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using LorsaZo;
using OlapFramework.Olap;
using BATDesktop.Business;

public sealed class ConnectionTypeStep : ConnectWizardPage
{
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.RadioGroup _rgConnectionType;
    private AdvancedLabel _lblConnectionType;

    public ConnectionTypeStep()
    {
        this._InitializeComponent();

        // Each item's value is the enum member itself and its caption is the resource string keyed
        // by that member, so ShowProcess and AcceptProcess can cast Value back to
        // OlapConnectionType.
        _rgConnectionType.Properties.Items.Add(new RadioGroupItem(OlapConnectionType.octLocalCube, ResourceUtils.StringGet(OlapConnectionType.octLocalCube, this.ResourceAssembly)));
        _rgConnectionType.Properties.Items.Add(new RadioGroupItem(OlapConnectionType.octAS, ResourceUtils.StringGet(OlapConnectionType.octAS, this.ResourceAssembly)));
    }

    #region Properties

    protected override Int32 ID
    {
        get { return 0; }
    }

    protected override String PageTitle
    {
        get { return LocalizedStrings.WizardConnectStep1Title(); }
    }

    protected override String PageDescription
    {
        get { return LocalizedStrings.WizardConnectStep1Description(); }
    }

    protected override Int32 PageNext
    {
        get { return 1; }
    }

    #endregion

    #region Methods

    protected override void ShowProcess()
    {
        base.ShowProcess();

        // If no item matches, for example octUnknown on a new cube info, the selection is left as
        // it was.
        for (Int32 i = 0; i < _rgConnectionType.Properties.Items.Count; i++)
        {
            if ((OlapConnectionType)_rgConnectionType.Properties.Items[i].Value == this.GetWizardState().CubeInfo.ConnectionType)
            {
                _rgConnectionType.SelectedIndex = i;
                break;
            }
        }
    }

    protected override Boolean AcceptProcess()
    {
        Boolean ret;

        // The base result is taken first but returned only when a type is selected; the connection
        // type is written even when the base returned false.
        ret = base.AcceptProcess();

        CubeInfoXBO cubeInfo;

        cubeInfo = this.GetWizardState().CubeInfo;

        // A new cube info (octUnknown) starts with no item selected: the page is not accepted until one is.
        if (this._rgConnectionType.SelectedIndex < 0)
            return false;

        cubeInfo.ConnectionType = (OlapConnectionType)this._rgConnectionType.Properties.Items[this._rgConnectionType.SelectedIndex].Value;

        return ret;
    }

    #endregion

    #region Dispose

    protected override void Dispose(Boolean disposing)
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

    #region Component Designer generated code

    private void _InitializeComponent()
    {
        this._lblConnectionType = new AdvancedLabel();
        this._rgConnectionType = new DevExpress.XtraEditors.RadioGroup();
        ((System.ComponentModel.ISupportInitialize)(this._rgConnectionType.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // _lblConnectionType
        // 
        this._lblConnectionType.Location = new System.Drawing.Point(52, 37);
        this._lblConnectionType.Name = "_lblConnectionType";
        this._lblConnectionType.ResourceID = "Wizard_Connect_Step1_lblConnectionType_Text";
        this._lblConnectionType.Size = new System.Drawing.Size(359, 20);
        this._lblConnectionType.TabIndex = 1;
        // 
        // _rgConnectionType
        // 
        this._rgConnectionType.Location = new System.Drawing.Point(62, 55);
        this._rgConnectionType.Name = "_rgConnectionType";
        this._rgConnectionType.Properties.Appearance.BackColor = Color.Transparent;
        this._rgConnectionType.Properties.Appearance.Options.UseBackColor = true;
        this._rgConnectionType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this._rgConnectionType.Size = new System.Drawing.Size(359, 65);
        this._rgConnectionType.TabIndex = 1;
        // 
        // Step1
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._lblConnectionType);
        this.Controls.Add(this._rgConnectionType);
        this.Name = "Step1";
        ((System.ComponentModel.ISupportInitialize)(this._rgConnectionType.Properties)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion
}
