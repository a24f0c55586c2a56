// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdUnknownResponseException, thrown when the server answered in a form the client does not know.
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>Thrown when the server answered in a form the client does not know.</summary>
    [Serializable]
    public sealed class AdomdUnknownResponseException : AdomdException
    {
        /// <summary>Creates the exception without a message.</summary>
        public AdomdUnknownResponseException()
        {
        }

        /// <summary>Creates the exception with the message.</summary>
        public AdomdUnknownResponseException(string message) : base(message)
        {
        }

        /// <summary>Creates the exception with the message and the inner exception.</summary>
        public AdomdUnknownResponseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        private AdomdUnknownResponseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
