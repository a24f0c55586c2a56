// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdErrorResponseException, an XMLA error answered by the server.
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>The server answered a request with an XMLA error; ErrorCode is the error's HRESULT.</summary>
    [Serializable]
    public sealed class AdomdErrorResponseException : AdomdException
    {
        #region Fields
        private readonly int errorCode;
        private readonly string source;
        #endregion

        /// <summary>Creates the exception with the message; the code is E_FAIL.</summary>
        public AdomdErrorResponseException(string message) : this(message, unchecked((int)0x80004005), null)
        {
        }

        /// <summary>Creates the exception with the message, the XMLA error code and its source.</summary>
        internal AdomdErrorResponseException(string message, int errorCode, string source) : base(message)
        {
            this.errorCode = errorCode;
            this.source = source;
            HResult = errorCode;
        }

        private AdomdErrorResponseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            errorCode = info.GetInt32("ErrorCode");
            source = info.GetString("ErrorSource");
        }

        /// <summary>The XMLA error code (an HRESULT).</summary>
        public int ErrorCode
        {
            get { return errorCode; }
        }

        /// <summary>Where the server raised the error.</summary>
        public override string Source
        {
            get { return source ?? base.Source; }
        }

        /// <summary>Writes the exception with its code.</summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", errorCode);
            info.AddValue("ErrorSource", source);
        }
    }
}
