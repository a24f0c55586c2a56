/*
 * Declares a parameterless delegate type that returns a bool.
 */
using BATDesktopServiceFramework.Web.Services.WebMethodParameters;
using BATDesktopServiceFramework.Web.Services.WebMethodResults;

namespace BATDesktopServiceFramework.Proxy
{
    public delegate bool ProxyLoginErrorDelegate();
}
