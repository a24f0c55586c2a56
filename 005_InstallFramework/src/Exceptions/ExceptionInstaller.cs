using System;

namespace InstallFramework.Exceptions
{
    /// <summary>
    /// Exception that might arise during the Installer components accomplishment
    /// </summary>
    public class ExceptionInstaller : FrameworkBase.Exceptions.ExceptionFramework
    {
        /// <summary>
        /// Builds an installer exception
        /// </summary>
        /// <param name="aMessage">Exception message</param>
        public ExceptionInstaller(String aMessage) :
            this(aMessage, null)
        { }

        /// <summary>
        /// Builds an installer exception
        /// </summary>
        /// <param name="aMessage">Exception message</param>
        /// <param name="aInner">Inner exception</param>
        public ExceptionInstaller(String aMessage, Exception aInner) :
            base(aMessage, aInner)
        { }

        /// <summary>
        /// Builds an installer exception
        /// </summary>
        /// <param name="aMessage">Exception message</param>
        /// <param name="aKind">Kind of exception</param>
        public ExceptionInstaller(String aMessage, FrameworkBase.Exceptions.ExceptionKind aKind) :
            this(aMessage, null, aKind)
        { }

        /// <summary>
        /// Builds an installer exception
        /// </summary>
        /// <param name="aMessage">Exception message</param>
        /// <param name="aInner">Inner exception</param>
        /// <param name="aKind">Kind of exception</param>
        public ExceptionInstaller(String aMessage, Exception aInner, FrameworkBase.Exceptions.ExceptionKind aKind) :
            base(aMessage, aInner, aKind)
        { }
    }
}
