/*
 * Exception for data portal errors with no state of its own. Its constructors accept a message, an
 * optional inner exception and an optional ExceptionKind, and each passes them unchanged to
 * ExceptionFramework. The last constructor restores a serialized instance through the base class
 * alone.
 */
using System;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
    [Serializable]
    public class ExceptionOlapDataPortal : ExceptionFramework
    {
        public ExceptionOlapDataPortal()
        {
        }

        public ExceptionOlapDataPortal(String aMessage)
            : base(aMessage)
        {
        }

        public ExceptionOlapDataPortal(String aMessage, ExceptionKind aKind)
            : base(aMessage, aKind)
        {
        }

        public ExceptionOlapDataPortal(String aMessage, Exception eInnerException)
            : base(aMessage, eInnerException)
        {
        }

        public ExceptionOlapDataPortal(String aMessage, Exception eInnerException, ExceptionKind aKind)
            : base(aMessage, eInnerException, aKind)
        {
        }

        /// <summary>
        /// Deserialization constructor; nothing beyond the base class's values is read.
        /// </summary>
        public ExceptionOlapDataPortal(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
            : base(aSerializationInfo, aStreamingContext)
        {
        }
    }
}
