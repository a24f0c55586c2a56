// Stand-in for the AMO core (Microsoft.AnalysisServices): SecurityContext, an established SSPI context.
namespace Microsoft.AnalysisServices
{
    /// <summary>An SSPI context established with the server, and the token size its messages need.</summary>
    internal sealed class SecurityContext
    {
        public SecurityHandle Handle;
        public int MaxTokenSize;

        /// <summary>Wraps the established context handle.</summary>
        internal SecurityContext(SecurityHandle handle, int maxTokenSize)
        {
            Handle = handle;
            MaxTokenSize = maxTokenSize;
        }
    }
}
