// Stand-in for the AMO core (Microsoft.AnalysisServices): AmoException, the base of the AMO exceptions.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>The base of the exceptions AMO throws.</summary>
    [Serializable]
    public class AmoException : Exception
    {
        /// <summary>Creates the exception without a message.</summary>
        public AmoException()
        {
        }

        /// <summary>Creates the exception with the message.</summary>
        public AmoException(string message) : base(message)
        {
        }

        /// <summary>Creates the exception with the message and the inner exception.</summary>
        public AmoException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Reads the exception back.</summary>
        protected AmoException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
