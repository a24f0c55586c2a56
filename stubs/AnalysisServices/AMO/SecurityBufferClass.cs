// Stand-in for the AMO core (Microsoft.AnalysisServices): SecurityBufferClass, a managed SSPI buffer.
namespace Microsoft.AnalysisServices
{
    /// <summary>A part of a byte array handed to SSPI, with its type.</summary>
    internal sealed class SecurityBufferClass
    {
        public byte[] token;
        public int offset;
        public int size;
        public SecurityBufferType type;

        /// <summary>Points the buffer at the part of the array.</summary>
        public void Set(byte[] token, int offset, int size, SecurityBufferType type)
        {
            this.token = token;
            this.offset = offset;
            this.size = size;
            this.type = type;
        }
    }
}
