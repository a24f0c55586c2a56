/*
 * Exception type based on ExceptionFramework that adds no state of its own. Each constructor
 * passes its arguments straight to the base class.
 */
using System;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionAMODSO : ExceptionFramework
	{
		public ExceptionAMODSO(String aMessage)
			: base(aMessage)
		{

		}
		public ExceptionAMODSO(String aMessage, Exception eInnerException)
			: base(aMessage, eInnerException)
		{
		}
		/// <summary>
		/// Passes string.Empty as the message, so only the inner exception and the kind are
		/// supplied.
		/// </summary>
		public ExceptionAMODSO(Exception eInnerException, ExceptionKind aKind)
			: base(string.Empty, eInnerException, aKind)
		{
		}
		/// <summary>
		/// Deserialization constructor: the base class restores everything, because this type
		/// writes no extra values.
		/// </summary>
		public ExceptionAMODSO(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
		}
	}
}
