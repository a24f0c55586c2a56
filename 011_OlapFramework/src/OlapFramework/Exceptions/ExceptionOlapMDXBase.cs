/*
 * Base MDX exception type with no state of its own. It offers constructors for message, inner
 * exception and ExceptionKind in several combinations, each forwarding to ExceptionFramework, plus
 * the serialization constructor that relies on the base class.
 */
using System;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionOlapMDXBase : ExceptionFramework
	{
		public ExceptionOlapMDXBase() { }
		public ExceptionOlapMDXBase(String aMessage) : base(aMessage) { }
		public ExceptionOlapMDXBase(String aMessage, ExceptionKind aKind) : base(aMessage, aKind) { }
		public ExceptionOlapMDXBase(String aMessage, Exception eInnerException) : base(aMessage, eInnerException) { }
		public ExceptionOlapMDXBase(String aMessage, Exception eInnerException, ExceptionKind aKind) : base(aMessage, eInnerException, aKind) { }
		public ExceptionOlapMDXBase(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
		}
	}
}
