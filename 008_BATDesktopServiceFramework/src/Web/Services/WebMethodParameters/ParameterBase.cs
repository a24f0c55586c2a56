using FrameworkBase.Utils;
using FrameworkBase.Utils.Security;

namespace BATDesktopServiceFramework.Web.Services.WebMethodParameters
{
    /// <summary>
    /// Base class for parameters for web service Methods
    /// </summary>
    public class ParameterBase : SecurityParameterBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ParameterBase() : base() {}

        /// <summary>
        /// Selects CryptAlg.None for every parameter type deriving from this class.
        /// </summary>
        protected override CryptAlg CryptAlg { get { return CryptAlg.None; } }
    }
}
