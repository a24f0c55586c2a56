/*
 * Exception for MDX building errors. Its constructors cover message, inner exception and
 * ExceptionKind in several combinations, and each forwards unchanged to ExceptionFramework.
 * Because no state is added, serialization is handled entirely by the base class.
 */
using System;
using System.Runtime.Serialization;

using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]	
	public class ExceptionMDXBuilder : ExceptionFramework
	{
		public ExceptionMDXBuilder() {}
		public ExceptionMDXBuilder(String aMessage) : base(aMessage) {}
		public ExceptionMDXBuilder(String aMessage, ExceptionKind aKind) : base(aMessage, aKind) { }
		public ExceptionMDXBuilder(String aMessage, Exception eInnerException) : base(aMessage, eInnerException) {}
		public ExceptionMDXBuilder(String aMessage, Exception eInnerException, ExceptionKind aKind) : base(aMessage, eInnerException, aKind) { }
		public ExceptionMDXBuilder(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
		}
	}
}
