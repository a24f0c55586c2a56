/*
 * Error report result; adds no members to its base result.
 */
using FrameworkBase.Utils.Security;

namespace BATDesktopServiceFramework.Web.Services.WebMethodResults
{
    public class ErrorLogResult : WebMethodResult
    {
        public ErrorLogResult() : base() { }
        
    }
}
