using System.Resources;
using System.Windows.Forms;

using FormsFramework.Windows.Utils;
using FormsFramework.Windows.Forms;
using LorsaZo.Model;
using LorsaZo.Utils;
using BATDesktopService.WebApi;
using BATDesktopServiceFramework.Windows.Forms;
using FormsFramework.Services;
using InstallFramework.Utils;


namespace BATDesktopInstall
{
  public static class BATDesktopInstallDefs
  {
    /// <summary>
    /// Parameter name; every reader and writer of this parameter must use this exact string.
    /// </summary>
    public const string PARAMETER_NEW_VERSION = "NewVersion";
  }
}
