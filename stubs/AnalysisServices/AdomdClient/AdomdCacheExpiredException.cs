// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdCacheExpiredException, thrown when a cached metadata object is no longer valid.
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>Thrown when a cached metadata object is no longer valid.</summary>
    [Serializable]
    public sealed class AdomdCacheExpiredException : AdomdException
    {
        /// <summary>Creates the exception without a message.</summary>
        public AdomdCacheExpiredException()
        {
        }

        /// <summary>Creates the exception with the message.</summary>
        public AdomdCacheExpiredException(string message) : base(message)
        {
        }

        /// <summary>Creates the exception with the message and the inner exception.</summary>
        public AdomdCacheExpiredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        private AdomdCacheExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
