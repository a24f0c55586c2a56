/*
 * Shared base for request parameters that adds nothing to SecurityParameterBase.
 */
namespace BATDesktopLicenser.Proxy.Parameters
{
    [System.Serializable]
    public class ParameterBase : FrameworkBase.Utils.Security.SecurityParameterBase
    {
        public ParameterBase()
            : base()
        { }
    }
}
