// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdException, the base of the client's exceptions.
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>The base of the exceptions the ADOMD client throws.</summary>
    [Serializable]
    public class AdomdException : Exception
    {
        /// <summary>Creates the exception without a message.</summary>
        public AdomdException()
        {
        }

        /// <summary>Creates the exception with the message.</summary>
        public AdomdException(string message) : base(message)
        {
        }

        /// <summary>Creates the exception with the message and the inner exception.</summary>
        public AdomdException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Reads the exception back.</summary>
        protected AdomdException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
