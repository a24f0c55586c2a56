/*
 * Metadata exception type with no extra state. Each constructor forwards its message, inner
 * exception and ExceptionKind unchanged to ExceptionFramework, and the serialization constructor
 * defers completely to the base class.
 */
using System;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionOlapMetadataBase : ExceptionFramework
	{
		public ExceptionOlapMetadataBase() {}
		public ExceptionOlapMetadataBase(string aMessage) : base(aMessage) {}
		public ExceptionOlapMetadataBase(string aMessage, ExceptionKind aKind) : base(aMessage, aKind) {}
		public ExceptionOlapMetadataBase(string aMessage, Exception eInnerException) : base(aMessage, eInnerException) {}
		public ExceptionOlapMetadataBase(string aMessage, Exception eInnerException, ExceptionKind aKind) : base(aMessage, eInnerException, aKind) { }
		public ExceptionOlapMetadataBase(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
		}
	}
}
