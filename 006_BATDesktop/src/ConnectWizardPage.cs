using FormsFramework.Windows.Forms.Wizards;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Base page for the connect wizard's steps, giving typed access to the shared state.
/// </summary>
public class ConnectWizardPage : WizardPage
{
    public ConnectWizardPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The cast throws InvalidCastException if the host wizard carries a different state type.
    /// </summary>
    protected BATDesktop.Modules.Wizards.Connect.State.WizardState GetWizardState()
    {
        return (BATDesktop.Modules.Wizards.Connect.State.WizardState)base.WizardState;
    }

    #region Component Designer

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        this.AutoScaleMode = AutoScaleMode.Font;
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
