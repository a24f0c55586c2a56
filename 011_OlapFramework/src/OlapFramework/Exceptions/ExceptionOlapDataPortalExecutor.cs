/*
 * Exception for the data portal executor that can carry an OlapExecutorState besides the usual
 * message, inner exception and kind. The state is written and read under the key "State". Only the
 * state-taking constructor and deserialization set it; the other constructors leave the default
 * value, which the public setter can replace later.
 */
using System;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;
using OlapFramework.Olap;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionOlapDataPortalExecutor : ExceptionFramework
	{
		public ExceptionOlapDataPortalExecutor()
		{
		}

		public ExceptionOlapDataPortalExecutor(String aMessage)
			: base(aMessage)
		{
		}

		/// <summary>
		/// The only regular constructor that records the executor state.
		/// </summary>
		public ExceptionOlapDataPortalExecutor(String aMessage, OlapExecutorState aState, Exception eInnerException)
			: base(aMessage, eInnerException)
		{
			_State = aState;
		}

		public ExceptionOlapDataPortalExecutor(String aMessage, ExceptionKind aKind)
			: base(aMessage, aKind)
		{
		}

		public ExceptionOlapDataPortalExecutor(String aMessage, Exception eInnerException)
			: base(aMessage, eInnerException)
		{
		}

		public ExceptionOlapDataPortalExecutor(String aMessage, Exception eInnerException, ExceptionKind aKind)
			: base(aMessage, eInnerException, aKind)
		{
		}
		public ExceptionOlapDataPortalExecutor(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
			// Must read the same key and type that GetObjectData writes.
			_State = (OlapExecutorState)aSerializationInfo.GetValue("State", typeof(OlapExecutorState));
		}

		public override void GetObjectData(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
		{
			base.GetObjectData(aSerializationInfo, aStreamingContext);
			aSerializationInfo.AddValue("State", State, typeof(OlapExecutorState));
		}

		/// <summary>
		/// Holds the default OlapExecutorState unless it is set by the constructor above, by
		/// deserialization or by the setter.
		/// </summary>
		private OlapExecutorState _State;

		/// <summary>
		/// Marked with ExceptionPropertyLogWriteAttribute, which the framework's exception code can
		/// look for on this property.
		/// </summary>
		[ExceptionPropertyLogWriteAttribute]
		public OlapExecutorState State
		{
			get
			{
				return _State;
			}
			set
			{
				_State = value;
			}
		}

	}
}
