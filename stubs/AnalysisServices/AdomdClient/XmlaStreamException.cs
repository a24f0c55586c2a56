// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): XmlaStreamException, a failure of the stream an XMLA answer is read from.
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>The stream the XMLA answer is read from failed.</summary>
    [Serializable]
    public sealed class XmlaStreamException : AdomdException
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
