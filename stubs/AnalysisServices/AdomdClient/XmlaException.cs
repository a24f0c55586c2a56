// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): XmlaException, a fault of the XMLA protocol.
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>A fault of the XMLA protocol (a SOAP fault, a malformed request).</summary>
    [Serializable]
    public sealed class XmlaException : AdomdException
    {
        /// <summary>Creates the exception with the message.</summary>
        public XmlaException(string message) : base(message)
        {
        }

        private XmlaException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
