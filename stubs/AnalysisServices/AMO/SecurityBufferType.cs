// Stand-in for the AMO core (Microsoft.AnalysisServices): SecurityBufferType, the SSPI buffer types.
namespace Microsoft.AnalysisServices
{
    /// <summary>The types of SSPI buffers.</summary>
    internal enum SecurityBufferType
    {
        SECBUFFER_DATA = 1,
        SECBUFFER_TOKEN = 2
    }
}
