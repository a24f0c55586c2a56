/*
 * Runs an email check on a background worker and returns both the verdict and a message.
 * RunEmailCheck passes the address as the worker argument to EmailCheckWork. That method calls the
 * web-service executor's EmailCheck and packs the result into the worker's Result. RunEmailCheck
 * then unpacks that result, and derived pages also get typed access to the wizard state.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BATDesktopServiceFramework.Proxy;
using FrameworkBase.Utils;

public class EmailCheckPage : FormsFramework.Windows.Forms.Wizards.WizardPage
{
    private System.ComponentModel.IContainer components;

    public EmailCheckPage()
    {
        InitializeComponent();
    }

    protected bool RunEmailCheck(string emailCheckCaption,string email,out string msgStr)
    {
        object
            obj = null;
        FrameworkBase.Utils.DoWorkEventHandlerEx method = new FrameworkBase.Utils.DoWorkEventHandlerEx(EmailCheckWork);
        base.ThreadExecute(emailCheckCaption, method, email, false, out obj);
        // The cast and indexing assume EmailCheckWork's layout: index 0 holds the boxed bool
        // verdict and index 1 holds the message, which may be null.
        object[] results = (object[])obj;
        msgStr = results[1] as string;
        return (bool)results[0];
    }

    protected static void EmailCheckWork(FrameworkBase.Utils.BackgroundWorkerEx sender, System.ComponentModel.DoWorkEventArgs ea)
    {
        int pos = 0;
        string 
            msgStr = null;
        object[] results = new object[2];
        BATDesktopServiceFramework.Proxy.DesktopWebServiceExecutor exec = BATDesktopServiceFramework.Proxy.DesktopWebServiceExecutor.Instance;
        results[pos++] = exec.EmailCheck((string)ea.Argument, out msgStr);
        results[pos++] = msgStr;

        ea.Result = results;
    }

    protected BATDesktop.Windows.Forms.License.Wizard.State.WizardState GetWizardState()
    {
        return (BATDesktop.Windows.Forms.License.Wizard.State.WizardState) base.WizardState;
    }

    protected override void Dispose(bool disposing)
    {
        if ((disposing)
                    && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        this.AutoScaleMode = AutoScaleMode.Font;
    }
}
