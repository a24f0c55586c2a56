// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaStreamException, a failure of the stream to the server.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>The stream to the server failed.</summary>
    [Serializable]
    public sealed class XmlaStreamException : AmoException
    {
        /// <summary>Creates the exception with the message.</summary>
        public XmlaStreamException(string message) : base(message)
        {
        }

        /// <summary>Creates the exception from the inner exception.</summary>
        public XmlaStreamException(Exception innerException) : base(innerException.Message, innerException)
        {
        }

        private XmlaStreamException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
