using System;
using System.Runtime.Serialization;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// The exception that is thrown when the format of the response from the server is not as expected.
    /// </summary>
    [Serializable]
    public sealed class ResponseFormatException : AmoException
    {
        /// <summary>
        /// Uses a fixed message for an unrecognized server response and keeps the cause as the
        /// inner exception.
        /// </summary>
        internal ResponseFormatException(Exception e) : base(XmlaSR.UnknownServerResponseFormat, e)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ResponseFormatException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ResponseFormatException(string message) : base(message)
        {
        }

        /// <summary>
        /// Deserialization constructor that lets this [Serializable] exception be rebuilt after
        /// serialization. It is private because the class is sealed.
        /// </summary>
        ResponseFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ResponseFormatException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public ResponseFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
