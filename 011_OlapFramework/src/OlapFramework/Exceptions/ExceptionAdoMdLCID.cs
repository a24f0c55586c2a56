/*
 * Exception type based on ExceptionFramework that adds no state. Its constructors take a message,
 * a message with an inner exception, or an inner exception with an ExceptionKind, and each
 * forwards to the base class.
 */
using System;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionAdoMdLCID : ExceptionFramework
	{
		public ExceptionAdoMdLCID(String aMessage)
			: base(aMessage)
		{

		}

		public ExceptionAdoMdLCID(String aMessage, Exception eInnerException)
			: base(aMessage, eInnerException)
		{
		}

		/// <summary>
		/// No message text of its own: string.Empty is passed along with the inner exception and
		/// the kind.
		/// </summary>
		public ExceptionAdoMdLCID(Exception eInnerException, ExceptionKind aKind)
			: base(string.Empty, eInnerException, aKind)
		{
		}

		/// <summary>
		/// The base class restores the serialized state, and this type writes nothing extra.
		/// </summary>
		public ExceptionAdoMdLCID(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
		}
	}
}
