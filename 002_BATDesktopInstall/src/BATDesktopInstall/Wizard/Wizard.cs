/*
 * Defines the activation choices for the serial key page and fixed numeric desktop wizard step IDs
 * starting at 11.
 */
using System.Resources;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using InstallFramework.Utils;

using LorsaZo;
using LorsaZo.Utils;


namespace BATDesktopInstall.Wizard
{
  public enum ActivationType { atEvaluation, atSerialKey }

  public enum WizardStepDesktop 
  { 
    wsdSerialKey = 11, 
    wsdPrerequisites = 12, 
    wsNewVersionCheck = 13, 
    wsLicenseAgreement = 14
 }
}
