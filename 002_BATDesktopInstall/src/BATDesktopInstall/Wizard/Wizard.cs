using System.Resources;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using FrameworkBase;
using FrameworkBase.Utils;
using CryptoFramework;
using FormsFramework.Windows.Forms;
using InstallFramework.Utils;

using LorsaZo;
using LorsaZo.Utils;
using LorsaZo.WebApi;
using BATDesktopServiceFramework.Windows.Forms;
using BATDesktopInstall.Utils;
using BATDesktopService.WebApi;


namespace BATDesktopInstall.Wizard
{
  /// <summary>
  /// Radio item values; labels are looked up in resources by these.
  /// </summary>
  public enum ActivationType { atEvaluation, atSerialKey }

  /// <summary>
  /// The numbers are the IDs pages report, such as 11 for the key step.
  /// </summary>
  public enum WizardStepDesktop 
  { 
    wsdSerialKey = 11, 
    wsdPrerequisites = 12, 
    wsNewVersionCheck = 13, 
    wsLicenseAgreement = 14
 }
}
