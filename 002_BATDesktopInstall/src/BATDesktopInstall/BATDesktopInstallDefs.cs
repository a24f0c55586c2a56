/*
 * Holds the name of the install parameter that carries the new version value.
 */
using System.Resources;
using System.Windows.Forms;

using FormsFramework.Windows.Forms;
using LorsaZo.Utils;
using InstallFramework.Utils;


namespace BATDesktopInstall
{
  public static class BATDesktopInstallDefs
  {
    public const string PARAMETER_NEW_VERSION = "NewVersion";
  }
}
