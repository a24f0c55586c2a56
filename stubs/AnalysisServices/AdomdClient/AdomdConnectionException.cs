// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdConnectionException, thrown when the connection to the server could not be opened or was lost.
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>Thrown when the connection to the server could not be opened or was lost.</summary>
    [Serializable]
    public sealed class AdomdConnectionException : AdomdException
    {
        /// <summary>Creates the exception without a message.</summary>
        public AdomdConnectionException()
        {
        }

        /// <summary>Creates the exception with the message.</summary>
        public AdomdConnectionException(string message) : base(message)
        {
        }

        /// <summary>Creates the exception with the message and the inner exception.</summary>
        public AdomdConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        private AdomdConnectionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
