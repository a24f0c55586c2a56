/*
 * Exception that is always created with a message and an ExceptionKind and never with an inner
 * exception. A second constructor exists only for deserialization.
 */
using System;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionDrillthroughMDXBuilder : ExceptionFramework
	{
        /// <summary>
        /// The only constructor for normal use.
        /// </summary>
        public ExceptionDrillthroughMDXBuilder(String aMessage, ExceptionKind aKind)
			: base(aMessage, aKind)
		{

		}

		public ExceptionDrillthroughMDXBuilder(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
		}
	}
}
