/*
 * Exception for page validation that records a PageValidationErrorKind, keeps it across
 * serialization under "ErrorKind", and exposes it as a read-only property. Only the three-argument
 * constructor and deserialization assign the kind.
 */
using System;
using System.Runtime.Serialization;

using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionPageValidation : ExceptionFramework
	{
		/// <summary>
		/// Leaves ErrorKind at the enum's default value and sets no message.
		/// </summary>
		public ExceptionPageValidation() {}
		public ExceptionPageValidation(String aMessage, PageValidationErrorKind aErrorKind, Exception eInnerException) : base(aMessage, eInnerException)
		{
			_ErrorKind = aErrorKind;
		}
		public ExceptionPageValidation(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
			// Reads what GetObjectData writes under "ErrorKind"; the key and type must match.
			_ErrorKind = (PageValidationErrorKind)aSerializationInfo.GetValue("ErrorKind", typeof(PageValidationErrorKind));
		}

		public override void GetObjectData(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
		{
			base.GetObjectData(aSerializationInfo, aStreamingContext);
			aSerializationInfo.AddValue("ErrorKind", ErrorKind, typeof(PageValidationErrorKind));
		}

		private readonly PageValidationErrorKind _ErrorKind;

		public PageValidationErrorKind ErrorKind
		{
			get
			{
				return _ErrorKind;
			}
		}
	}
}
